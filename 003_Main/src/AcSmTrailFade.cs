/*
 * Fades the alpha of a trail renderer's material tint in, holds it, then fades it out, timed by
 * the game timer. Each enable reads the current color, restarts the clock and precomputes the end
 * times of each phase. Update chooses the phase from the elapsed time, and _updateColor writes the
 * clamped alpha to the shader property named by m_varName. From the second enable on, the trail's
 * points are reset.
 */
using UnityEngine;

public class AcSmTrailFade : LcMonoBehaviour
{
    [SerializeField]
    private TrailRenderer m_trailRenderer;

    [SerializeField]
    private float m_fadeInTime = 0.1f;

    [SerializeField]
    private float m_stayTime = 1.0f;

    [SerializeField]
    private float m_fadeOutTime = 0.7f;

    [SerializeField]
    private string m_varName = "_TintColor";

    [SerializeField]
    private bool m_isIgnoreTimeScale;
    public bool IsIgnoreTimeScale
    {
        get{ return m_isIgnoreTimeScale; }
        set{ m_isIgnoreTimeScale = value; }
    }

    /// <summary>
    /// False on the first enable and true on every later one, so Reset is skipped only the first
    /// time.
    /// </summary>
    private bool IsReuse // Prefabプールで再利用されたか判別.
    {
        get;
        set;
    }

    private float m_timeElapsed = 0;

    private float m_percent;

    private Color m_color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

    private float m_stayEndTime;

    private float m_fadeOutEndTime;

    int m_shaderPropID = 0;

    private void OnEnable()
    {
        m_shaderPropID = Shader.PropertyToID( m_varName );
        m_color = m_trailRenderer.material.GetColor( m_shaderPropID );

        m_timeElapsed = 0;

        // A floor of 0.01 seconds keeps the division that computes the fade-in percent from
        // dividing by zero.
        if (m_fadeInTime < 0.01f)
        {
            m_fadeInTime = 0.01f;
        }

        m_percent = m_timeElapsed / m_fadeInTime;
        this._updateColor(m_percent);

        // Example with the defaults: the stay phase ends at 0.1 + 1.0 = 1.1 seconds, and the
        // fade-out ends at 1.1 + 0.7 = 1.8 seconds.
        m_stayEndTime = m_fadeInTime + m_stayTime;
        m_fadeOutEndTime = m_stayEndTime + m_fadeOutTime;

        // With autodestruct off, the GameObject is not destroyed when the trail runs out of
        // points.
        m_trailRenderer.autodestruct = false;

        // 初期化.
        if (IsReuse)
        {
            m_trailRenderer.Reset(this);
        }
        else
        {
            IsReuse = true;
        }
    }

    void Update()
    {
        // Unscaled time keeps the fade running while the game time scale is changed.
        float dt = m_isIgnoreTimeScale ? AcGameTimer.Game.unscaledDeltaTime : AcGameTimer.Game.deltaTime;
        m_timeElapsed += dt;

        if (m_timeElapsed <= m_fadeInTime)
        {
            m_percent = m_timeElapsed / m_fadeInTime;
            
            this._updateColor(m_percent);
        }
        else if (m_timeElapsed <= m_stayEndTime)
        {
            if (m_color.a != 1.0f)
            {
                this._updateColor(1.0f);
            }
        }
        else if (m_timeElapsed <= m_fadeOutEndTime)
        {
            // Example with the defaults: at 1.45 seconds, 0.35 seconds of fade-out have passed,
            // giving 1 - 0.35 / 0.7 = 0.5.
            float fadeOutTime = m_timeElapsed - m_stayEndTime;

            m_percent = 1.0f - (fadeOutTime / m_fadeOutTime);

            this._updateColor(m_percent);
        }
        else if (m_color.a > 0)
        {
            _updateColor(0);
        }
    }

    private void _updateColor( float aPercent )
    {
        // The clamp keeps alpha between 0 and 1 when a frame overshoots a phase.
        m_color.a = Mathf.Clamp01( aPercent );

        m_trailRenderer.material.SetColor( m_shaderPropID, m_color );
    }
}
