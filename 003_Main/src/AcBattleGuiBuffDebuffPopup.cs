/*
 * A floating buff or debuff label that follows a world object on a screen-space UI. Emit binds it
 * to a target and two cameras, sets text, colour and a random jitter, and restarts its tweens.
 * Update then counts down m_LifeTime and repositions the label each frame until it deactivates
 * itself. Suspend and Resume toggle the GameObject so a pool can reuse the instance, and IsActive
 * reports that object's own active flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcBattleGuiBuffDebuffPopup : LcMonoBehaviour
{
	[SerializeField]
	private RectTransform				m_myRectTrans;

	[SerializeField]
	private Text						m_txtDamage;

	[SerializeField]
	private GameObject					m_containtsRoot;

	[SerializeField]
	private uTools.uTweenPosition		m_twPos;

	[SerializeField]
	private uTools.uTweenAlpha			m_twAlpha;

	[SerializeField]
	private float						m_minScale;

	[SerializeField]
	private float						m_randomEmitPositionRangeX = 30f;

	[SerializeField]
	private float						m_randomEmitPositionRangeY = 30f;

	[SerializeField]
	private float						m_duration = 1.5f;

	[SerializeField]
	private Vector3						m_offset = new Vector3(0f, 0.8f, 0f);

	[SerializeField]
	private float						m_scalingThreshold = 7f;

	[SerializeField]
	private float						m_invisibleAll = 1000f;


	private Transform					m_transformLink;

	private RectTransform				m_parentRectTrans;

	private Camera						m_mainCameraLink;

	private Camera						m_uiCameraLink;

	private float						m_LifeTime;

	private Vector3						m_scale = Vector3.one;

	private Vector3						m_diff = Vector3.zero;

	private Vector2						m_localPos = Vector2.zero;

	private Vector3						m_screenPos = Vector3.zero;

	private Vector3						m_lastRandomHosei = Vector3.zero;

	public bool Emit(Transform aTf,Camera aMainCameraLink,Camera aUiCameraLink,string aText,EBuffOrDebuff aBuffOrDebuff,Color aColorBuffLowLevel,Color aColorDebuffLowLevel)
	{
		if (aTf == null)
		{
			return false;
		}

		m_transformLink		= aTf;
		m_uiCameraLink		= aUiCameraLink;
		m_mainCameraLink	= aMainCameraLink;
		m_txtDamage.text = aText ?? string.Empty;

		// 文字色を変える.
		if (AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_FONT_OUTLINE) == false)
		{
			// The colour is overridden only when the outline quality option is off; otherwise the
			// prefab's colour stays.
			m_txtDamage.color = (aBuffOrDebuff == EBuffOrDebuff.Buff) ? aColorBuffLowLevel : aColorDebuffLowLevel;
		}

		UpdateTransform();

		Vector3 randomHosei = new Vector3(Random.Range(-m_randomEmitPositionRangeX, m_randomEmitPositionRangeX),Random.Range(-m_randomEmitPositionRangeY,m_randomEmitPositionRangeY),0f);

		// Only the change from the previous jitter is added, so offsets don't pile up across
		// reuse: last (5,0) and new (-3,2) shift from and to by (-8,2), leaving a net (-3,2).
		m_twPos.from += randomHosei - m_lastRandomHosei;
		m_twPos.to += randomHosei - m_lastRandomHosei;
		m_lastRandomHosei = randomHosei;
		m_twPos.RePlayForward();

		if(AcConfigParam.IsEnableQualityLevel(AcConfigQualityLevelDefine.ENABLE_GUI_DAMAGE_TWEEN_ALPHA) == true)
		{
			m_twAlpha.RePlayForward();
		}
		else
		{
			m_twAlpha.alpha = 1f;
		}
		

		m_LifeTime = m_duration;

		return true;
	}

	public void SetParent(Transform parent)
	{
		this.transform.SetParent(parent, false);
		// The parent must be a RectTransform, or this cast throws.
		m_parentRectTrans = (RectTransform)parent;
	}

	public void Suspend()
	{
		this.gameObject.SetActive(false);
	}

	public void Resume()
	{
		this.gameObject.SetActive(true);
	}

	public bool IsActive
	{
		get
		{
			return this.gameObject.activeSelf;
		}
	}

	protected override void _onDestroy()
	{
		m_uiCameraLink		= null;
		m_mainCameraLink	= null;
		m_myRectTrans		= null;
		m_parentRectTrans	= null;
		m_transformLink		= null;

		base._onDestroy();
	}

	protected override void _onAwake()
	{
		base._onAwake();
	}

	private void Update()
	{
		if (m_LifeTime > 0.0f)
		{
			m_LifeTime -= Time.deltaTime;
			UpdateTransform();
		}
		else
		{
			Suspend();
		}
	}

	private void UpdateTransform()
	{
		m_screenPos = m_mainCameraLink.WorldToScreenPoint(m_transformLink.position + m_offset);

		// A non-positive depth means the point is behind the camera; the popup is deactivated,
		// which also stops Update until the next Resume.
		if (m_screenPos.z <= 0f)
		{
			Suspend();
		}
		else
		{
			m_localPos = Vector2.zero;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parentRectTrans, m_screenPos, m_uiCameraLink, out m_localPos);
			m_myRectTrans.localPosition = m_localPos;

			m_diff = m_transformLink.position - App.MainCamera.transform.position;

			// Height is dropped so size depends only on horizontal distance from App.MainCamera.
			m_diff.y = 0f;
			float dis = m_diff.magnitude;

			if (m_invisibleAll <= dis)
			{
				LcUtility.SetIsGameObjectActive(m_containtsRoot, false);
			}
			else if (dis < m_scalingThreshold)
			{
				m_containtsRoot.transform.localScale = Vector3.one;
				LcUtility.SetIsGameObjectActive(m_containtsRoot, true);
			}
			else
			{
				// Beyond the threshold the size shrinks in proportion: threshold 7 at distance 14
				// gives 0.5, raised to m_minScale if that is larger.
				float scale = Mathf.Clamp(m_scalingThreshold / dis, m_minScale, 1.0f);
				m_scale.Set(scale, scale, scale);
				m_containtsRoot.transform.localScale = m_scale;
				LcUtility.SetIsGameObjectActive(m_containtsRoot, true);
			}
		}
	}
}
