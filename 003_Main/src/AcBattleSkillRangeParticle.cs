/*
 * Drives a group of particle systems as an in/out effect. Play activates the object and starts
 * every listed system, Stop stops them, and PlayIn and PlayOut route to those two. Once emission
 * is off, Update checks each frame whether every non-null system has stopped, then destroys the
 * object. The m_bEmission flag links the two halves.
 */
using UnityEngine;

public class AcBattleSkillRangeParticle
:   MonoBehaviour
	, IInOutEffectHandler
{

// Serialize.
	[SerializeField]
	protected ParticleSystem[] m_particleList;

// Other.
	private	bool	m_bEmission;
// Public.

	/// <summary>
	/// 再生.
	/// </summary>
	public virtual void	Play()
	{
		this.gameObject.SetActive( true );
		this._setParticleEmissionEnable( true );
	}

	/// <summary>
	/// 停止.
	/// </summary>
	public virtual void	Stop()
	{
		this._setParticleEmissionEnable( false );
	}

	public virtual void	SetParticleEmissionEnable( bool aIsEnable )
	{
		this._setParticleEmissionEnable( aIsEnable );
	}

// MonoBehaviour's methods.

	private void	Reset()
	{
		// When the component is first added in the editor, the list is filled with every
		// ParticleSystem found on this object and its children.
		this.m_particleList = this.gameObject.GetComponentsInChildren<ParticleSystem>();
	}

	private void	Start()
	{
		this.Play();
	}

	private void	Update()
	{
		// Destruction is only considered while the object is active and emission is off, that is,
		// after Stop or SetParticleEmissionEnable(false).
		if( !this.gameObject.activeSelf ||
			this.m_bEmission )
		{
			return;
		}

		// 終了確認.
		if( this._isEnd() )
		{
			UnityEngine.Object.Destroy( this.gameObject );
		}
	}

// Protected.

	// パーティクルのエミッション有効フラグを設定.
	protected void	_setParticleEmissionEnable( bool aIsEmission )
	{
		if( LcUtility.IsNullOrEmptyArray( this.m_particleList ) )
		{
			return;
		}

		for( int i = 0; i < this.m_particleList.Length; ++i )
		{
			ParticleSystem go = this.m_particleList[ i ];

			if( go == null )
			{
				continue;
			}

			if( aIsEmission )
			{
				go.Play();
			}
			else
			{
				go.Stop();
			}
		}
		// Set after the loop; Update reads it to decide whether to check for the end.
		this.m_bEmission = aIsEmission;
	}

	// 消滅確認.
	private bool	_isEnd()
	{
		// An empty or null list counts as finished.
		if( LcUtility.IsNullOrEmptyArray( this.m_particleList ) )
		{
			return	true;
		}

		for( int i = 0; i < this.m_particleList.Length; ++i )
		{
			ParticleSystem go = this.m_particleList[ i ];

			if( go == null )
			{
				continue;
			}

			if( !go.isStopped )
			{
				return	false;
			}
		}

		return true;
	}
	
	public void	PlayIn( bool reset )
	{
		this.Play();
	}

	public void	PlayOut( bool reset, int outEffectIndex = 0 )
	{
		this.Stop();
	}
}
