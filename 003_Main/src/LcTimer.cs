/// <summary>
/// A game timer: it advances by the frame time given to Update, scaled by its own time scale
/// times its parent's (a parent slowed or stopped slows or stops its children).
/// </summary>
public class LcTimer : LiTimer
{
	private float m_time = 0f;
	private float m_unscaledTime = 0f;
	private float m_deltaTime = 0f;
	private float m_unscaledDeltaTime = 0f;
	private float m_localTimeScale = 1f;

	public LiTimer parent { get; set; }

	public float time
	{
		get { return m_time; }
	}

	public float unscaledTime
	{
		get { return m_unscaledTime; }
	}

	public float deltaTime
	{
		get { return m_deltaTime; }
	}

	public float unscaledDeltaTime
	{
		get { return m_unscaledDeltaTime; }
	}

	/// <summary>The scale in effect: the local scale times the parent's. Setting it sets the local scale.</summary>
	public virtual float timeScale
	{
		get { return parent != null ? m_localTimeScale * parent.timeScale : m_localTimeScale; }
		set { m_localTimeScale = value; }
	}

	public float localTimeScale
	{
		get { return m_localTimeScale; }
		set { m_localTimeScale = value; }
	}

	public void Update(float dt)
	{
		m_unscaledDeltaTime = dt;
		m_unscaledTime += dt;
		m_deltaTime = dt * timeScale;
		m_time += m_deltaTime;
	}
}

/// <summary>
/// The root (system) timer: while AcTimer has stopped time, its scale is STOP_TIME_SCALE, and so
/// every timer below it stands still.
/// </summary>
public class LcTimerSystem : LcTimer
{
	/// <summary>The engine time scale while time is stopped: 0, time stands still.</summary>
	public const float STOP_TIME_SCALE = 0f;

	public override float timeScale
	{
		get { return AcTimer.IsStopTime ? STOP_TIME_SCALE : base.timeScale; }
		set { base.timeScale = value; }
	}
}
