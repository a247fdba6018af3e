/*
 * A singleton result window that lists mission rewards after a battle. Once the mission text group
 * has loaded, _initializeMember builds a state table that enters Setup and advances straight to
 * WaitMyTurn. The static Open call then moves the table to Running, whose task builds detail rows
 * from the battle result, instantiates one cell per row and plays the opening tween. The home and
 * rematch buttons, and Escape, record the rematch choice and raise EndMyTurn, which moves the
 * table to Empty, the state IsComplete reports. The cells poll m_windowState through IsOpen before
 * animating their gauges.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using UniRx;
using UniRx.Triggers;

using Network.WebSocket;

public class AcBattleGuiResultRewardInfo : Singleton<AcBattleGuiResultRewardInfo>
{
    [SerializeField]
    private AcTweenTarget               m_twTarget;

    /// <summary>
    /// Group 0 is the opening tween and group 1 the closing tween, as the Running task uses them.
    /// </summary>
    [SerializeField]
    private AcUguiTweenGroupList        m_twGroupList;

    [SerializeField]
    private Transform                   m_tfContentsRoot;

    [SerializeField]
    private GameObject m_goNoMission;

    /// <summary>
    /// ステートテーブル
    /// </summary>
    private LcStateTableTask<EState, EEvent>    m_stateTableTask;

    /// <summary>
    /// その他の記述で作ってるやつのパス
    /// </summary>
    private const string RESOURCE_PATH_REWARD_CELL = "Battle/UI/ResultRewardCell";

    /// <summary>
    /// ゲージアニメーションの持ちクラス
    /// </summary>
    private List<AcBattleGuiResultRewardCell> m_rewardCellList;

    /// <summary>
    /// Only Open lets Escape close the window and lets cell gauges start. While the state is
    /// Opening, Awake's scroll subscription keeps the list pinned to the top.
    /// </summary>
    private EWindowState                        m_windowState;

    /// <summary>
    /// ステート
    /// </summary>
    private enum EState 
    {
        Exception,
        Empty,
        Setup,
        WaitMyTurn,
        Running,
        EndMyTurn,
        Ignore,
    }

    private enum EEvent
    {
        Rematch,
        EndSetup,
        StartMyTurn,
        EndMyTurn,
    }

    private enum EWindowState
    {
        Close,
        Opening,
        Open,
        Closing,
    }

    /// <summary>
    /// Returns true once Setup has advanced to WaitMyTurn, that is, when the window is waiting for
    /// Open.
    /// </summary>
    public static bool IsReadyStartSequence()
    {
        if (!Singleton<AcBattleGuiResultRewardInfo>.IsValid)
        {
            return false;
        }

        return Singleton<AcBattleGuiResultRewardInfo>.Instance.m_stateTableTask.GetCurrentState() == EState.WaitMyTurn;
    }

    /// <summary>
    /// Empty is reached only through EndMyTurn from Running, after a button or Escape has closed
    /// the window.
    /// </summary>
    public static bool IsComplete()
    {
        if (!Singleton<AcBattleGuiResultRewardInfo>.IsValid)
        {
            return false;
        }

        return Singleton<AcBattleGuiResultRewardInfo>.Instance.m_stateTableTask.GetCurrentState() == EState.Empty;
    }

    /// <summary>
    /// Raises StartMyTurn, which the table accepts only from WaitMyTurn. A true result means only
    /// that the instance exists.
    /// </summary>
    public static bool Open()
    {
        if (!Singleton<AcBattleGuiResultRewardInfo>.IsValid)
        {
            return false;
        }

        Singleton<AcBattleGuiResultRewardInfo>.Instance.m_stateTableTask.TransitionState(EEvent.StartMyTurn);

        return true;
    }

    /// <summary>
    /// Returns true when no instance exists, so cell coroutines do not wait on a window that is not
    /// there.
    /// </summary>
    public static bool IsOpen()
    {
        if (!Singleton<AcBattleGuiResultRewardInfo>.IsValid)
        {
            return true;
        }

        return Singleton<AcBattleGuiResultRewardInfo>.Instance.m_windowState == EWindowState.Open;
    }

    #region private method

    /// <summary>
    /// メンバーの初期化
    /// </summary>
    private void _initializeMember()
    {
        m_rewardCellList    = new List<AcBattleGuiResultRewardCell>();
        m_windowState       = EWindowState.Close;

        // In the transition table below, each state has exactly one accepted event, and every
        // other event maps to Exception.
        m_stateTableTask    = new LcStateTableTask<EState, EEvent>(EState.Exception, EState.Ignore);
        {
            // ステート遷移可能テーブル登録
            m_stateTableTask.RegistStateTransition(EState.Empty,
                EEvent.Rematch, EState.Setup,
                EEvent.EndSetup, EState.Exception,
                EEvent.StartMyTurn, EState.Exception,
                EEvent.EndMyTurn, EState.Exception
            );
            m_stateTableTask.RegistStateTransition(EState.Setup,
                EEvent.Rematch, EState.Exception,
                EEvent.EndSetup, EState.WaitMyTurn,
                EEvent.StartMyTurn, EState.Exception,
                EEvent.EndMyTurn, EState.Exception
            );
            // Only StartMyTurn leaves WaitMyTurn; Open is the one place in this class that raises
            // it.
            m_stateTableTask.RegistStateTransition(EState.WaitMyTurn,
                EEvent.Rematch, EState.Exception,
                EEvent.EndSetup, EState.Exception,
                EEvent.StartMyTurn, EState.Running,
                EEvent.EndMyTurn, EState.Exception
            );
            m_stateTableTask.RegistStateTransition(EState.Running,
                EEvent.Rematch, EState.Exception,
                EEvent.EndSetup, EState.Exception,
                EEvent.StartMyTurn, EState.Exception,
                EEvent.EndMyTurn, EState.Empty
            );

            // ステートタスク登録
            m_stateTableTask.RegistStateTask(EState.Setup,
                () => {
                    // Setup's first task raises EndSetup at once, so the table sits at WaitMyTurn
                    // after SetInitialState.
                    m_stateTableTask.TransitionState(EEvent.EndSetup);
                },
                null,
                null,
                null
            );

            m_stateTableTask.RegistStateTask(EState.WaitMyTurn,
                null,
                null,
                null,
                null
            );

            // Running's first task builds the list, starts the opening tween, and marks the window
            // open.
            m_stateTableTask.RegistStateTask(EState.Running,
                () => {

                    // 報酬の描画
                    List<AcBattleGuiResultRewardDetail> detailList = _getRewardDetail();

                    // The cell prefab loads asynchronously. A null result builds no rows and plays
                    // no opening tween.
                    ObservableResources.LoadAsset<Object>(RESOURCE_PATH_REWARD_CELL)
                    .Subscribe((Object aObj) => {
                        if (aObj == null)
                        {
                            return;
                        }
                        // A null or empty detail list shows the no-mission object instead of rows.
                        if (!LcUtility.IsNullOrEmptyList(detailList))
                        {
                            m_goNoMission.SetActive(false);

                            for (int i_index = 0; i_index < detailList.Count; i_index++)
                            {
                                GameObject goCell = Instantiate(aObj) as GameObject;
                                AcBattleGuiResultRewardCell cell = goCell.GetComponent<AcBattleGuiResultRewardCell>();

                                // A prefab instance without a cell component is destroyed and its
                                // row is skipped.
                                if (cell == null)
                                {
                                    Destroy(goCell);
                                    continue;
                                }

                                // SetInfo runs before the cell is parented. It may already start a
                                // coroutine, which then waits for IsOpen.
                                cell.SetInfo(detailList[i_index]);
                                goCell.transform.SetParent(m_tfContentsRoot, false);
                                m_rewardCellList.Add(cell);
                            }

                            // The mission-clear sound plays once, for the first OnMissionGet from
                            // any cell. Because each subject is an AsyncSubject, cells that
                            // completed during SetInfo still count. The subscription is tied to
                            // this component's lifetime.
                            m_rewardCellList.Select(c => c.OnMissionGet)
                                .Merge()
                                .First()
                                .Subscribe(_ => {
                                    AcAudioManager.ScriptOnlyPlayMissionClear();
                                })
                                .AddTo(this);
                        }
                        else
                        {
                            // ミッションなし
                            m_goNoMission.SetActive(true);
                        }
                        // The opening tween plays in both branches, after rows or the no-mission
                        // object are in place.
                        m_twGroupList.Play(0, true);
                    }).AddTo(this);


                    // 開く演出の終了時
                    AcGameUtility.RegistTweenListEndCallback(m_twGroupList.TweenGroupList[0].TweenList, () => {
                        // When the opening tween ends, the window is marked open again and the
                        // list scrolls to its top (1.0 is the top in ScrollRect's vertical
                        // normalized position).
                        m_windowState = EWindowState.Open;
                        var scrollRect = m_tfContentsRoot.GetComponentInParent<ScrollRect>();
                        if (scrollRect != null)
                        {
                            scrollRect.verticalNormalizedPosition = 1.0f;
                        }
                    });

                    // The window is also marked Open immediately. IsOpen, Escape handling and the
                    // cell coroutines therefore do not wait for the tween callback.
                    m_windowState = EWindowState.Open;
                    m_twTarget.SetIsTargetActive(true);
                },
                null,
                null,
                () => {
                    // Running's last delegate marks the window Closing and plays the closing
                    // tween, group 1.
                    m_windowState = EWindowState.Closing;
                    m_twGroupList.Play(1, true);
                }
            );
        }

        // 初期ステートの設定
        m_stateTableTask.SetInitialState(EState.Setup);
    }

    #endregion

    protected override void Awake()
    {
        // Awake runs the base singleton setup and defers the state table until the mission text
        // group loads, so m_stateTableTask and m_rewardCellList stay unset until then. It also
        // subscribes a per-frame check that resets the scroll to the top while the window is
        // Opening.
        base.Awake();

        // マスターデータの取得補足
        var cmd = Main.CacheData.ObservableMasterData
            .LoadText(TEXT_GROUP_INDEX.MISSION);
        Observable.WhenAll(cmd)
            .Subscribe(_ => {
                _initializeMember();
            });

        // スクロール初期化
        this.UpdateAsObservable()
            .Where(_ => m_windowState == EWindowState.Opening)
            .Select(_ => m_tfContentsRoot.GetComponentInParent<ScrollRect>())
            .Where(scrollRect => scrollRect != null)
            .Subscribe(scrollRect => scrollRect.verticalNormalizedPosition = 1.0f)
            .AddTo(gameObject);
    }

    private void Start()
    {
        m_twTarget.Initialize(true);
        m_twGroupList.Initialize();

        // The scale is reset to one so the window does not appear at the prefab's scale.
        this.transform.localScale = Vector3.one;
    }

    private void Update()
    {
        // Escape is handled only while the window is Open and behaves like the home button.
        if (IsOpen() == false)
        {
            return;
        }

        // Escキーでも閉じる
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnButtonHome();
        }
    }

    private void _registTweenEndCallbackSceneEnd()
    {
    }

    /// <summary>
    /// ホーム画面へのボタン
    /// </summary>
    public void OnButtonHome()
    {
        // The rematch flag is written before EndMyTurn. The table accepts EndMyTurn only from
        // Running, so a press in any other state leads to Exception.
        AcGameStatus.Instance.SetIsRequestRematch(false);

        // 終了
        _registTweenEndCallbackSceneEnd();

        m_stateTableTask.TransitionState(EEvent.EndMyTurn);
    }   

    /// <summary>
    /// リマッチのやつ
    /// </summary>
    public void OnButtonRematch()
    {
        // This works like the home button but records a rematch request.
        AcGameStatus.Instance.SetIsRequestRematch(true);

        // 終了
        _registTweenEndCallbackSceneEnd();

        m_stateTableTask.TransitionState(EEvent.EndMyTurn);
    }

    /// <summary>
    /// すべてのゲージアニメーションが終わったかどうか
    /// </summary>
    private bool _isAllCellAnimationComplete()
    {


        // An empty list counts as complete.
        for (int i_index = 0; i_index < m_rewardCellList.Count; i_index++)
        {
            if (m_rewardCellList[i_index].IsComplete() == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// アニメーションスキップ
    /// </summary>
    private void _skip()
    {
        // Cells that have already finished ignore Skip; the rest break out of their animation and
        // jump to the final value.
        for (int i_index = 0; i_index < m_rewardCellList.Count; i_index++)
        {
            m_rewardCellList[i_index].Skip();
        }
    }

    /// <summary>
    /// 報酬
    /// </summary>
    private List<AcBattleGuiResultRewardDetail> _getRewardDetail()
    {
        List<structure.Mission> lstMission = null;

        // 前のシーンがない場合は、結果が存在しないので、デバッグデータを詰め込む
        if (!string.IsNullOrEmpty(Singleton<AcSceneManager>.Instance.GetPrevSceneName()))
        {
            // When a previous scene exists, rows come from the battle result. A null result gives
            // a null list, which shows the no-mission object.
            var response = AcBattleGuiController.GetBattleResult();
            if (response == null)
            {
                return null;
            }
            lstMission = response.missionResults;
        }
        else
        {
            // With no previous scene there is no result, so debug missions are built instead. Up
            // to 15 are made, using ids 990000 upward, and only those ids found in the mission
            // master are kept.
            lstMission = new List<structure.Mission>();

            const int DEBUG_MISSION_MAX = 15;

            for (int i_index = 0; i_index < DEBUG_MISSION_MAX; i_index++)
            {
                structure.Mission sMission = new structure.Mission();
                {
                    sMission.missionId = 990000 + i_index;

                    // デバッグデータを詰めていく
                    var md = Singleton<AcMasterDataMission>.Instance.GetRecordById(sMission.missionId);
                    if (md == null)
                    {
                        continue;
                    }

                    // The upper bound of the int Random.Range is exclusive, so total falls between
                    // 0 and param0 inclusive. Setting add equal to total makes the value before
                    // the battle 0, so each gauge animates from empty.
                    sMission.total = UnityEngine.Random.Range(0, md.param0 + 1);
                    sMission.add = sMission.total;
                }
                lstMission.Add(sMission);
            }
        }

        // ミッションが0じゃったら抜ける
        if (LcUtility.IsNullOrEmptyList(lstMission))
        {
            // An empty mission list yields null rather than an empty row list.
            return null;
        }

        // 結果を返すぜい
        var retDetailList = new List<AcBattleGuiResultRewardDetail>();

        for (int i_index = 0, i_indexMax = lstMission.Count; i_index < i_indexMax; i_index++)
        {
            // 注意が煩雑なので、if文で処理を分ける

            structure.Mission sMission = lstMission[i_index];

            // All three branches follow the same pattern against a different master table. A
            // mission is skipped when its record is missing, its reward id is 0, or its reward
            // record is missing.
            if(sMission.missionType == structure.Mission.Type.SERVER_RANDOM)
            {
                // 次期にミッションもここで処理
                var md = Singleton<AcMasterDataMissionForAll>.Instance.GetRecordById(sMission.missionId);

                if (md == null)
                {
                    continue;
                }

                var rewardId = md.GetRewardId();

                if (rewardId == 0)
                {
                    continue;
                }

                var rewardMaster = Singleton<AcMasterDataReward>.Instance.GetRecordById(rewardId);

                if (rewardMaster == null)
                {
                    continue;
                }

                // The current value is the total before this battle, and the gain is this battle's
                // addition. For example, total 7, add 3 and param0 5 give current 4, max 5 and
                // gain 3; the cell then clamps 4 plus 3 to 5 and plays the get tween.
                retDetailList.Add(
                    new AcBattleGuiResultRewardDetail(
                        md.mission_type,
                        md.GetInfoText(),
                        sMission.total - sMission.add,
                        md.param0,
                        sMission.add,
                        md,
                        rewardMaster,
                        sMission
                        )
                );
            }else if(sMission.missionType == structure.Mission.Type.BASE_DB)
            {
                // ベースDBのミッションはここで処理する
                var md = Singleton<AcMasterDataMission>.Instance.GetRecordById(sMission.missionId);

                if (md == null)
                {
                    continue;
                }

                var rewardId = md.GetRewardId();

                if (rewardId == 0)
                {
                    continue;
                }

                var rewardMaster = Singleton<AcMasterDataReward>.Instance.GetRecordById(rewardId);

                if (rewardMaster == null)
                {
                    continue;
                }

                retDetailList.Add(
                    new AcBattleGuiResultRewardDetail(
                        md.mission_type,
                        md.GetInfoText(),
                        sMission.total - sMission.add,
                        md.param0,
                        sMission.add,
                        md,
                        rewardMaster,
                        sMission
                        )
                );
            }else if(sMission.missionType == structure.Mission.Type.RANDOM)
            {
                // イベントミッションは、ミッションDB的なのに乗っからないので、ここで処理する
                var md = Singleton<AcMasterDataRandomMission>.Instance.GetRecordById(sMission.missionId);
                if (md == null)
                {
                    continue;
                }

                var rewardId = md.GetRewardId();

                if (rewardId == 0)
                {
                    continue;
                }

                var rewardMaster = Singleton<AcMasterDataReward>.Instance.GetRecordById(rewardId);

                if (rewardMaster == null)
                {
                    continue;
                }

                retDetailList.Add(
                    new AcBattleGuiResultRewardDetail(
                        md.mission_type,
                        md.GetInfoText(),
                        sMission.total - sMission.add,
                        md.param0,
                        sMission.add,
                        md,
                        rewardMaster,
                        sMission
                        )
                );
            }
        }


        // Rows are reordered by type, and the first row of each type is flagged as its group's
        // header.
        retDetailList = _sortRewardList(retDetailList);

        // ここで見せたいように整理

        return retDetailList;
    }

    /// <summary>
    /// 報酬の一覧表示の順番をどう表示したいかで並び替える
    /// </summary>
    private List<AcBattleGuiResultRewardDetail> _sortRewardList(List<AcBattleGuiResultRewardDetail> aList)
    {
        // Groups are emitted in the order 10, 20, 40, 30, 50. A row that matches none of these
        // types is left out of the result, and random missions join the 30 group.
        var retList = new List<AcBattleGuiResultRewardDetail>();

        // 見せたい順番の並び替え、ここの並びでソートしたい
        _sortRewardList(aList, 10, ref retList);
        _sortRewardList(aList, 20, ref retList);
        _sortRewardList(aList, 40, ref retList);
        _sortRewardList(aList, 30, ref retList);
        _sortRewardList(aList, 50, ref retList);

        return retList;
    }

    /// <summary>
    /// 報酬の表示順番を設定する
    /// </summary>
    private void _sortRewardList(List<AcBattleGuiResultRewardDetail> aList, int aType, ref List<AcBattleGuiResultRewardDetail> aRetList)
    {
        // Only the first matching row of each type gets IsTop. The flag is set on the input
        // objects themselves, and the returned list shares those objects.
        bool isSetTop = true;

        for (int i_index = 0; i_index < aList.Count; i_index++)
        {
            if (!aList[i_index].IsMissionType(aType))
            {
                continue;
            }

            if (isSetTop)
            {
                aList[i_index].IsTop = true;
                isSetTop = false;
            }

            aRetList.Add(aList[i_index]);
        }
    }
}
