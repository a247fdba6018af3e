/*
 * Rotates an indicator so it points from the owning player's screen position toward a registered
 * target's. After RegistTargetPlayer sets the target and camera, Update recomputes the angle every
 * frame. EmitDamage activates the tween target, plays the damage tweens and updates the rotation
 * at once, and OnTweenEnd deactivates the target again.
 */
using UnityEngine;

public class AcBattleGuiDamageDirection : LcMonoBehaviour
{
	[SerializeField] AcTweenTarget m_twTarget;
	[SerializeField] AcUguiTweenGroup m_twgrpEmitDamage;
	[SerializeField] RectTransform m_rect;
	
	AcBattlePlayer m_targetLink;
	AcBattlePlayer m_ownerLink;
	Camera m_cameraLink;
	
	Vector3 m_rot;
	
	public void RegistTargetPlayer(AcBattlePlayer aBattlePlayer, Camera aMainCamera)
	{
		if( aBattlePlayer == null ) return;
		if( aMainCamera   == null ) return;
		
		m_targetLink = aBattlePlayer;
		m_cameraLink = aMainCamera;
	}
	
	public void EmitDamage()
	{
		m_twTarget.SetIsTargetActive(true);

		m_twgrpEmitDamage.Play(true);

		_updateRotation();
	}

	public bool IsTarget(int aId)
	{
		if( m_targetLink == null ) return false;
		
		return m_targetLink.HeroLink.Id == aId;
	}
	
	protected override void _onDestroy()
	{
		m_targetLink = null;
		m_ownerLink = null;
		m_cameraLink = null;
		
		base._onDestroy();
	}
	
	protected override void _onAwake()
	{
		base._onAwake();
		
		m_targetLink = null;
		m_cameraLink = null;
		
		m_twTarget.Initialize(true);
		m_twgrpEmitDamage.Initialize();

		m_rot = Vector3.zero;
	}
	
	void Update()
	{
		if( m_targetLink == null ) return;
		if( m_cameraLink == null ) return;
		
		_updateRotation();
	}

	private void _updateRotation()
	{
		if( m_ownerLink == null )
		{
			m_ownerLink = AcBattlePlayerManager.GetBattlePlayerOwner();
			// With no owner yet, the rotation stays unchanged and the lookup is retried on the
			// next call.
			if( m_ownerLink == null ) return;
		}
		
		Vector2 targetScreen;
		Vector3 targetPosOnScreen;
		{
			targetPosOnScreen = App.MainCamera.WorldToScreenPoint(m_targetLink.HeroLink.trans.position);
			// The null camera argument is what RectTransformUtility expects for a screen-space
			// overlay canvas.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(/*parent*/m_rect, /*point*/(Vector2)targetPosOnScreen, /*camera*/null, out targetScreen);
		}
		
		Vector2 mySreen;
		{
			Vector3 myPosOnScreen = App.MainCamera.WorldToScreenPoint(m_ownerLink.HeroLink.trans.position);
			RectTransformUtility.ScreenPointToLocalPointInRectangle(/*parent*/m_rect, /*point*/(Vector2)myPosOnScreen, /*camera*/null, out mySreen);
		}
		
		Vector2 delta = targetScreen - mySreen;
		delta.Normalize();

		// For a point behind the camera, WorldToScreenPoint gives a negative z and a mirrored
		// position, so 180 is added. Example: delta (1,0) gives Atan2 90, so the angle is -90 in
		// front of the camera and +90 behind it.
		if( 0.0f <= targetPosOnScreen.z )
		{
			m_rot.z = Mathf.Atan2(delta.x, delta.y) * -Mathf.Rad2Deg;
		}
		else
		{
			m_rot.z = Mathf.Atan2(delta.x, delta.y) * -Mathf.Rad2Deg + 180;
		}

		TransformLink.localRotation = Quaternion.Euler(m_rot);
	}

	public void OnTweenEnd()
	{
		m_twTarget.SetIsTargetActive(false);
	}
}
