/*
 * Runs the in-battle stamp chat: a window of phrase rows opened from tab triggers, plus the
 * triggers themselves. Static entry points check that the singleton instance exists and forward to
 * it, so callers get false or nothing back while it is gone. A state table moves the window
 * through Setup, Close, Opening, Open and Closing; the end of the window tween drives Opening and
 * Closing onward. A tab press loads one page of phrases into the rows. A row press sends its
 * record id as a remark, puts every trigger on cooldown and closes the window. Each trigger keeps
 * its own show state and cooldown coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// Scene singleton; every public static member returns false or does nothing when no instance is
/// valid.
/// </summary>
public class AcBattleGuiChat : Singleton<AcBattleGuiChat>
{
    private enum EEventStampWindow
    {
        EndSetup,
        RequestOpen,
        CompleteOpen,
        RequestClose,
        CompleteClose,
        Rematch,
        EndBattle
    }
    private enum EStateStampWindow
    {
        Exception,
        Setup,
        Close,
        Opening,
        Open,
        Closing,
        Ignore
    }
    [SerializeField]
    private AcTweenTarget m_twTarget;
    [SerializeField]
    private AcUguiTweenGroup m_twGroup;
    [SerializeField]
    private GameObject m_goStampWindow;
    [SerializeField]
    private AcBattleGuiChatElement[] m_chatElementList;
    [SerializeField]
    private Color m_colGreeting;
    [SerializeField]
    private AcBattleGuiChatTrigger[] m_chatTrigger;
    /// <summary>
    /// Window state machine. Each registered row pairs every event with the state it leads to.
    /// Exception and Ignore are passed to the constructor and used in the rows as special targets.
    /// </summary>
    private LcStateTableTask<AcBattleGuiChat.EStateStampWindow, AcBattleGuiChat.EEventStampWindow> m_stateTableTaskStampWindow;
    private GameObject m_goStampWindowObject;
    private Button[] m_goStampList;
    /// <summary>
    /// -1 means no tab is loaded yet, so the first non-negative tab always loads its phrases.
    /// </summary>
    private int m_stampTabId = -1;
    /// <summary>
    /// Returns null when no instance exists or the index is at or past the array length.
    /// </summary>
    public static AcBattleGuiChatTrigger GetTrigger(int aIndex)
    {
        if (!Singleton<AcBattleGuiChat>.IsValid)
        {
            return null;
        }
        if (aIndex >= Singleton<AcBattleGuiChat>.Instance.m_chatTrigger.Length)
        {
            return null;
        }
        return Singleton<AcBattleGuiChat>.Instance.m_chatTrigger[aIndex];
    }
    /// <summary>
    /// Sends the flag to every trigger; each trigger shows only from Close and hides only from
    /// Open.
    /// </summary>
    public static void SetIsShowTriggerAll(bool aIsShow)
    {
        if (!Singleton<AcBattleGuiChat>.IsValid)
        {
            return;
        }
        for (int i = 0; i < Singleton<AcBattleGuiChat>.Instance.m_chatTrigger.Length; i++)
        {
            Singleton<AcBattleGuiChat>.Instance.m_chatTrigger[i].SetIsShow(aIsShow);
        }
    }
    public static void SetIsShowTrigger(int aIndex, bool aIsShow)
    {
        if (!Singleton<AcBattleGuiChat>.IsValid)
        {
            return;
        }
        if (aIndex >= Singleton<AcBattleGuiChat>.Instance.m_chatTrigger.Length)
        {
            return;
        }
        Singleton<AcBattleGuiChat>.Instance.m_chatTrigger[aIndex].SetIsShow(aIsShow);
    }
    /// <summary>
    /// Each trigger starts a cooldown only when it is fully shown.
    /// </summary>
    public static void SetCooldownTrigger()
    {
        if (!Singleton<AcBattleGuiChat>.IsValid)
        {
            return;
        }
        for (int i = 0; i < Singleton<AcBattleGuiChat>.Instance.m_chatTrigger.Length; i++)
        {
            Singleton<AcBattleGuiChat>.Instance.m_chatTrigger[i].SetCooldown();
        }
    }
    /// <summary>
    /// From Opening, Open or Closing this jumps straight to Close without the close tween; in Close
    /// it is ignored.
    /// </summary>
    public static bool Rematch()
    {
        if (!Singleton<AcBattleGuiChat>.IsValid)
        {
            return false;
        }
        Singleton<AcBattleGuiChat>.Instance.m_stateTableTaskStampWindow.TransitionState(AcBattleGuiChat.EEventStampWindow.Rematch, null);
        return true;
    }
    public static bool EndBattle()
    {
        if (!Singleton<AcBattleGuiChat>.IsValid)
        {
            return false;
        }
        Singleton<AcBattleGuiChat>.Instance.m_stateTableTaskStampWindow.TransitionState(AcBattleGuiChat.EEventStampWindow.EndBattle, null);
        return true;
    }
    /// <summary>
    /// Pressing the loaded tab toggles the window. Pressing another tab reloads the rows for the
    /// owner's group and opens the window if it is shut, so an open window just swaps its content.
    /// The tab highlight is then set from IsOpen.
    /// </summary>
    public static bool OnButtonChatTrigger(int aTabId)
    {
        if (!Singleton<AcBattleGuiChat>.IsValid)
        {
            return false;
        }
        if (AcGameUtility.IsReplayOrSpectateBattle())
        {
            return false;
        }
        if (aTabId == Singleton<AcBattleGuiChat>.Instance.m_stampTabId)
        {
            if (AcBattleGuiChat.IsOpen())
            {
                AcBattleGuiChat.CloseStampWindow();
            }
            else
            {
                AcBattleGuiChat.OpenStampWindow();
            }
        }
        else
        {
            AcBattleGuiChat.InitializeChatElement(aTabId, (EGroupId)AcBattlePlayerManager.GetBattlePlayerOwnerGroupId());
            if (!AcBattleGuiChat.IsOpen())
            {
                AcBattleGuiChat.OpenStampWindow();
            }
        }
        Singleton<AcBattleGuiChat>.Instance._updateTabSelect(aTabId, AcBattleGuiChat.IsOpen());
        return true;
    }
    /// <summary>
    /// From Close or Closing this leads to Opening, so a close still in progress is turned back; in
    /// Opening or Open it is ignored.
    /// </summary>
    public static bool OpenStampWindow()
    {
        if (!Singleton<AcBattleGuiChat>.IsValid)
        {
            return false;
        }
        if (AcGameUtility.IsReplayOrSpectateBattle())
        {
            return false;
        }
        Singleton<AcBattleGuiChat>.Instance.m_stateTableTaskStampWindow.TransitionState(AcBattleGuiChat.EEventStampWindow.RequestOpen, null);
        return true;
    }
    /// <summary>
    /// Refused in a tutorial as well as in replay or spectate, which also blocks the Escape key and
    /// the close button.
    /// </summary>
    public static bool CloseStampWindow()
    {
        if (!Singleton<AcBattleGuiChat>.IsValid)
        {
            return false;
        }
        if (AcGameUtility.IsReplayOrSpectateBattle())
        {
            return false;
        }
        if (AcBattleController.IsTutorial())
        {
            return false;
        }
        Singleton<AcBattleGuiChat>.Instance.m_stateTableTaskStampWindow.TransitionState(AcBattleGuiChat.EEventStampWindow.RequestClose, null);
        return true;
    }
    /// <summary>
    /// Null or empty text is rejected before the instance sees it.
    /// </summary>
    public static bool Remark(string aText, bool aIsOwner, int aUserId)
    {
        if (!Singleton<AcBattleGuiChat>.IsValid)
        {
            return false;
        }
        if (string.IsNullOrEmpty(aText))
        {
            return false;
        }
        Singleton<AcBattleGuiChat>.Instance._remark(aText, aIsOwner, aUserId);
        return true;
    }
    public static void InitializeChatElement(int aTabId, EGroupId aGroupId)
    {
        if (!Singleton<AcBattleGuiChat>.IsValid)
        {
            return;
        }
        Singleton<AcBattleGuiChat>.Instance._initializeChatElement(aTabId, aGroupId);
    }
    /// <summary>
    /// Opening counts as open, so a window still tweening in can be closed with Escape or toggled
    /// off.
    /// </summary>
    public static bool IsOpen()
    {
        if (!Singleton<AcBattleGuiChat>.IsValid)
        {
            return false;
        }
        AcBattleGuiChat.EStateStampWindow currentState = Singleton<AcBattleGuiChat>.Instance.m_stateTableTaskStampWindow.GetCurrentState();
        return currentState == AcBattleGuiChat.EStateStampWindow.Open || currentState == AcBattleGuiChat.EStateStampWindow.Opening;
    }
    public static void SetIsActive(bool aIsActive)
    {
        if (!Singleton<AcBattleGuiChat>.IsValid)
        {
            return;
        }
        LcUtility.SetIsGameObjectActive(Singleton<AcBattleGuiChat>.Instance.gameObject, aIsActive);
    }
    /// <summary>
    /// Destroys the window object held in m_goStampWindowObject along with this component.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (this.m_goStampWindowObject != null)
        {
            UnityEngine.Object.Destroy(this.m_goStampWindowObject);
        }
        this.m_goStampWindowObject = null;
    }
    /// <summary>
    /// The state table is built here rather than in Start, so static calls made between Awake and
    /// Start already find it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        // Every state task and OnDestroy act on this copy of the serialized window reference.
        this.m_goStampWindowObject = this.m_goStampWindow;
        this.m_stampTabId = -1;
        this._initializeMember();
    }
    private void _initializeMember()
    {
        // The open and close tweens both report to one callback, which tells them apart by the
        // current state.
        AcGameUtility.RegistTweenListEndCallback(this.m_twGroup.TweenList, new UnityEngine.Events.UnityAction(this._cbTweenEndStampWindow));
        this.m_stateTableTaskStampWindow = new LcStateTableTask<AcBattleGuiChat.EStateStampWindow, AcBattleGuiChat.EEventStampWindow>(AcBattleGuiChat.EStateStampWindow.Exception, AcBattleGuiChat.EStateStampWindow.Ignore);
        // Setup accepts only EndSetup, which leads to Close.
        this.m_stateTableTaskStampWindow.RegistStateTransition(AcBattleGuiChat.EStateStampWindow.Setup, new object[]
        {
            AcBattleGuiChat.EEventStampWindow.EndSetup,
            AcBattleGuiChat.EStateStampWindow.Close,
            AcBattleGuiChat.EEventStampWindow.RequestOpen,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.CompleteOpen,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.RequestClose,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.CompleteClose,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.Rematch,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.EndBattle,
            AcBattleGuiChat.EStateStampWindow.Exception
        });
        // Close opens on RequestOpen and ignores close, rematch and end-of-battle events.
        this.m_stateTableTaskStampWindow.RegistStateTransition(AcBattleGuiChat.EStateStampWindow.Close, new object[]
        {
            AcBattleGuiChat.EEventStampWindow.EndSetup,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.RequestOpen,
            AcBattleGuiChat.EStateStampWindow.Opening,
            AcBattleGuiChat.EEventStampWindow.CompleteOpen,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.RequestClose,
            AcBattleGuiChat.EStateStampWindow.Ignore,
            AcBattleGuiChat.EEventStampWindow.CompleteClose,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.Rematch,
            AcBattleGuiChat.EStateStampWindow.Ignore,
            AcBattleGuiChat.EEventStampWindow.EndBattle,
            AcBattleGuiChat.EStateStampWindow.Ignore
        });
        // In Opening, a finished tween leads to Open, a close request turns the tween back, and a
        // rematch or battle end drops to Close at once.
        this.m_stateTableTaskStampWindow.RegistStateTransition(AcBattleGuiChat.EStateStampWindow.Opening, new object[]
        {
            AcBattleGuiChat.EEventStampWindow.EndSetup,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.RequestOpen,
            AcBattleGuiChat.EStateStampWindow.Ignore,
            AcBattleGuiChat.EEventStampWindow.CompleteOpen,
            AcBattleGuiChat.EStateStampWindow.Open,
            AcBattleGuiChat.EEventStampWindow.RequestClose,
            AcBattleGuiChat.EStateStampWindow.Closing,
            AcBattleGuiChat.EEventStampWindow.CompleteClose,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.Rematch,
            AcBattleGuiChat.EStateStampWindow.Close,
            AcBattleGuiChat.EEventStampWindow.EndBattle,
            AcBattleGuiChat.EStateStampWindow.Close
        });
        this.m_stateTableTaskStampWindow.RegistStateTransition(AcBattleGuiChat.EStateStampWindow.Open, new object[]
        {
            AcBattleGuiChat.EEventStampWindow.EndSetup,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.RequestOpen,
            AcBattleGuiChat.EStateStampWindow.Ignore,
            AcBattleGuiChat.EEventStampWindow.CompleteOpen,
            AcBattleGuiChat.EStateStampWindow.Ignore,
            AcBattleGuiChat.EEventStampWindow.RequestClose,
            AcBattleGuiChat.EStateStampWindow.Closing,
            AcBattleGuiChat.EEventStampWindow.CompleteClose,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.Rematch,
            AcBattleGuiChat.EStateStampWindow.Close,
            AcBattleGuiChat.EEventStampWindow.EndBattle,
            AcBattleGuiChat.EStateStampWindow.Close
        });
        // While Closing, an open request reverses into Opening; a finished tween reaches Close.
        this.m_stateTableTaskStampWindow.RegistStateTransition(AcBattleGuiChat.EStateStampWindow.Closing, new object[]
        {
            AcBattleGuiChat.EEventStampWindow.EndSetup,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.RequestOpen,
            AcBattleGuiChat.EStateStampWindow.Opening,
            AcBattleGuiChat.EEventStampWindow.CompleteOpen,
            AcBattleGuiChat.EStateStampWindow.Exception,
            AcBattleGuiChat.EEventStampWindow.RequestClose,
            AcBattleGuiChat.EStateStampWindow.Ignore,
            AcBattleGuiChat.EEventStampWindow.CompleteClose,
            AcBattleGuiChat.EStateStampWindow.Close,
            AcBattleGuiChat.EEventStampWindow.Rematch,
            AcBattleGuiChat.EStateStampWindow.Close,
            AcBattleGuiChat.EEventStampWindow.EndBattle,
            AcBattleGuiChat.EStateStampWindow.Close
        });
        // Resets both tweens and hides the window, then fires EndSetup from inside the task, so
        // Setup passes straight on to Close.
        this.m_stateTableTaskStampWindow.RegistStateTask(AcBattleGuiChat.EStateStampWindow.Setup, delegate
        {
            this.m_twTarget.Initialize(false);
            this.m_twGroup.Initialize();
            LcUtility.SetIsGameObjectActive(this.m_goStampWindowObject, false);
            this.m_stateTableTaskStampWindow.TransitionState(AcBattleGuiChat.EEventStampWindow.EndSetup);
        }, null, null, null);
        // Also resets the tweens, so jumping here from Open or Opening on a rematch leaves the
        // window ready to tween in again.
        this.m_stateTableTaskStampWindow.RegistStateTask(AcBattleGuiChat.EStateStampWindow.Close, delegate
        {
            LcUtility.SetIsGameObjectActive(this.m_goStampWindowObject, false);
            this.m_twTarget.Initialize(false);
            this.m_twGroup.Initialize();
        }, null, null, null);
        this.m_stateTableTaskStampWindow.RegistStateTask(AcBattleGuiChat.EStateStampWindow.Opening, delegate
        {
            this.m_twGroup.Play(true);
            LcUtility.SetIsGameObjectActive(this.m_goStampWindowObject, true);
        }, null, null, null);
        this.m_stateTableTaskStampWindow.RegistStateTask(AcBattleGuiChat.EStateStampWindow.Open, delegate
        {
            LcUtility.SetIsGameObjectActive(this.m_goStampWindowObject, true);
        }, null, null, null);
        // The window stays active while the tween plays backward; only the Close task hides it.
        this.m_stateTableTaskStampWindow.RegistStateTask(AcBattleGuiChat.EStateStampWindow.Closing, delegate
        {
            this.m_twGroup.Play(false);
            LcUtility.SetIsGameObjectActive(this.m_goStampWindowObject, true);
        }, null, null, null);
    }
    /// <summary>
    /// In replay, spectate or tutorial the whole object is turned off and no initial state is ever
    /// set.
    /// </summary>
    private void Start()
    {
        if (AcGameUtility.IsReplayOrSpectateBattle() || AcBattleUtility.IsTutorial())
        {
            LcUtility.SetIsGameObjectActive(base.gameObject, false);
            return;
        }
        // Leaving the config menu turns this chat object off.
        AcConfigMenueWindow.RegistOnExitCallback(delegate
        {
            LcUtility.SetIsGameObjectActive(base.gameObject, false);
        });
        this.m_stateTableTaskStampWindow.SetInitialState(AcBattleGuiChat.EStateStampWindow.Setup);
    }
    private void Update()
    {
        if (AcBattleGuiChat.IsOpen() && Input.GetKeyDown(KeyCode.Escape))
        {
            AcBattleGuiChat.CloseStampWindow();
        }
    }
    /// <summary>
    /// Requesting the tab that is already loaded returns early, so reopening keeps the rows as they
    /// are. The tab id is stored before the list is built, so an empty page also counts as loaded.
    /// </summary>
    private void _initializeChatElement(int aTabId, EGroupId aGroupId)
    {
        if (this.m_stampTabId == aTabId)
        {
            return;
        }
        this.m_stampTabId = aTabId;
        // The group id is cast straight to a team side to pick the font color.
        Color teamSideColorFont = AcColorDefine.GetTeamSideColorFont((ETeamSide)aGroupId);
        List<AcMasterDataExItemMessageRecord> list = this._getChatList(aTabId);
        // With no phrases, every row is cleared.
        if (LcUtility.IsNullOrEmptyList<AcMasterDataExItemMessageRecord>(list))
        {
            for (int i = 0; i < this.m_chatElementList.Length; i++)
            {
                this.m_chatElementList[i].SetupMessage(null, teamSideColorFont);
            }
            return;
        }
        // Bubble sort by ascending type. It swaps only on a strictly greater type, so equal types
        // keep their phrase order. Types 20,10,20,10 for a,b,c,d end as b,d,a,c.
        for (int j = 0; j < list.Count - 1; j++)
        {
            for (int k = list.Count - 1; k >= j + 1; k--)
            {
                AcMasterDataExItemMessageRecord acMasterDataExItemMessageRecord = list[k - 1];
                AcMasterDataExItemMessageRecord acMasterDataExItemMessageRecord2 = list[k];
                if (acMasterDataExItemMessageRecord.type > acMasterDataExItemMessageRecord2.type)
                {
                    list[k - 1] = acMasterDataExItemMessageRecord2;
                    list[k] = acMasterDataExItemMessageRecord;
                }
            }
        }
        for (int l = 0; l < this.m_chatElementList.Length; l++)
        {
            // Row l gets record l, or null past the end of the list, which clears it. Records of
            // type 10 use the greeting color; all other types use the team color.
            this.m_chatElementList[l].SetupMessage((l < list.Count) ? list[l] : null, (l >= list.Count) ? this.m_colGreeting : ((list[l].type != 10) ? teamSideColorFont : this.m_colGreeting));
        }
    }
    /// <summary>
    /// Builds one tab's list of records. Ids with no record are skipped, so the list can be shorter
    /// than the row count or the page.
    /// </summary>
    private List<AcMasterDataExItemMessageRecord> _getChatList(int aTabId)
    {
        List<AcMasterDataExItemMessageRecord> list = new List<AcMasterDataExItemMessageRecord>();
        // With no game status or no user, each row gets a random pick from a fixed id table. Picks
        // can repeat, and the tab id is not used.
        if (!Singleton<AcGameStatus>.IsValid || Singleton<AcGameStatus>.Instance.user == null)
        {
            int[] array = new int[]
            {
                98002,
                98006,
                98102,
                98104,
                99001,
                99004,
                99008,
                99011
            };
            for (int i = 0; i < this.m_chatElementList.Length; i++)
            {
                AcMasterDataExItemMessageRecord recordById = AcMasterDataExItemMessage.GetRecordById(array[UnityEngine.Random.Range(0, array.Length)]);
                if (recordById != null)
                {
                    list.Add(recordById);
                }
            }
        }
        else
        {
            // The user's phrase list, read in pages.
            List<int> list2 = Main.CacheData.ObservableUserData.PhraseList.List();
            // Phrases are paged by tab. With a page size of 8, tab 2 reads indexes 16 to 23, and
            // the Min cuts the page short at the end of the list. A tab past the end reads
            // nothing, so every element is cleared.
            int num = aTabId * AcMasterDataUtility.PHRASE_COUNT_PAGE;
            int num2 = Mathf.Min(num + AcMasterDataUtility.PHRASE_COUNT_PAGE, list2.Count);
            for (int j = num; j < num2; j++)
            {
                AcMasterDataExItemMessageRecord recordById2 = AcMasterDataExItemMessage.GetRecordById(list2[j]);
                if (recordById2 != null)
                {
                    list.Add(recordById2);
                }
            }
        }
        return list;
    }
    /// <summary>
    /// A tween end in any state other than Opening or Closing is ignored.
    /// </summary>
    private void _cbTweenEndStampWindow()
    {
        AcBattleGuiChat.EStateStampWindow currentState = this.m_stateTableTaskStampWindow.GetCurrentState();
        if (currentState != AcBattleGuiChat.EStateStampWindow.Opening)
        {
            if (currentState == AcBattleGuiChat.EStateStampWindow.Closing)
            {
                this.m_stateTableTaskStampWindow.TransitionState(AcBattleGuiChat.EEventStampWindow.CompleteClose, null);
            }
        }
        else
        {
            this.m_stateTableTaskStampWindow.TransitionState(AcBattleGuiChat.EEventStampWindow.CompleteOpen, null);
        }
    }
    /// <summary>
    /// If the window is not Open or Opening, the text is dropped, but the window is still asked to
    /// close and the highlights are cleared.
    /// </summary>
    private void _remark(string aText, bool aIsOwner, int aUserId)
    {
        AcBattleGuiChat.EStateStampWindow currentState = this.m_stateTableTaskStampWindow.GetCurrentState();
        if (currentState != AcBattleGuiChat.EStateStampWindow.Open && currentState != AcBattleGuiChat.EStateStampWindow.Opening)
        {
            AcBattleGuiChat.CloseStampWindow();
            this._updateTabSelect(this.m_stampTabId, false);
            return;
        }
        // After sending, all triggers cool down and the window closes, so one press sends one
        // remark.
        AcBattleGuiNicoChatMessageManager.Remark(aText, aIsOwner, aUserId, null);
        AcBattleGuiChat.SetCooldownTrigger();
        AcBattleGuiChat.CloseStampWindow();
        this._updateTabSelect(this.m_stampTabId, false);
    }
    /// <summary>
    /// Trigger i is highlighted only when the window is open and i equals the tab id, so array
    /// position stands for tab id. Null entries are skipped.
    /// </summary>
    private void _updateTabSelect(int aTabId, bool aIsOpen)
    {
        for (int i = 0; i < Singleton<AcBattleGuiChat>.Instance.m_chatTrigger.Length; i++)
        {
            if (Singleton<AcBattleGuiChat>.Instance.m_chatTrigger[i] != null)
            {
                Singleton<AcBattleGuiChat>.Instance.m_chatTrigger[i].SetIsSelect(aIsOpen && i == aTabId);
            }
        }
    }
    public void OnButtonClose()
    {
        AcBattleGuiChat.CloseStampWindow();
    }
}
/// <summary>
/// One phrase row in the window; it keeps the record it shows so that a press can send it.
/// </summary>
public class AcBattleGuiChatElement : LcMonoBehaviour
{
    [SerializeField]
    private Image m_imgIcon;
    [SerializeField]
    private Text m_txtComment;
    private AcMasterDataExItemMessageRecord m_recordLink;
    /// <summary>
    /// Looks up the record by id and passes the result, found or not, to the record overload.
    /// </summary>
    public void SetupMessage(int aChatId, Color aOperationColor)
    {
        this.SetupMessage(AcMasterDataExItemMessage.GetRecordById(aChatId), aOperationColor);
    }
    /// <summary>
    /// A null record clears the text and the link and hides the icon. Otherwise the text is set,
    /// the icon comes through a callback tinted with the given color, and a null sprite hides the
    /// icon.
    /// </summary>
    public void SetupMessage(AcMasterDataExItemMessageRecord aChatRecord, Color aOperationColor)
    {
        AcMasterDataExItemMessageRecord acMasterDataExItemMessageRecord = aChatRecord;
        if (acMasterDataExItemMessageRecord == null)
        {
            this.m_txtComment.text = string.Empty;
            this.m_recordLink = null;
            LcUtility.SetIsGameObjectActive(this.m_imgIcon.gameObject, false);
            return;
        }
        this.m_txtComment.text = AcMasterDataExItemMessageRecord_Extensions.message(acMasterDataExItemMessageRecord);
        AcBattleGuiResourceHolder.GetChatIcon(this._getIconName(acMasterDataExItemMessageRecord.type), delegate (Sprite aSp)
        {
            if (aSp == null)
            {
                LcUtility.SetIsGameObjectActive(this.m_imgIcon.gameObject, false);
                return;
            }
            this.m_imgIcon.sprite = aSp;
            this.m_imgIcon.color = aOperationColor;
            LcUtility.SetIsGameObjectActive(this.m_imgIcon.gameObject, true);
        });
        this.m_recordLink = acMasterDataExItemMessageRecord;
    }
    protected override void _onDestroy()
    {
        this.m_recordLink = null;
        base._onDestroy();
    }
    /// <summary>
    /// Type 10 and type 20 each have an icon name; any other type gets an empty name.
    /// </summary>
    private string _getIconName(int aType)
    {
        if (aType == 10)
        {
            return "ui_icon_Greeting";
        }
        if (aType != 20)
        {
            return string.Empty;
        }
        return "ui_icon_Strategy";
    }
    /// <summary>
    /// An empty row does nothing. Otherwise the record id is sent as text, marked as the owner's,
    /// with the owner's user id.
    /// </summary>
    public void OnButtonRemark()
    {
        if (this.m_recordLink == null)
        {
            return;
        }
        AcBattleGuiChat.Remark(StringBufferTemporary.Sbt.ToString(this.m_recordLink.id, -1), true, AcBattlePlayerManager.GetBattlePlayerOwnerUserId());
    }
}
/// <summary>
/// Tab button. It tweens in and out with its own widget state and is usable only when fully shown
/// and not cooling down.
/// </summary>
public class AcBattleGuiChatTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IEventSystemHandler
{
    [SerializeField]
    private AcTweenTarget m_twtgtShow;
    [SerializeField]
    private AcUguiTweenGroup m_twgrpShow;
    [SerializeField]
    private Button m_btn;
    [SerializeField]
    private Image m_imgChat;
    [SerializeField]
    private Text m_txtTabId;
    [SerializeField]
    private GameObject m_goSelect;
    [SerializeField]
    private int m_tabId;
    private Image m_image;
    private EWidgetState m_widgetState;
    /// <summary>
    /// Seconds the button stays disabled and half transparent after a remark; 0.5 by default.
    /// </summary>
    [SerializeField]
    private float m_cooldownTime = 0.5f;
    public void SetIsShow(bool aIsShow)
    {
        this._setIsShow(aIsShow);
    }
    /// <summary>
    /// A selected trigger hides its own Image and shows the select object instead.
    /// </summary>
    public void SetIsSelect(bool aIsSelect)
    {
        if (this.m_image != null)
        {
            this.m_image.enabled = !aIsSelect;
        }
        LcUtility.SetIsGameObjectActive(this.m_goSelect, aIsSelect);
    }
    public void SetCooldown()
    {
        this._setCooldown();
    }
    /// <summary>
    /// Starts hidden: chat image alpha 0, button disabled, state Close, until a show tween
    /// finishes.
    /// </summary>
    private void Awake()
    {
        Color color = this.m_imgChat.color;
        color.a = 0f;
        this.m_imgChat.color = color;
        if (this.m_btn != null)
        {
            this.m_btn.enabled = false;
        }
        this.m_twgrpShow.Initialize();
        this.m_widgetState = EWidgetState.Close;
        this.m_image = base.GetComponent<Image>();
        this.SetIsSelect(false);
    }
    private void Start()
    {
        // When the show tween ends, Opening becomes Open and enables the button; Closing becomes
        // Close.
        AcGameUtility.RegistTweenListEndCallback(this.m_twgrpShow.TweenList, delegate
        {
            if (this.m_widgetState == EWidgetState.Opening)
            {
                if (this.m_btn != null)
                {
                    this.m_btn.enabled = true;
                }
                this.m_widgetState = EWidgetState.Open;
            }
            else if (this.m_widgetState == EWidgetState.Closing)
            {
                this.m_widgetState = EWidgetState.Close;
            }
        });
    }
    public void OnButtonChat()
    {
        AcBattleGuiChat.OnButtonChatTrigger(this.m_tabId);
    }
    /// <summary>
    /// Does nothing; the press is handled on pointer up.
    /// </summary>
    public void OnPointerDown(PointerEventData e)
    {
    }
    /// <summary>
    /// Skipped while the button is disabled, which covers tweening in, hiding and cooldown.
    /// </summary>
    public void OnPointerUp(PointerEventData e)
    {
        if (this.m_btn == null || !this.m_btn.enabled)
        {
            return;
        }
        this.OnButtonChat();
    }
    /// <summary>
    /// Shows only from Close and hides only from Open; a request made mid-tween is dropped. Hiding
    /// also stops a running cooldown so that it cannot turn the button back on.
    /// </summary>
    private void _setIsShow(bool aIsShow)
    {
        if (aIsShow)
        {
            if (this.m_widgetState == EWidgetState.Close)
            {
                this.m_twtgtShow.SetIsTargetActive(true);
                this.m_widgetState = EWidgetState.Opening;
                this.m_twgrpShow.Play(true);
            }
        }
        else if (this.m_widgetState == EWidgetState.Open)
        {
            base.StopCoroutine("StateCooldown");
            if (this.m_btn != null)
            {
                this.m_btn.enabled = false;
            }
            this.m_widgetState = EWidgetState.Closing;
            this.m_twgrpShow.Play(false);
        }
    }
    /// <summary>
    /// Started by name so that _setIsShow can stop it by the same name.
    /// </summary>
    private void _setCooldown()
    {
        if (this.m_widgetState != EWidgetState.Open)
        {
            return;
        }
        if (this.m_btn != null)
        {
            this.m_btn.enabled = false;
        }
        base.StartCoroutine("StateCooldown");
    }
    /// <summary>
    /// Halves the chat image alpha, waits m_cooldownTime seconds (0.5 s by default), then restores
    /// full alpha and turns the button back on.
    /// </summary>
    private IEnumerator StateCooldown()
    {
        Color btn_col = this.m_imgChat.color;
        btn_col.a = 0.5f;
        this.m_imgChat.color = btn_col;
        {
            WaitForSeconds waitForSeconds = new WaitForSeconds(this.m_cooldownTime);
            yield return waitForSeconds;
        }
        btn_col.a = 1f;
        this.m_imgChat.color = btn_col;
        if (this.m_btn != null)
        {
            this.m_btn.enabled = true;
        }
        yield break;
    }
}
