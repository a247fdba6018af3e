/*
 * Debug menu component that removes itself on wake: _onAwake runs the base hook and then calls
 * Destroy(this), which destroys only this component and not its GameObject.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class AcBattleGuiDebugMenu : LcMonoBehaviour
{
	[SerializeField] private bool m_isStopGameTime;
	[SerializeField] private bool m_isSetGameTime;
	[SerializeField] private float m_gameTime = 180.0f;
	
	[SerializeField] private GameObject[] m_goDiableList;

	[SerializeField] private Material m_mat;
	[SerializeField] private int m_buffDebuffId;
	[SerializeField] private float m_buffDebuffParam1;
	[SerializeField] private float m_buffDebuffParam2;
	[SerializeField] private float m_buffDebuffParam3;
	[SerializeField] private float m_buffDebuffParam4;

	[SerializeField] private int m_voiceTestPlayerIndex;
	[SerializeField] private int m_voiceGroupId;

	protected override void _onDestroy()
	{
		base._onDestroy();
	}
	
	protected override void _onAwake()
	{
		base._onAwake();
		
		// Unity defers the destruction until after the current frame's update, so the rest of
		// _onAwake still runs.
		Destroy(this);
		return;
	}
	
	IEnumerator _crtnRegistMenu()
	{

		yield break;
	}

	void Update()
	{
	}
}
