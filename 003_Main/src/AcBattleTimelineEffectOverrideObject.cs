/*
 * Delays showing, schedules hiding and changes particle speed for one effect object. Play resets
 * the timer, hides the renderers when a show time is enabled and applies the particle speed.
 * Update then advances by AcGameTimer.Obj and switches the renderers once at ShowingTime and once
 * at HidingTime. OnDisable restores the renderers and normal speed. The fields are filled by
 * AcBattleTimelineEffectOverride before Play.
 */
using UnityEngine;

/// <summary>
/// Timelineで指定したUnityエフェクトの表示時間の変更などを行うためのクラス
/// </summary>
public class AcBattleTimelineEffectOverrideObject : MonoBehaviour
{
    public bool IsShowingTimeEnabled;
    public float ShowingTime;
    
    public bool IsHidingTimeEnabled;
    public float HidingTime;
    
    public bool IsChangingParticleSystemSpeedEnabled;
    public float ParticleSystemSpeed;

    private float currentTime;
    private Renderer[] renderersCache;
    private ParticleSystem[] particleSystemsCache;

    //エフェクトの各情報を所得
    private void Awake()
    {
        // GetComponentsInChildren without true skips inactive children. The caches are taken only
        // once, so children added or activated later are not affected.
        this.renderersCache = this.GetComponentsInChildren<Renderer>();
        this.particleSystemsCache = this.GetComponentsInChildren<ParticleSystem>();
    }

    public void Play()
    {
        this.enabled = true;
        this.currentTime = 0.0f;

        //表示する時間の設定が有効だったら見えない状態に
        if (this.IsShowingTimeEnabled)
        {
            this.ChangeRenderersEnabled(false);
        }

        //パーティクルの速度変更が有効になっていたら
        if (this.IsChangingParticleSystemSpeedEnabled)
        {
            this.ChangeParticleSystemSpeed(this.ParticleSystemSpeed);
        }
    }

    private void Update()
    {
        this.currentTime += AcGameTimer.Obj.deltaTime;

        //表示時間が経過したら見える状態に
        if (this.IsShowingTimeEnabled && this.currentTime >= ShowingTime)
        {
            // Clearing the flag makes each switch fire once per Play, so the values must be copied
            // again before replaying. Example: ShowingTime 0.5 and HidingTime 2 keep the effect
            // hidden until 0.5 s, visible until 2 s, then hidden. If both times are reached in the
            // same frame, show runs first and hide wins.
            this.IsShowingTimeEnabled = false;
            this.ChangeRenderersEnabled(true);
        }

        //非表示時間が経過したら見えない状態に
        if (this.IsHidingTimeEnabled && this.currentTime >= HidingTime)
        {
            this.IsHidingTimeEnabled = false;
            this.ChangeRenderersEnabled(false);
        }
    }

    private void ChangeRenderersEnabled(bool enabled)
    {
        if (this.renderersCache != null)
        {
            //メッシュの表示非表示検知
            for (int i = 0; i < this.renderersCache.Length; i++)
            {
                this.renderersCache[i].enabled = enabled;
            }
        }
    }

    void OnDisable()
    {
        //終わった際の初期化
        this.enabled = false;
        // Restores visibility and speed 1, so an object reused after being disabled mid-effect
        // starts out normal.
        this.ChangeRenderersEnabled(true);
        this.ChangeParticleSystemSpeed(1);
    }

    //パーティクルエフェクトの速度変更
    private void ChangeParticleSystemSpeed(float speed)
    {
        if (this.particleSystemsCache != null)
        {
            //パーティクルの速度変更
            for (int i = 0; i < this.particleSystemsCache.Length; i++)
            {
                ParticleSystem.MainModule main = this.particleSystemsCache[i].main;
                main.simulationSpeed = speed;
            }
        }
    }
}
