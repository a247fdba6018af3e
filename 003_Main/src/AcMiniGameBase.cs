/*
 * Base class for a minigame cartridge: the body calls SetBody, then forwards frame ticks to the
 * virtual hooks. The input helpers read the body's button bitmask, so SetBody must come before any
 * of them is used.
 */
#pragma warning disable 0219

using UnityEngine;

public class AcMiniGameBase : MonoBehaviour
{
	protected AcMiniGameBody	m_body	= null;
	
	public void SetBody(AcMiniGameBody aBody)
	{
		m_body	= aBody;
	}
	
	public bool IsPressA()			{ return m_body.IsKeyPress(minigame.BTN_FLG.A); }
	public bool IsTrigA()			{ return m_body.IsKeyTrig(minigame.BTN_FLG.A); }
	public bool IsTrigOnA()			{ return m_body.IsKeyOnTrig(minigame.BTN_FLG.A); }
	public bool IsTrigOffA()		{ return m_body.IsKeyOffTrig(minigame.BTN_FLG.A); }
	public bool IsPressStart()		{ return m_body.IsKeyPress(minigame.BTN_FLG.START); }
	public bool IsTrigStart()		{ return m_body.IsKeyTrig(minigame.BTN_FLG.START); }
	public bool IsTrigOnStart()		{ return m_body.IsKeyOnTrig(minigame.BTN_FLG.START); }
	public bool IsTrigOffStart()	{ return m_body.IsKeyOffTrig(minigame.BTN_FLG.START); }
	public bool IsPressSelect()		{ return m_body.IsKeyPress(minigame.BTN_FLG.SELECT); }
	public bool IsTrigSelect()		{ return m_body.IsKeyTrig(minigame.BTN_FLG.SELECT); }
	public bool IsTrigOnSelect()	{ return m_body.IsKeyOnTrig(minigame.BTN_FLG.SELECT); }
	public bool IsTrigOffSelect()	{ return m_body.IsKeyOffTrig(minigame.BTN_FLG.SELECT); }
	/// <summary>
	/// True when any one of the three buttons was released since the previous fixed step.
	/// </summary>
	public bool IsTrigOffAny()		{ return IsTrigOffA() || IsTrigOffStart() || IsTrigOffSelect(); }


	/// <summary>
	/// The body passes unscaled delta time here and Time.fixedDeltaTime to onFixedUpdate.
	/// </summary>
	public virtual void onUpdate(float dt) {}
	public virtual void onEnable() {}
	public virtual void onFixedUpdate(float dt) {}

	/// <summary>
	/// ポーズ要求処理
	/// </summary>
	/// <param name="isPause">trueで停止 falseで再開</param>
	public virtual void onPause(bool isPause) {}
}
