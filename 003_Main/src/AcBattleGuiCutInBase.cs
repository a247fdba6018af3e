/*
 * Queues cut-in requests and shows them one at a time. Play drops requests with a null player or
 * an empty image list, and _request initialises on first use and enqueues the rest. Update runs a
 * two-state loop: while waiting it dequeues one request and plays it, then it stays in the running
 * state until the game timer has advanced by at least the minimum visible time. _play resets the
 * root and tweens, swaps the portrait only when its sprite path changes, sets the name, lets a
 * subclass adjust the view through _onPlay, then restarts the tweens and shows the root.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// DelayOpenSingleResult has no initializer and starts at zero; the other values are defaults that
/// serialized inspector values replace.
/// </summary>
[System.Serializable]
public class AcBattleGuiControllerGameFinishTimeline
{
	public float DelayOpenSingleResult;
	public float DelayWhiteOut		= 4.0f;
	public float DelayWinLoseOpen		= 4.3f;
	public float DelayOpenResultDraw	= 5.0f;
	public float DelayOpenResultNoReward	= 1.0f;
	public float DelayOpenReward		= 1.0f;
	public float DelayOpenResultGetReward	= 5;
	public float DelayOpenSingleChallenge	= 1;
}

public class AcBattleGuiCutInBase : LcMonoBehaviour
{
	protected enum EPlayMode
	{
		Wait,
		Run,
	}
	
	protected class CRequest
	{
		public AcBattlePlayer BattlePlayerLink;
		public HeroCutInType CutInType;
		public object UserData;
		
		public CRequest(AcBattlePlayer aBattlePlayerLink, HeroCutInType aType, object aUserData)
		{
			BattlePlayerLink = aBattlePlayerLink;
			CutInType = aType;
			UserData = aUserData;
		}
	}

	[SerializeField] protected GameObject m_goRoot;
	[SerializeField] protected AcUguiTweenGroup m_twGroup;
	[SerializeField] protected UnityEngine.UI.Image[] m_imgList;
	[SerializeField] protected UnityEngine.UI.Text m_txtUserName;
	
	/// <summary>
	/// Null until _init runs, and _init uses that null to run its setup only once.
	/// </summary>
	protected Queue<CRequest> m_queue;
	
	protected EPlayMode m_playMode;
	protected float m_elapsedTime;
	/// <summary>
	/// Stays at zero unless SetMinVisibleTime is called; with zero, Update returns to Wait on the
	/// first running frame, so each cut-in still gets at least one frame.
	/// </summary>
	protected float m_minVisibleTime;
	/// <summary>
	/// Lets _play skip reloading the sprite when consecutive cut-ins resolve to the same image
	/// path.
	/// </summary>
	private string m_LastImagePath;
	protected object m_lockObj;

	public void SetMinVisibleTime(float aDuration)
	{
		m_minVisibleTime = aDuration;
	}
	
	public void Play(AcBattlePlayer aBattlePlayer, HeroCutInType aType, object aUserData)
	{
		if( aBattlePlayer == null ) return;
		if( LcUtility.IsNullOrEmptyArray(m_imgList)		) return;
		
		_request(aBattlePlayer, aType, aUserData);
	}
	
	protected override void _onDestroy()
	{
		if( m_queue != null )
		{
			m_queue.Clear();
		}

		base._onDestroy();
	}
	
	protected override void _onAwake()
	{
		base._onAwake();
		
		_init();
	}

	/// <summary>
	/// Can be called from both _onAwake and _request because of the queue guard; the first call
	/// activates this object, hides the root until a cut-in plays and initialises the tween group.
	/// </summary>
	protected void _init()
	{
		if( m_queue != null ) return;
		
		m_queue = new Queue<CRequest>();
		
		LcUtility.SetIsGameObjectActive(this.gameObject, true);
		LcUtility.SetIsGameObjectActive(m_goRoot, false);
		
		m_twGroup.Initialize();
		
		m_playMode = EPlayMode.Wait;
	}
	
	private void Update()
	{
		switch( m_playMode )
		{
		case EPlayMode.Wait:
			{
				if( m_queue.Count <= 0 ) return;
				
				// Resetting here makes the minimum visible time count from the moment this cut-in
				// starts.
				m_elapsedTime = 0.0f;
				_play(m_queue.Dequeue());
				m_playMode = EPlayMode.Run;
			}break;
			
		case EPlayMode.Run:
			{
				// Example: with a minimum of 1.0 and a delta of 0.25 per frame, the state returns
				// to Wait on the fourth running frame.
				m_elapsedTime += AcTimer.GetTimer(TIMER.GAME).deltaTime;

				if( m_minVisibleTime <= m_elapsedTime )
				{
					m_playMode = EPlayMode.Wait;
				}
			}break;
		}
	}
	
	protected void _play(CRequest aRequest)
	{
		// Hiding and stopping first lets a new cut-in restart cleanly while the previous one is
		// still animating.
		LcUtility.SetIsGameObjectActive(m_goRoot, false);
		
		m_twGroup.Stop();

		string imagePath = AcBattleGuiResourceHolder.GetCutInSpritePath(aRequest.CutInType, aRequest.BattlePlayerLink.BattleHeroReal.HeroRecordLink.NameShortcut, aRequest.BattlePlayerLink.PlayerInfoLink.heroInfo.costumeNo);
		// On a new path the images stay disabled until the loader's callback assigns the new
		// sprite, so the old portrait is not shown beside the new name.
		if( m_LastImagePath != imagePath )
		{
			
			m_LastImagePath = imagePath;
			for(int loopCnt=0;loopCnt < m_imgList.Length; loopCnt++){
				if( m_imgList[loopCnt] != null){
					m_imgList[loopCnt].enabled = false;
				}
			}

			AcBattleGuiResourceHolder.GetCutInSprite( imagePath , (Sprite aSp)=>{
				for(int loopCnt=0;loopCnt < m_imgList.Length; loopCnt++){
					if(m_imgList[loopCnt] == null){
						continue;
					}
					m_imgList[loopCnt].enabled = true;
					m_imgList[loopCnt].sprite = aSp;
				}
			});
		}
		m_txtUserName.text = aRequest.BattlePlayerLink.GetName();

		_onPlay(aRequest);
		m_twGroup.Play(true);

		LcUtility.SetIsGameObjectActive(m_goRoot, true);
	}
	
	/// <summary>
	/// Called after the name is set and before the tweens start.
	/// </summary>
	protected virtual void _onPlay(CRequest aRequest)
	{
	}
	
	protected virtual void _request(AcBattlePlayer aBattlePlayer, HeroCutInType aType, object aUserData)
	{
		// Play can arrive before _onAwake, so the queue is created here if needed.
		_init();
		
		m_queue.Enqueue(new CRequest(aBattlePlayer, aType, aUserData));
	}
}
