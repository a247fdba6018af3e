/*
 * Shows an attribute badge in that attribute's colour and icon, played through a tween group.
 * Awake registers _close as the tween group's end callback and starts hidden. Each Open resets the
 * tween target, recolours and re-skins the badge and plays the group, and the target is hidden
 * again when the tween list ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcBattleGuiDeciAttributeChange : Singleton<AcBattleGuiDeciAttributeChange> {
	#region UNITY_PARAMS
	[SerializeField]
	private AcUguiImage				m_uguiImgAttribute;
	[SerializeField]
	private Image					m_imgBg;

	[SerializeField]
	private AcTweenTarget			m_twTarget;
	[SerializeField]
	private AcUguiTweenGroup		m_twgrpOpen;
	#endregion //UNITY_PARAMS


	private UnityEngine.Events.UnityAction	m_EndCallback;


	#region UNITY_FUNCTION
	// 属性画像を回転させる
	static public void Open(EAttributeType aAttributeType) {
		if (!IsValid) {
			return;
		}
		Instance._open(aAttributeType);
	}
	#endregion //UNITY_FUNCTION


	#region UNITY_CALLBACK
	protected override void Awake() {
		base.Awake();

		m_twTarget.Initialize(true);
		m_twgrpOpen.Initialize();

		// The delegate is kept in a field so the instance passed to RegistTweenListEndCallback
		// stays referenced.
		m_EndCallback = new UnityEngine.Events.UnityAction(_close);
		m_twgrpOpen.RegistTweenListEndCallback(m_EndCallback);

		_close();
	}
	#endregion //UNITY_CALLBACK


	#region PRIVATE_FUNCTION
	public void _open( EAttributeType aAttributeType ) {
		// The target is deactivated and reset before being shown again, so an Open that comes
		// during a running tween starts over.
		m_twTarget.SetIsTargetActive(false);
		m_twTarget.Initialize(false);

		Color color = AcColorDefine.GetColorAttribute(aAttributeType);
		// The sprite is set in a callback, so it may arrive after the tween has already started.
		AcBattleGuiResourceHolder.GetCardAtrributeSprite(aAttributeType, (aSp) => {
			m_uguiImgAttribute.ImageLink.sprite = aSp;
		});
		// Only the hue comes from the attribute colour; the background keeps its own alpha.
		color.a = m_imgBg.color.a;
		m_imgBg.color = color;

		m_twTarget.SetIsTargetActive(true);
		m_twgrpOpen.Play(true);
	}



	private void _close() {
		m_twTarget.SetIsTargetActive(false);
	}
	#endregion //PRIVATE_FUNCTION
}
