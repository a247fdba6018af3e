/* fold up */
using UnityEngine;
using uTools;
using UnityEngine.UI;


/* fold down */


public class AcBattleCameraFringe : MonoBehaviour, AcConfigParam.IEventReceiver {


	/* 変数 */
	/* fold up */
	[SerializeField]
	private GameObject m_root;
	[SerializeField]
	private Image m_imageFringe;
	[SerializeField]
	private float m_downAlpha;
	[SerializeField]
	private float m_normalAlpha;
	[SerializeField]
	private float m_interAlpha;
	[SerializeField]
	private uTools.uTweenColor m_tweenDamage;
	[SerializeField]
	private uTools.uTweenScale m_tweenDown;
	/* fold down */


	public void	PlayDamage()
	{
		// Nothing plays while m_root is hidden by the quality setting.
		if( !m_root.activeSelf )
		{
			return;
		}

		if( m_tweenDamage != null )
		{
			// Resetting factor restarts the damage flash from its start on each hit.
			m_tweenDamage.factor	= 0.0f;
			m_tweenDamage.Play( PlayDirection.Forward );
		}
	}

	public void	PlayDown()
	{
		if( !m_root.activeSelf )
		{
			return;
		}

		if( m_tweenDown != null )
		{
			// PingPong keeps the down pulse going until StopDown is called.
			m_tweenDown.loopStyle	= LoopStyle.PingPong;
			m_tweenDown.Play( PlayDirection.Forward );
		}
	}

	public void	StopDown()
	{
		if( m_tweenDown != null )
		{
			// StopDown only switches the loop style back to Once; it does not halt the tween
			// directly.
			m_tweenDown.loopStyle	= LoopStyle.Once;
		}
	}


	/* private */
	/* fold up */


	void Awake()
	{
		_setIsEnable();
	}

	public void OnQualityLevelChanged( int aLevel )
	{
		_setIsEnable();
	}
	void _setIsEnable()
	{
		// Root visibility follows the camera-fringe quality flag, which is checked again on each
		// quality change.
		m_root.SetActive( AcConfigParam.IsEnableQualityLevel( AcConfigQualityLevelDefine.ENABLE_CAMERAFRINGE ) );
	}

	void	Update()
	{
		float	dt	= AcGameTimer.UI.deltaTime;
		float	to	= m_normalAlpha;
		// While the down tween component is active and enabled, the fringe fades toward
		// m_downAlpha instead of m_normalAlpha.
		if( m_tweenDown.isActiveAndEnabled )
		{
			to	= m_downAlpha;
		}

		Color	colorin	= m_imageFringe.color;
		colorin.a	= AcGameUtility.CalcInterpolation( colorin.a, to, m_interAlpha, dt );
		m_imageFringe.color	= colorin;

		// The damage tween's target alpha follows the current fringe alpha, so the flash ends at
		// that alpha.
		Color	tocolor	= m_tweenDamage.to;
		tocolor.a	= colorin.a;
		m_tweenDamage.to	= tocolor;
	}


	/* fold down */


}
