/*
 * Pools buff and debuff popups and feeds them from queued requests. Emit puts each request into a
 * queue keyed by the caller's id; the first request for an id creates that queue and starts a
 * coroutine that drains it. Each coroutine waits until the battle is running, then shows at most
 * one popup per m_interval for its id, so different ids run independently while one id's popups
 * are spaced out. Popups come from two lists filled in Awake and grown on demand, and Start takes
 * the UI camera from a root Canvas on this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AcBattleGuiBuffDebuffPopupManager : Singleton<AcBattleGuiBuffDebuffPopupManager>
{
	/// <summary>
	/// One pending popup: the object to follow and the raw buff or debuff type.
	/// </summary>
	class AcRequest
	{
		public Transform		TfParent;
		public int				BuffDebuffType;
	}

	[SerializeField]
	private Camera											m_mainCamera;

	[SerializeField]
	private GameObject										m_pfbBuff;

	[SerializeField]
	private GameObject										m_pfbDebuff;

	[SerializeField]
	private Color											m_colBuffLowLevel;

	[SerializeField]
	private Color											m_colDebuffLowLevel;

	[SerializeField]
	private float											m_interval = 0.2f;

	[SerializeField]
	private int												m_InitCacheObjectNum = 2;

	private Camera											m_uiCameraLink;

	private Dictionary<int,Queue<AcRequest>>				m_queueDic = new Dictionary<int, Queue<AcRequest>>();

	private List<AcBattleGuiBuffDebuffPopup>				m_CachedBuffObjects = new List<AcBattleGuiBuffDebuffPopup>();

	private List<AcBattleGuiBuffDebuffPopup>				m_CachedDebuffObjects = new List<AcBattleGuiBuffDebuffPopup>();

	/// <summary>
	/// Returns false when no manager instance exists or the target is null; true only means the
	/// request was queued, not shown.
	/// </summary>
	public static bool Emit(int aId,Transform aTf,int aBuffDebuffType)
	{
		if (!IsValid)
		{
			return false;
		}

		return Instance._emit(aId, aTf, aBuffDebuffType);
	}


	protected override void Awake()
	{
		base.Awake();

		// Creates m_InitCacheObjectNum inactive popups of each kind so the first requests reuse
		// them.
		for (int i = 0; i < m_InitCacheObjectNum; i++)
		{
			CreateObject(EBuffOrDebuff.Buff).Suspend();
		}

		for (int i = 0; i < m_InitCacheObjectNum; i++)
		{
			CreateObject(EBuffOrDebuff.Debuff).Suspend();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_uiCameraLink = null;
	}

	private void Start()
	{
		Canvas[] objs = GetComponents<Canvas>();
		for (int i = 0; i < objs.Length; i++)
		{
			// If several root canvases are found, the last one's camera is kept.
			if (objs[i].isRootCanvas)
			{
				m_uiCameraLink = objs[i].worldCamera;
			}
		}
	}

	private IEnumerator _crtnUpdate(Queue<AcRequest> aQueue)
	{
		// Requests that arrive before the battle starts wait in the queue; this check runs only
		// once per coroutine.
		while (!AcBattleUtility.IsBattleRunning())
		{
			yield return 0;
		}

		WaitForSeconds wfs = new WaitForSeconds(m_interval);

		while (true)
		{
			if (aQueue.Count <= 0)
			{
				yield return 0;
				continue;
			}

			AcRequest req = aQueue.Dequeue();

			EBuffOrDebuff buffOrDebuff = AcBattleUtility.GetBuffOrDebuff(req.BuffDebuffType);

			string text	= _getText(req.BuffDebuffType);

			// Types with no text mapping are dropped, and the next request waits one frame rather
			// than the full interval.
			if (string.IsNullOrEmpty(text))
			{
				yield return 0;
				continue;
			}

			AcBattleGuiBuffDebuffPopup popup = GetObject(buffOrDebuff);

			bool ret = popup.Emit(req.TfParent, m_mainCamera, m_uiCameraLink, text, buffOrDebuff, m_colBuffLowLevel, m_colDebuffLowLevel);

			if (ret == false)
			{
				popup.Suspend();
			}

			// Three requests for one id queued together appear about 0.2 s apart with the default
			// interval.
			yield return wfs;
		}
	}

	private AcBattleGuiBuffDebuffPopup CreateObject(EBuffOrDebuff buffOrDebuff)
	{
		// Any value other than Buff selects the debuff prefab and list.
		GameObject gObj				= Instantiate(buffOrDebuff != EBuffOrDebuff.Buff ? m_pfbDebuff : m_pfbBuff);
		AcBattleGuiBuffDebuffPopup popup	= gObj.GetComponent<AcBattleGuiBuffDebuffPopup>();
		popup.SetParent(this.transform);
		List<AcBattleGuiBuffDebuffPopup> list = buffOrDebuff != EBuffOrDebuff.Buff ? m_CachedDebuffObjects : m_CachedBuffObjects;
		list.Add(popup);
		return popup;
	}

	private AcBattleGuiBuffDebuffPopup GetObject(EBuffOrDebuff buffOrDebuff)
	{
		List<AcBattleGuiBuffDebuffPopup> list = buffOrDebuff != EBuffOrDebuff.Buff ? m_CachedDebuffObjects : m_CachedBuffObjects;
		int n = list.Count;

		// Takes the first inactive popup in list order; when all are busy a new one is made and
		// kept in the list, so the pool only grows.
		for(int i = 0; i < n; i++)
		{
			AcBattleGuiBuffDebuffPopup popup	= list[i];

			if (popup.IsActive)
			{
				continue;
			}
			
			popup.Resume();

			return popup;
		}

		return CreateObject(buffOrDebuff);
	}

	private bool _emit(int aId, Transform aTf,int aBuffDebuffType)
	{
		if (aTf == null)
		{
			return false;
		}

		Queue<AcRequest> queue = null;

		// The queue and its coroutine stay in the dictionary once made, so later requests with the
		// same id reuse them.
		if (!m_queueDic.TryGetValue(aId, out queue))
		{
			queue = new Queue<AcRequest>();
			m_queueDic.Add(aId, queue);
			StartCoroutine(_crtnUpdate(queue));
		}

		AcRequest req = new AcRequest();

		req.TfParent		= aTf;
		req.BuffDebuffType	= aBuffDebuffType;
		
		queue.Enqueue(req);

		return true;
	}

	private string _getText(int aBuffDebuffType)
	{
		// Several related types share one text, so the label shows the kind of effect, not its
		// exact type.
		switch (aBuffDebuffType)
		{
		case (int)EBuffDebuff.Debuff_PW:
		case (int)EBuffDebuff.Buff_AttackAll:
		case (int)EBuffDebuff.Buff_AttackAllNguess:
		case (int)EBuffDebuff.Buff_AttackAllPercentage:
		case (int)EBuffDebuff.Buff_PercentageSlow:
		case (int)EBuffDebuff.Buff_AttackNearEnemy:
		{
			// TEXT BATTLE_UI_PLAYER_BUFF_ATTACK
			return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_PLAYER_BUFF_ATTACK);
		}
		case (int)EBuffDebuff.Debuff_PDF:
		case (int)EBuffDebuff.Buff_PDF:
		case (int)EBuffDebuff.Buff_DefenceAllPercentage:
		{
			// TEXT BATTLE_UI_PLAYER_BUFF_DEFENCE
			return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_PLAYER_BUFF_DEFENCE);
		}
		case (int)EBuffDebuff.Debuff_SD:
		case (int)EBuffDebuff.Buff_SpeedUpMove:
		case (int)EBuffDebuff.Buff_SpeedUpMoveOthers:
		{
			// TEXT BATTLE_UI_PLAYER_BUFF_MOVE
			return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_PLAYER_BUFF_MOVE);
		}
		case (int)EBuffDebuff.Debuff_PWNguess:
		case (int)EBuffDebuff.Debuff_AttackAllNguess:
		case (int)EBuffDebuff.Debuff_PowerGuess:
		{
			// TEXT BATTLE_UI_PLAYER_DEBUFF_ATTACK
			return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_PLAYER_DEBUFF_ATTACK);
		}
		case (int)EBuffDebuff.Debuff_PDFNguess:
		case (int)EBuffDebuff.Debuff_DefenceAllPercentage:
		case (int)EBuffDebuff.Debuff_DefenceAllNguess:
		{
			// TEXT BATTLE_UI_PLAYER_DEBUFF_DEFENCE
			return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_PLAYER_DEBUFF_DEFENCE);
		}
		case (int)EBuffDebuff.Debuff_SDNguess:
		case (int)EBuffDebuff.Debuff_SpeedUpMove:
		case (int)EBuffDebuff.Debuff_SpeedUpMoveOthers:
		{
			// TEXT BATTLE_UI_PLAYER_DEBUFF_MOVE
			return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_PLAYER_DEBUFF_MOVE);
		}
		case (int)EBuffDebuff.Debuff_Stan:
		{
			// TEXT BATTLE_UI_PLAYER_DEBUFF_STAN
			return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_PLAYER_DEBUFF_STAN);
		}
		case (int)EBuffDebuff.Debuff_Silent:
		{
			// TEXT BATTLE_UI_PLAYER_DEBUFF_SILENT
			return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_PLAYER_DEBUFF_SILENT);
		}
		case (int)EBuffDebuff.Buff_DecreaseChantTime:
		case (int)EBuffDebuff.Buff_DecreaseChantTimeAllenemy:
		{
			// TEXT BATTLE_UI_PLAYER_BUFF_TIME
			return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_PLAYER_BUFF_TIME);
		}
		case (int)EBuffDebuff.Debuff_IncreaseChantTime:
		case (int)EBuffDebuff.Debuff_IncreaseChantTimeAllenemy:
		{
			// TEXT BATTLE_UI_PLAYER_DEBUFF_TIME
			return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_PLAYER_DEBUFF_TIME);
		}
		case (int)EBuffDebuff.Debuff_Flush:
		{
			// TEXT BATTLE_UI_PLAYER_DEBUFF_FLASH
			return AcMasterDataText.GetText(TEXT_ID_BATTLE.TX_BATTLE_UI_PLAYER_DEBUFF_FLASH);
		}
		// An empty string makes the coroutine skip the request.
		default:
		{
			return string.Empty;
		}
		}
	}
}
