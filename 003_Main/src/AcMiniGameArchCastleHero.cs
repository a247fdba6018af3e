/*
 * Runs a physics-based runner whose onUpdate is called by its owner each tick with dt. It reads
 * IsPressJump, which the owner sets, steps a Run/JumpUp/Jump/Dead state machine, and writes the
 * velocity back to the Rigidbody2D. The collision callbacks reach the state machine only through
 * m_isGround, which they set only in Jump. ResetGame restores the position captured in Awake.
 */
#pragma warning disable 0162

using UnityEngine;
using uTools;

[RequireComponent(typeof(RectTransform), typeof(Rigidbody2D))]
public class AcMiniGameArchCastleHero : MonoBehaviour
{
	[SerializeField]
	private int		m_jumpAccelFrame		= 1;
	[SerializeField]
	private int		m_maxJumpAccelFrame		= 3;
	[SerializeField]
	private float	m_moveSpeed			= 128f;
	[SerializeField]
	private float	m_jumpUpSpeed		= 400f;
	[SerializeField]
	private int		m_maxJumpCount		= 2;
	[SerializeField]
	private int		m_ignoreNextJumpFrame		= 0;
	[SerializeField]
	private float	m_deadhLine			= -192f;

	[SerializeField]
	private uTweener m_weaponTweener		= null;
	[SerializeField]
	private uTweener m_shieldTweener		= null;

	private RectTransform	m_trans				= null;
	private Rigidbody2D		m_rigidBody			= null;

	private Vector2			m_respawnPos		= Vector2.zero;

	private bool			m_isPressJump		= false;
	/// <summary>
	/// Latch that blocks a new jump until the button is released; a release clears it only while
	/// grounded or with jumps left, so with m_maxJumpCount 2 a third press in the air does nothing.
	/// </summary>
	private bool			m_isIgnorePressJump	= false;
	private bool			m_isGround			= true;
	private int				m_jumpUpCount		= 0;
	private int				m_jumpCount			= 0;
	private State			m_state				= State.Run;


	public bool IsDead
	{
		get { return m_state == State.Dead; }
	}

	public bool IsPressJump
	{
		get
		{
			return m_isPressJump;
		}
		set
		{
			m_isPressJump = value;
		}
	}

	public void ResetGame()
	{
		m_trans.anchoredPosition	= m_respawnPos;
		m_rigidBody.velocity			= Vector2.zero;
		m_isPressJump			= false;
		m_isIgnorePressJump		= false;
		m_jumpUpCount			= 0;
		m_jumpCount				= 0;
		m_isGround				= true;

		m_state					= State.Run;
	}

	private void Awake()
	{
		m_trans		= GetComponent<RectTransform>();
		m_rigidBody		= GetComponent<Rigidbody2D>();

		m_respawnPos	= m_trans.anchoredPosition;
	}

	private void Start()
	{
		// Scaled once so gravity keeps its proportion to the jump speed, which is also multiplied
		// by lossyScale.y.
		m_rigidBody.gravityScale *= transform.lossyScale.y;
	}

	public void onUpdate(float dt)
	{
		var v = m_rigidBody.velocity;

		if (m_state == State.Dead)
		{
			v = Vector2.zero;
			m_rigidBody.velocity = v;
			return;
		}
		
		if (!m_isPressJump)
		{
			if (m_isGround || m_jumpCount < m_maxJumpCount)
			{
				m_isIgnorePressJump = false;
			}
		}
		
		// Landing is applied here, one tick after a collision callback set m_isGround.
		if (m_isGround && m_state == State.Jump)
		{
			m_state = State.Run;
			m_jumpCount = 0;
		}
		
		v.x = AcGameUtility.CalcInterpolation(v.x, m_moveSpeed * transform.lossyScale.x, 8f, dt);

		// 状態遷移.
		switch (m_state)
		{
		case State.Run:
			if (m_isPressJump && !m_isIgnorePressJump)
			{
				v.y = m_jumpUpSpeed * transform.lossyScale.y;
				m_isGround = false;
				m_isIgnorePressJump = true;
				m_jumpCount++;

				m_state = State.JumpUp;
				m_jumpUpCount = 0;
			}
			else if (v.y < -Mathf.Epsilon)
			{
				// Walking off an edge counts as a fall; the latch makes the player release the
				// button before an air jump.
				m_isGround = false;
				m_isIgnorePressJump = true;
				m_jumpUpCount = 0;

				m_state = State.Jump;
			}
			break;
			
		case State.JumpUp:
			m_jumpUpCount++;
			// With the defaults 1 and 3, a tap keeps the jump speed only on the press tick, while
			// holding keeps it for two more ticks.
			if (m_jumpUpCount >= m_jumpAccelFrame && (!m_isPressJump || m_jumpUpCount >= m_maxJumpAccelFrame))
			{
				m_state = State.Jump;
			}
			else
			{
				v.y = m_jumpUpSpeed * transform.lossyScale.y;
			}

			// A second press while rising restarts the counter and stays in JumpUp, so the climb
			// is extended.
			if (m_isPressJump && !m_isIgnorePressJump && m_jumpUpCount >= m_ignoreNextJumpFrame)
			{
				m_jumpUpCount = 0;
				m_isIgnorePressJump = true;
				m_jumpCount++;
			}
			break;
			
		case State.Jump:
			m_jumpUpCount++;
			if (m_isPressJump && !m_isIgnorePressJump && m_jumpUpCount >= m_ignoreNextJumpFrame)
			{
				v.y = m_jumpUpSpeed * transform.lossyScale.y;
				m_isGround = false;
				m_isIgnorePressJump = true;
				m_jumpCount++;

				m_state = State.JumpUp;
				m_jumpUpCount = 0;
			}
			break;

		}

		m_rigidBody.velocity = v;
		// Death is judged on the horizontal position; from then on onUpdate zeroes velocity.
		if (m_trans.anchoredPosition.x < m_deadhLine)
		{
			m_state = State.Dead;
		}
	}

	void OnTriggerEnter2D(Collider2D aOther)	
	{
		// Hero自身のカプセルと障害物のトリガーが衝突した場合.
		if (aOther.gameObject.layer ==  AcMiniGameBody.LAYER_ID_OBJ && !m_weaponTweener.enabled)
		{
			m_weaponTweener.RePlay(PlayDirection.Forward);
		}
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		OnCollisionStay2D(coll);
	}

	void OnCollisionStay2D(Collision2D other)
	{
		if (m_state == State.Jump)
		{
			// A contact counts as ground when its normal is within 10 degrees of straight up, a
			// dot product above about 0.985.
			float fcos = Mathf.Cos(10 * Mathf.Deg2Rad);
			foreach (var contact in other.contacts)
			{
				// 10度以内.
				if (Vector2.Dot(Vector2.up, contact.normal) > fcos)
				{
					m_isGround = true;
				}
			}
		}
	}

	// ステート種別
	enum State
	{
		Run,
		JumpUp,
		Jump,
		Dead,
	}
}
