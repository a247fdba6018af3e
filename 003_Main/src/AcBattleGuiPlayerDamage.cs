/*
 * Displays one floating damage or heal number that follows a world transform on screen. EmitDamage
 * sets the text, colors and a random offset, and restarts the position, scale and alpha tweens
 * according to quality settings. It then sets a lifetime equal to the alpha tween's delay plus
 * duration. Update counts that lifetime down while re-projecting the position, then deactivates
 * the object, which marks it as free for the manager's pool.
 */
using UnityEngine;
using uTools;
using UnityEngine.UI;

public class AcBattleGuiPlayerDamage : LcMonoBehaviour
{
	[SerializeField] Text							m_txtDamage;
	[SerializeField] Text							m_txtWeak;
	[SerializeField] Image							m_ImageFlash;
	[SerializeField] GameObject						m_containtsRoot;
	[SerializeField] uTools.uTweenPosition			m_twPos;
	[SerializeField] uTools.uTweenScale				m_twScale;
	[SerializeField] uTools.uTweenAlpha				m_twAlpha;
	[SerializeField] AcUguiOutline					m_outline;
	[SerializeField] AcUguiOutline					m_outlineWeak;

	[SerializeField]	float m_randomEmitPositionRangeX	= 30;
	[SerializeField]	float m_randomEmitPositionRangeY	= 30;

	[SerializeField] RectTransform					m_myRectTrans;
	Transform										m_transformLink;
	RectTransform									m_parentRectTrans;
	Camera											m_uiCameraLink;

	/// <summary>
	/// World-space lift added to the followed transform before projecting, so the number appears
	/// 0.8 units above it.
	/// </summary>
	static Vector3									OFFSET_POSITION				= new Vector3( 0f, 0.8f, 0f );
	/// <summary>
	/// Tween endpoints captured in _onAwake. Each emit adds its random offset to these, so offsets
	/// never accumulate across reuses.
	/// </summary>
	Vector3											m_OrigPosFrom;
	Vector3											m_OrigPosTo;

	float											m_LifeTime;

	public bool EmitDamage( Transform aTf, Camera aUiCameraLink, int aDamage, float aDamageScale, bool aIsWeak, bool aIsHeal, Color aColorHeal, Color aColorDamage )
	{
		if( aTf == null )
		{
			return false;
		}

		m_transformLink	= aTf;
		m_uiCameraLink	= aUiCameraLink;

		// Values above 99999 are shown as 99999; no lower bound is applied.
		if( aDamage > 99999 )
		{
			aDamage	= 99999;
		}

		// Uses m_parentRectTrans, which SetParent must have set; the position is placed before the
		// tweens restart.
		UpdatePosition();

		if( aIsHeal == true )
		{
			m_txtDamage.text		= StringBufferTemporary.Sbt.ToString( aDamage );
			m_txtWeak.text			= AcMasterDataText.GetText( TEXT_GROUP_INDEX.BATTLE, -693657170 );

			// With outlines enabled, the text is white, the color goes to the outline, and the
			// flash image is shown. Otherwise the text itself carries the color and the flash is
			// hidden.
			if( AcConfigParam.IsEnableQualityLevel( AcConfigQualityLevelDefine.ENABLE_FONT_OUTLINE ) == true )
			{
				m_txtDamage.color	= Color.white;
				m_outline.effectColor	= aColorHeal;

				m_txtWeak.color		= Color.white;
				m_outlineWeak.effectColor = aColorHeal;

				m_ImageFlash.enabled	= true;
			}
			else
			{
				m_txtDamage.color		= aColorHeal;
				m_txtWeak.color		= aColorHeal;
				m_ImageFlash.enabled	= false;
			}
		}
		else
		{
			m_txtDamage.text		= StringBufferTemporary.Sbt.ToString( aDamage );
			m_txtWeak.text			= ( aIsWeak == true ) ? AcMasterDataText.GetText( TEXT_GROUP_INDEX.BATTLE, 785469454 ) : string.Empty;

			if( AcConfigParam.IsEnableQualityLevel( AcConfigQualityLevelDefine.ENABLE_FONT_OUTLINE ) == true )
			{
				m_txtDamage.color		= Color.white;
				m_outline.effectColor	= aColorDamage;

				m_txtWeak.color		= Color.white;
				m_outlineWeak.effectColor = aColorDamage;

				m_ImageFlash.enabled	= true;
			}
			else
			{
				m_txtDamage.color		= aColorDamage;
				m_txtWeak.color		= aColorDamage;
				m_ImageFlash.enabled	= false;
			}
		}

		// Both axes get an independent offset, by default within ±30, so hits on the same target
		// do not stack exactly.
		Vector3		aRandomOfset	= new Vector3( UnityEngine.Random.Range( -m_randomEmitPositionRangeX, m_randomEmitPositionRangeX ), UnityEngine.Random.Range( -m_randomEmitPositionRangeY, m_randomEmitPositionRangeY ) );
		m_twPos.from = m_OrigPosFrom + aRandomOfset;
		m_twPos.to = m_OrigPosTo  + aRandomOfset;

		if(AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_GUI_DAMAGE_TWEEN_ALPHA))
		{
			// When the alpha tween is enabled, the movement shares its easing; otherwise it moves
			// with no easing.
			m_twPos.easeType = m_twAlpha.easeType;
		}
		else
		{
			m_twPos.easeType = EaseType.none;
		}
		m_twPos.RePlayForward();

		if(AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_GUI_DAMAGE_TWEEN_SCALE))
		{
			m_twScale.to = new Vector3( aDamageScale, aDamageScale, aDamageScale );
			m_twScale.RePlayForward();
		}
		else
		{
			// Without the scale tween, the final scale is applied at once.
			m_twScale.value = new Vector3( aDamageScale, aDamageScale, aDamageScale );
		}

		if(AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_GUI_DAMAGE_TWEEN_ALPHA))
		{
			m_twAlpha.RePlayForward();
		}
		else
		{
			m_twAlpha.alpha = 1f;
		}
		// The alpha tween's delay plus duration sets how long Update keeps following the target,
		// even when the alpha tween itself was not played.
		m_LifeTime = m_twAlpha.delay + m_twAlpha.duration;

		return true;
	}

	public void SetParent( Transform parent )
	{
		transform.SetParent( parent, false );
		// The cast requires a RectTransform parent, which is used as the rectangle for
		// screen-to-local conversion.
		m_parentRectTrans = (RectTransform)parent;
	}

	public void Suspend()
	{
		gameObject.SetActive( false );
	}

	public void Resume()
	{
		gameObject.SetActive( true );
	}

	public bool IsActive { get { return gameObject.activeSelf; } }

	#region LcMonoBehaiviour Overrider

	protected override void _onDestroy()
	{
		m_uiCameraLink = null;
		m_myRectTrans = null;
		m_parentRectTrans = null;
		m_transformLink = null;

 		base._onDestroy();
	}

	protected override void _onAwake()
	{
		m_OrigPosFrom = m_twPos.from;
		m_OrigPosTo = m_twPos.to;
	}

	void Update()
	{
		if( m_LifeTime > 0f)
		{
			m_LifeTime -= Time.deltaTime;
			UpdatePosition();
		}
		else
		{
			Suspend();
		}
	}

	void UpdatePosition()
	{
		Vector3		screenPoint = App.MainCamera.WorldToScreenPoint( m_transformLink.position + OFFSET_POSITION );
		// A non-positive depth means the point is behind the camera, so the number is hidden.
		if( screenPoint.z <= 0f )
		{
			Suspend();
			return;
		}

		Vector2		aPosition	= Vector2.zero;
		RectTransformUtility.ScreenPointToLocalPointInRectangle( m_parentRectTrans, screenPoint, m_uiCameraLink, out aPosition );
		m_myRectTrans.localPosition = aPosition;
	}
	#endregion

}
