/*
 * Blends the main camera's background color and BloomOptimized settings, starting from whatever
 * they are when this component is enabled, toward the serialized target values. OnEnable starts a
 * coroutine that waits one frame and snapshots the current camera state as a source. It stores
 * target minus source as a delta, then each frame writes source plus delta times a progress value
 * that rises from 0 to 1 over Duration seconds. The BloomParameter struct supplies the read, write
 * and arithmetic used for that blend, and SetParticle separately toggles a set of particle
 * objects.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// ホーム画面に戻ってきたときの背景色、ブルームなどの環境を、トランジションを掛けながら固有の値に復帰させる
/// </summary>
public class HomeEnvironment : MonoBehaviour
{
    /// <summary>
    /// ブルームのパラメータ
    /// </summary>
    [System.Serializable]
    public struct BloomParameter
    {
        /// <summary>
        /// The Range attributes only bound the inspector sliders; values built by the operators
        /// below, such as intermediate blend values, are not clamped to them.
        /// </summary>
        [Range(0, 1.5f)]
        public float Threshold;
        [Range(0, 2.5f)]
        public float Intensity;
        [Range(0.25f, 5.5f)]
        public float BlurSize;
        [Range(1, 4)]
        public int BlurIterations;

        public BloomParameter(float threshold, float intensity, float blurSize, int blurIterations)
        {
            Threshold = threshold;
            Intensity = intensity;
            BlurSize = blurSize;
            BlurIterations = blurIterations;
        }

        /// <summary>
        /// デフォルト値
        /// </summary>
        public static BloomParameter Default
        {
            get { return new BloomParameter(0.65f, 1.25f, 1.5f, 1); }
        }

        /// <summary>
        /// パラメータをブルームへ書き込む
        /// </summary>
        public void Write(BloomOptimized bloomOptimized)
        {
            bloomOptimized.threshold = Threshold;
            bloomOptimized.intensity = Intensity;
            bloomOptimized.blurSize = BlurSize;
            bloomOptimized.blurIterations = BlurIterations;
        }

        /// <summary>
        /// パラメータをブルームから読み込む
        /// </summary>
        public void Read(BloomOptimized bloomOptimized)
        {
            Threshold = bloomOptimized.threshold;
            Intensity = bloomOptimized.intensity;
            BlurSize = bloomOptimized.blurSize;
            BlurIterations = bloomOptimized.blurIterations;
        }

        /// <summary>
        /// 足し算
        /// </summary>
        public static BloomParameter operator +(BloomParameter a, BloomParameter b)
        {
            return new BloomParameter(a.Threshold + b.Threshold, a.Intensity + b.Intensity, a.BlurSize + b.BlurSize, a.BlurIterations + b.BlurIterations);
        }

        /// <summary>
        /// 引き算
        /// </summary>
        public static BloomParameter operator -(BloomParameter a, BloomParameter b)
        {
            return new BloomParameter(a.Threshold - b.Threshold, a.Intensity - b.Intensity, a.BlurSize - b.BlurSize, a.BlurIterations - b.BlurIterations);
        }

        /// <summary>
        /// 定数をかける
        /// </summary>
        public static BloomParameter operator *(BloomParameter a, float b)
        {
            // BlurIterations is truncated toward zero, so during a blend it changes in whole
            // steps: with source 1 and target 3 the delta is 2, and at amount 0.4 the product 0.8
            // truncates to 0, keeping 1 iteration until amount reaches 0.5.
            return new BloomParameter(a.Threshold * b, a.Intensity * b, a.BlurSize * b, (int) (a.BlurIterations * b));
        }
    }

    [SerializeField]
    private GameObject[] homeBackParticle;
    /// <summary>
    /// 遷移時間
    /// </summary>
    [Tooltip("遷移時間")]
    public float Duration = 0.1f;
    /// <summary>
    /// メインカメラの背景色
    /// </summary>
    [Tooltip("メインカメラの背景色")]
    [SerializeField]
    private Color backgroundColor = new Color(0.863f, 0.863f, 0.863f);
    [SerializeField]
    private BloomParameter bloomParameter = BloomParameter.Default;
    private Camera targetCamera;
    /// <summary>
    /// 初期状態の背景色
    /// </summary>
    private Color backgroundColorSource;
    /// <summary>
    /// Target minus source, captured once per enable so each frame's color is source + delta *
    /// amount.
    /// </summary>
    private Color backgroundColorDelta;
    /// <summary>
    /// 初期状態のブルーム
    /// </summary>
    private BloomParameter bloomParameterSource;
    private BloomParameter bloomParameterDelta;
    private BloomOptimized bloomOptimized;

    private void InitializeBackgroundColor()
    {
        targetCamera = App.MainCamera;
        if (targetCamera != null)
        {
            backgroundColorSource = targetCamera.backgroundColor;
            backgroundColorDelta = backgroundColor - backgroundColorSource;
        }
    }

    private void UpdateBackgroundColor(float amount)
    {
        if (targetCamera != null)
        {
            // At amount 0 this rewrites the snapshot, and at amount 1 it gives backgroundColor up
            // to float rounding.
            targetCamera.backgroundColor = backgroundColorSource + backgroundColorDelta * amount;
        }
    }

    private void InitializeBloomParameter()
    {
        bloomOptimized = App.MainCamera.GetComponent<BloomOptimized>();
        if (bloomOptimized != null)
        {
            // The snapshot must be read before the delta is computed, because the delta is
            // measured from it.
            bloomParameterSource.Read(bloomOptimized);
            bloomParameterDelta = bloomParameter - bloomParameterSource;
        }
    }

    private void UpdateBloomParameter(float amount)
    {
        if (bloomOptimized != null)
        {
            BloomParameter bp = bloomParameterSource + bloomParameterDelta * amount;
            bp.Write(bloomOptimized);
        }
    }

    /// <summary>
    /// Independent of the blend; sets every object in homeBackParticle active or inactive.
    /// </summary>
    public void SetParticle(bool enable)
    {
        foreach (var obj in homeBackParticle)
        {
            obj.SetActive(enable);
        }
    }

    void OnEnable()
    {
        // Starting on each enable means every return re-snapshots the camera and replays the blend
        // from its current values.
        StartCoroutine(ChangeEnvironmentCoroutine());
    }

    private IEnumerator ChangeEnvironmentCoroutine()
    {
        yield return null; // カメラのセットを待つ

        // 初期状態
        InitializeBackgroundColor();
        InitializeBloomParameter();
        float amount = 0;

        while (true)
        {
            if (Duration > 0)
            {
                // With Duration 0.1 and a frame of about 0.0167 s at 60 fps, amount grows by about
                // 0.167 per frame and reaches 1 after about six frames.
                amount += Time.deltaTime / Duration;
            }
            else // 0秒以下ならその場で変える
            {
                amount = 1;
            }
            // Clamping keeps the last frame from overshooting, so the final values written are
            // source + delta.
            amount = Mathf.Min(1, amount);

            UpdateBackgroundColor(amount);
            UpdateBloomParameter(amount);

            // The amount-1 values are written before the loop breaks, so the targets are always
            // applied; with Duration 0 or less this happens on the first pass without waiting
            // another frame.
            if (amount >= 1)
            {
                break;
            }

            yield return null;
        }
    }
}
