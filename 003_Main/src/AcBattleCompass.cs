/*
 * Drives a battle HUD compass and minimap. It creates UI icons for stage lands, relay points and
 * heroes under one root, marks a selected target with a cursor icon, and lays the icons out each
 * frame: around a circular compass in Update while in Compass mode, or in an overhead view in
 * LateUpdate while in Overhead mode. SetupStageIcon must run before the removal and selection
 * methods, because it creates the cursor icon they touch. SetPivotTransform must also supply the
 * position and rotation pivots, since both layout paths are skipped while the position pivot is
 * null. Selection goes through OnClickIcon, which moves the cursor and hands the icon to the
 * registered callback. In compass mode, overlapping icons push each other apart through per-frame
 * offset forces, and those offsets then ease back to zero.
 */
using battle;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Passes itself to every land, relay and hero icon it creates, so the icons can report back
/// through the icon callback interface.
/// </summary>
public class AcBattleCompass : MonoBehaviour, IBattleCompassIconCallback
{
    [SerializeField]
    private GameObject m_prefabIconPlayer;
    [SerializeField]
    private GameObject m_prefabIconLand;
    [SerializeField]
    private GameObject m_prefabIconRelay;
    [SerializeField]
    private GameObject m_prefabIconCursor;
    [SerializeField]
    private RectTransform m_transIconRoot;
    [SerializeField]
    private Button m_buttonCancel;
    [SerializeField, Tooltip("表示・非表示を切り替えるライン")]
    private Image[] m_imageLines;
    [SerializeField]
    private uTools.uTweener[] m_hideLineTweeners;
    [SerializeField]
    private AcBattleCompassOperation m_operationWindow;
    [SerializeField]
    private Image m_imageStageMap;
    [SerializeField]
    private RectTransform m_transLinePivot;
    [SerializeField]
    private RectTransform m_transStageMap;
    [SerializeField]
    private RectTransform m_transParentLine;
    [SerializeField]
    private RectTransform m_transPivotIcon;
    [SerializeField]
    private Vector2 m_miniMapRate;
    [SerializeField, Tooltip("ミニマップの大きさを計算するための基準値")]
    private float m_minimapScaleInter = 3f;
    [SerializeField]
    private MinimapScaleInfo[] m_miniMapScaleList;
    [SerializeField]
    private float m_baseCircleRadius = 720f;
    [SerializeField, Tooltip("コンパスのアイコン間の最小間隔")]
    private float m_interCompassIcon = 8f;
    [SerializeField, Tooltip("超視点のアイコン間の最小間隔")]
    private float m_interOverheadIcon = 8f;

    /// <summary>
    /// Every land, relay and hero icon. The list is re-sorted by distance on each layout frame, so
    /// an icon's index is not stable from one frame to the next.
    /// </summary>
    private List<AcBattleCompassIcon> m_iconList = new List<AcBattleCompassIcon>();
    /// <summary>
    /// Kept outside m_iconList. Its parent can become a selected icon's transform, so every removal
    /// path moves it back under m_transIconRoot before destroying that icon.
    /// </summary>
    private AcBattleCompassIcon m_iconCursor;
    private AcBattleCompassIcon m_iconSelected;
    private Transform m_transRotationPivot;
    private Transform m_transPositionPivot;
    /// <summary>
    /// Used to spot friendly heroes, both when rejecting their selection and when hiding them on
    /// the compass.
    /// </summary>
    private int m_circleGroupId;
    private Action<AcBattleCompassIcon, bool> m_IconClickCallback;
    private int m_localPlayerGroupId;
    /// <summary>
    /// Sibling order and m_sortedList are rebuilt only when this counter is a multiple of 5. Mode
    /// changes reset it to 0 so the next layout frame rebuilds at once.
    /// </summary>
    private int m_iconSortFrameCounter;
    private float m_touchDownTimer;
    /// <summary>
    /// Accumulates while the pointer is held and is compared with m_dashInputTime in IsDashInput.
    /// Update zeroes it every frame in overhead mode.
    /// </summary>
    private float m_inputDashTimer;
    /// <summary>
    /// Default used until Start replaces it with the master data value.
    /// </summary>
    private float m_dashInputTime = 0.3f;
    private bool m_isPressed;
    private bool m_trgTap;  // ゲーム画面上でタップしたかどうか
    private bool m_trgSwipeDown;  // ゲーム画面上でスワイプしたかどうか
    private bool m_trgClickIcon;  // アイコンがタップされたかどうか
    private bool m_trgClickLeft;  // 左ボタンがタップされたかどうか
    private bool m_trgClickRight;  // 右ボタンがタップされたかどうか
    private bool m_trgClickBehind;  // 背面ボタンがタップされたかどうか
    /// <summary>
    /// Icons laid out in compass mode, in the order of the last rebuild, with hidden friendly
    /// heroes left out.
    /// </summary>
    private List<AcBattleCompassIcon> m_sortedList = new List<AcBattleCompassIcon>();
    /// <summary>
    /// Index into m_miniMapScaleList. It advances by one and wraps whenever m_trgClickZoom is set
    /// during a compass layout.
    /// </summary>
    private int m_selectedZoom;
    private bool m_trgClickZoom;
    private bool m_isShowFriend = true;
    /// <summary>
    /// Set by OnPressZoom and cleared by OnReleaseZoom. Update times the hold through
    /// m_pressZoomTimer to detect a long press.
    /// </summary>
    private bool m_isPressZoom;
    private float m_pressZoomTimer;
    private bool m_isLongPressZoom;

    /// <summary>短いタップとみなされる秒数</summary>
    private const float m_shortTapTime = 0.5f;
    /// <summary>短いスワイプとみなされる秒数</summary>
    private const float m_shortSwipeTime = 1.0f;
    /// <summary>ドラッグとみなされるサイズ</summary>
    private const float m_dragDetectSize = 5f;
    /// <summary>スワイプとみなされるサイズ</summary>
    private const float m_swipeDetectSize = 80f;
    /// <summary>円形ゲージ移動の限界値</summary>
    private const float m_circleLimit = 90f;

    private Mode m_mode;

    /// <summary>
    /// While false, Update returns right after the zoom handling, so selection upkeep, icon layout
    /// and pad rotation do not run.
    /// </summary>
    private bool m_isActiveTargetAI;

    /// <summary>
    /// With target AI active, the dash state comes from the player manager. Otherwise dash counts
    /// once the held time reaches m_dashInputTime, and the Epsilon tolerance lets an exactly equal
    /// time count as well.
    /// </summary>
    private bool IsDashInput()
    {
        if (m_isActiveTargetAI)
        {
            return AcBattlePlayerManager.IsBattlePlayerOwnerDash();
        }

        return m_inputDashTimer >= m_dashInputTime - Mathf.Epsilon;
    }

    // 初期化
    private void Awake()
    {
        // The cancel button stays disabled until SetupStageIcon has built the cursor and the icons
        // it would act on.
        m_buttonCancel.interactable = false;
    }

    // GameStart生成
    public void SetupStageIcon(AcStageManager aStageManager, int aGroupId)
    {
        m_buttonCancel.interactable = true;

        // 円グループIDを設定する
        m_circleGroupId = aGroupId;

        // Both group ids start equal. m_localPlayerGroupId is only read in Update's rule that
        // cancels a dead target.
        m_localPlayerGroupId = aGroupId;

        // 円カーソルアイコンを作る
        m_iconCursor = CreateIconCursor(m_transIconRoot);

        // 円カーソルアイコンの情報を設定
        m_iconCursor.SetInfoCursor(aGroupId);

        // 初期には非表示にする。対象が設定されたら表示する
        m_iconCursor.gameObject.SetActive(false);

        // ラインにチーム色を設定する
        int lineNum = m_imageLines.Length;

        // チーム色を取得する
        Color teamColor = AcBattleUtility.GetTeamColor(aGroupId);

        for (int i = 0; i < lineNum; i++)
        {
            // Only the hue comes from the team colour; each line keeps the alpha it already had.
            teamColor.a = m_imageLines[i].color.a;
            m_imageLines[i].color = teamColor;
        }

        // ランドアイコンを作成する
        {
            // One icon per land point and then one per relay point, all parented to the shared
            // icon root and appended to m_iconList.
            List<AcStageLand> landList = aStageManager.GetLandPointList();
            var landCount = landList.Count;
            for (int i = 0; i < landCount; i++)
            {
                var land = landList[i];
                AcBattleCompassIcon icon = this.CreateIconLand(m_transIconRoot);
                icon.SetInfoLand(land, this);
                m_iconList.Add(icon);
            }

            // 中継地点
            List<AcStageRelayPoint> relayPointList = aStageManager.GetRelayPointList();
            var relayPointCount = relayPointList.Count;
            for (int i = 0; i < relayPointCount; i++)
            {
                var relayPoint = relayPointList[i];
                AcBattleCompassIcon icon = this.CreateIconRelay(m_transIconRoot);
                icon.SetInfoRelay(relayPoint, this);
                m_iconList.Add(icon);
            }
        }

        return;
    }

    // HeroのGameStart生成
    public void AddHeroIcon(structure.Player aPlayer, AcBattleHeroControl aTarget)
    {
        Transform transRoot = m_transIconRoot;

        // 目標ヒーローアイコンを作る
        AcBattleCompassIcon icon = CreateIconPlayer(transRoot);

        // The hero icon is bound to the hero object, and that object is what SetTarget later
        // matches by reference.
        icon.SetInfoHero(aPlayer, aTarget.Hero, this);

        // The manually controlled hero's own icon is flagged hidden rather than skipped, so it
        // still joins sorting and layout.
        if (AcBattleController.IsManualPlayer(aTarget))
        {
            // 自チームのプレイヤーヒーローはアイコンを非表示にする
            icon.IsHideTarget = true;
        }

        // Heroes in the compass's own group cannot be touched. OnClickIcon also rejects them
        // unless target AI is active.
        if (aTarget.Hero.GroupId == m_circleGroupId)
        {
            icon.DisableTouch();
        }

        m_iconList.Add(icon);

        return;
    }

    // 中心となるTransformを設定する
    public void SetPivotTransform(Transform aPositionPivot, Transform aRotationPivot)
    {
        m_transPositionPivot = aPositionPivot;
        m_transRotationPivot = aRotationPivot;
    }

    // アイコンがタップされた時に呼ばれるコールバックを設定する
    public void SetIconClickCallback(Action<AcBattleCompassIcon, bool> aCallback)
    {
        m_IconClickCallback = aCallback;
    }

    // ラインを出す・消す
    public void ShowLine(bool aIsShow = true)
    {
        // The hide tweens play forward to hide the lines and in reverse to show them again. Null
        // entries in the array are skipped.
        uTools.PlayDirection direction = aIsShow ? uTools.PlayDirection.Reverse : uTools.PlayDirection.Forward;

        for (int i = 0, max = m_hideLineTweeners.Length; i < max; ++i)
        {
            if (m_hideLineTweeners[i] != null)
            {
                m_hideLineTweeners[i].Play(direction);
            }
        }
    }

    public void HideLine()
    {
        ShowLine(false);
    }

    public void SetCompassMode()
    {
        m_mode = Mode.Compass;
        // Setting the counter to 0 makes the next layout frame rebuild sibling order immediately,
        // because 0 % 5 == 0.
        m_iconSortFrameCounter = 0;
        ShowLine();
    }

    public void SetOverheadMode()
    {
        m_mode = Mode.Overhead;
        m_iconSortFrameCounter = 0;
        HideLine();
    }

    // HeroのGameEnd生成
    public void RemoveHeroIcon(int aUserId)
    {
        // Only the first icon matching the user id is removed. The loop breaks right after
        // RemoveAt, so the count captured before the loop is never used past the removal.
        int count = m_iconList.Count;

        for (int i = 0; i < count; i++)
        {
            AcBattleCompassIcon icon = m_iconList[i];

            if (icon.Type == TARGET_TYPE.PLAYER && icon.TargetId == aUserId)
            {
                // If the cursor currently hangs under this icon, it is first returned to the root
                // and hidden. Otherwise Destroy would take the cursor down with its parent.
                RectTransform iconCursorRect = m_iconCursor.rectTransform;
                if (icon.rectTransform == iconCursorRect.parent)
                {
                    iconCursorRect.SetParent(m_transIconRoot, false);
                    m_iconCursor.gameObject.SetActive(false);
                }

                UnityEngine.Object.Destroy(icon.gameObject);
                m_iconList.RemoveAt(i);
                break;
            }
        }

        return;
    }

    // HeroのGameEnd生成
    public void RemoveAllHeroIcon()
    {
        RectTransform iconCursorRect = m_iconCursor.rectTransform;
        int count = m_iconList.Count;

        // Walks backwards so that RemoveAt does not shift later icons into indices the loop has
        // already passed. Land and relay icons are kept.
        for (int i = count - 1; i >= 0; i--)
        {
            AcBattleCompassIcon icon = m_iconList[i];

            if (icon.Type != TARGET_TYPE.PLAYER)
                continue;

            if (icon.rectTransform == iconCursorRect.parent)
            {
                iconCursorRect.SetParent(m_transIconRoot, false);
                m_iconCursor.gameObject.SetActive(false);
            }

            UnityEngine.Object.Destroy(icon.gameObject);
            m_iconList.RemoveAt(i);
        }

        return;
    }

    // 指定条件のアイコン情報取得
    public AcBattleCompassIcon GetIcon(TARGET_TYPE aType, int aTargetId)
    {
        // Returns the first icon whose type and target id both match, or null when none does.
        var iconCount = m_iconList.Count;
        for (int i = 0; i < iconCount; i++)
        {
            var icon = m_iconList[i];
            if (icon.Type == aType && icon.TargetId == aTargetId)
            {
                return m_iconList[i];
            }
        }

        return null;
    }

    // 円コンパスのターゲットを設定する
    public void SetTarget(AcBattleObject aTarget)
    {
        // A null target behaves like pressing cancel.
        if (aTarget == null)
        {
            OnClickCancel();
        }
        else
        {
            int count = m_iconList.Count;

            for (int i = 0; i < count; i++)
            {
                AcBattleCompassIcon icon = m_iconList[i];

                // Matches on the icon's Target by reference and routes through OnClickIcon, so the
                // mode and friendly-hero checks still apply. If no icon matches, nothing changes.
                if (icon.Target == aTarget)
                {
                    OnClickIcon(m_iconList[i]);
                    break;
                }
            }
        } 
    }

    /// <summary>
    /// ターゲットAIをアクティブにするかどうか
    /// AIが選択したターゲットをコンパスに表示する用
    /// </summary>
    /// <param name="aIsActive"></param>
    public void SetIsActiveTargetAI(bool aIsActive)
    {
        m_isActiveTargetAI = aIsActive;
    }

    // 指を触れさせた
    public void OnPointerDown()
    {
        // ダメージ表示欄を非表示にする必要も無いので何もしない
    }

    // 指を離した
    public void OnPointerUp()
    {
        // ダメージ表示欄を非表示にするの必要も無いので何もしない
    }

    // ドラッグした
    public void OnDrag(BaseEventData aEvent)
    {
    }

    // アイコンに触れさせた
    public void OnTouchBeginIcon(AcBattleCompassIcon aIcon)
    {
        OnPointerDown();
    }

    // アイコンから指を離した
    public void OnTouchEndIcon(AcBattleCompassIcon aIcon)
    {
        OnPointerUp();
    }

    // 右ボタンをクリックした
    public void OnClickRight()
    {
    }

    // 左ボタンをクリックした
    public void OnClickLeft()
    {
    }

    // 背面ボタンをクリックした
    public void OnClickBehind()
    {
    }

    // 味方表示切替ボタンをクリックした
    public void OnClickFriendDisp()
    {
    }

    // 拡大縮小ボタンをクリックした
    public void OnClickZoom()
    {
    }

    // 拡大縮小ボタンを押している
    public void OnPressZoom()
    {
        m_isPressZoom = true;
    }

    // 拡大縮小ボタン押し込みを解除した
    public void OnReleaseZoom()
    {
        m_isPressZoom = false;
        m_pressZoomTimer = 0f;
    }

    // アイコンをクリックした
    public void OnClickIcon(AcBattleCompassIcon aIcon)
    {
        // Selection only works in compass mode. In overhead mode, clicks, SetTarget and even
        // cancel leave the current selection as it is.
        if (m_mode != Mode.Compass)
            return;

        // 自チームを除外する(AIの時は除外しない)
        if (aIcon != null && aIcon.Target != null
            && aIcon.Target.Type == TARGET_TYPE.PLAYER && aIcon.Target.GroupId == m_circleGroupId
            && !m_isActiveTargetAI)
        {
            return;
        }

        // 以前選択されていたアイコンを通常表示に戻す
        if (m_iconSelected != null)
        {
            m_iconSelected.SetNonSelected();
        }

        // 今回選択されたアイコンを選択中表示に変更する
        m_iconSelected = aIcon;

        if (m_iconSelected != null)
        {
            m_iconSelected.SetSelected();
            // The cursor is activated and handed the newly selected icon to follow.
            m_iconCursor.gameObject.SetActive(true);
            m_iconCursor.SetSelectedIcon(m_iconSelected);
        }
        else if (m_iconCursor != null)
        {
            // キャンセルの場合
            RectTransform iconCursorRect = m_iconCursor.rectTransform;
            // Cancelling moves the cursor back under the root and hides it, mirroring what the
            // removal methods do.
            iconCursorRect.SetParent(m_transIconRoot, false);
            m_iconCursor.gameObject.SetActive(false);
        }

        // ターゲット選択時のコールバック(アイコンクリック)
        if (m_IconClickCallback != null)
            m_IconClickCallback(aIcon, false);

        // Marks this frame as an icon click, so Update's tap and swipe branches do not cancel or
        // back-step over the new selection.
        m_trgClickIcon = true;

        return;
    }

    // キャンセルボタンをクリックした
    public void OnClickCancel()
    {
        OnClickIcon(null);
        // Clears the flag that OnClickIcon just set, so a cancel is not counted as an icon click.
        m_trgClickIcon = false;
    }

    // アイコン生成
    AcBattleCompassIcon CreateIcon(Transform aParent, GameObject aPrefab)
    {
        // Parents without keeping world position and resets the transform, so every icon starts at
        // the root's centre with unit scale. It then copies in the minimum icon spacings.
        GameObject obj = UnityEngine.GameObject.Instantiate(aPrefab);
        RectTransform t = obj.GetComponent<RectTransform>();
        t.SetParent(aParent, false);
        t.anchoredPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;

        AcBattleCompassIcon icon = obj.GetComponent<AcBattleCompassIcon>();
        icon.InterPosCompass = m_interCompassIcon;
        icon.InterPosOverhead = m_interOverheadIcon;

        return icon;
    }

    // プレイヤアイコンの生成
    AcBattleCompassIcon CreateIconPlayer(Transform aParent)
    {
        return this.CreateIcon(aParent, m_prefabIconPlayer);
    }

    // ランドアイコンの生成
    AcBattleCompassIcon CreateIconLand(Transform aParent)
    {
        return this.CreateIcon(aParent, m_prefabIconLand);
    }

    // 中継地点アイコンの生成
    AcBattleCompassIcon CreateIconRelay(Transform aParent)
    {
        return this.CreateIcon(aParent, m_prefabIconRelay);
    }

    // カーソルアイコンの生成
    AcBattleCompassIcon CreateIconCursor(Transform aParent)
    {
        return this.CreateIcon(aParent, m_prefabIconCursor);
    }

    /// <summary>
    /// Runs as a coroutine that waits frame by frame until master data is ready, and then reads the
    /// dash hold time. Until then the 0.3 s default applies.
    /// </summary>
    private IEnumerator Start()
    {
        while (false == Singleton<AcMasterDataAll>.Instance.IsReady())
        {
            yield return null;
        }
        this.m_dashInputTime = AcMasterDataAll.GetById("HR_INPUT_DASH").param1;
    }

    private void Update()
    {
        // Input timing uses the system timer here, while LateUpdate lays out the overhead view
        // with the game timer.
        float delta = AcGameTimer.System.deltaTime;
        if (m_isPressed)
        {
            m_touchDownTimer += delta;
            m_inputDashTimer += delta;
            // With no touch and the left mouse button not held, the press is treated as released.
            if (Input.touchCount <= 0 && !Input.GetMouseButton(0))
            {
                this.OnPointerUp();
            }
        }

        if (m_mode == Mode.Overhead)
        {
            m_inputDashTimer = 0;
        }

        // ダッシュ系操作操作説明表示
        if (this.IsDashInput() || m_iconSelected == null)
        {
            m_operationWindow.HideText();
        }
        else if (AcBattleController.IsReplayOrSpectate())
        {
            m_operationWindow.HideText();
        }
        else if (AcBattleController.IsManualPlayerCapturing())
        {
            m_operationWindow.ShowInputCaptureText();
        }
        else
        {
            m_operationWindow.ShowInputDashText();
        }

        if (m_isPressZoom)
        {
            m_pressZoomTimer += delta;
            // Example: holding past 0.5 s sends the overhead camera press exactly once, because
            // m_isLongPressZoom blocks repeats. The matching release is sent on the first frame
            // after letting go.
            if (m_pressZoomTimer > m_shortTapTime && !m_isLongPressZoom)
            {
                Singleton<AcBattleController>.Instance.OnPressOverheadCameraButton();
                m_isLongPressZoom = true;
            }
        }
        else
        {
            if (m_isLongPressZoom)
            {
                Singleton<AcBattleController>.Instance.OnReleaseOverheadCameraButton();
                m_isLongPressZoom = false;
            }
            else
            {
                m_pressZoomTimer = 0f;
            }
        }

        // ターゲットAIがアクティブでないときは、コンパスを操作不能にする
        if (!m_isActiveTargetAI)
        {
            // Returning here also skips clearing the trigger flags below, the compass layout and
            // UpdateSelect. Overhead layout in LateUpdate still runs.
            return;
        }

        // 円コンパス操作
        if (m_trgTap && !m_trgClickIcon)
        {
            OnClickCancel();
        } 
        else if (m_trgSwipeDown && !m_trgClickIcon)
        {
            Singleton<AcBattleController>.Instance.OnClickBackStepButton();
        }
        else if (m_IconClickCallback != null)
        {
            if (m_iconSelected != null)
            {
                // 終了扱いにもかかわらず選択状態になっていたら強制的に解除してしまう
                if (!AcBattleController.IsGameRunning)
                {
                    OnClickCancel();
                }
                else if (m_iconSelected.Target.Type == TARGET_TYPE.PLAYER && m_iconSelected.Target.Hp <= 0)
                {
                    OnClickCancel();
                }
                else if (m_iconSelected.Target.GroupId != m_localPlayerGroupId && m_iconSelected.Target.Hp <= 0 && m_iconSelected.PreHp != 0)
                {
                    OnClickCancel();
                }
                else
                {
                    m_IconClickCallback(m_iconSelected, IsDashInput());
                }
            }
            else
            {
                // With nothing selected, the callback still runs every frame with a null icon and
                // the dash state.
                m_IconClickCallback(m_iconSelected, IsDashInput());
            }
        }

        // These triggers last one frame: they are consumed above and cleared before the next
        // Update.
        m_trgTap = false;
        m_trgSwipeDown = false;
        m_trgClickIcon = false;

        // Compass layout runs here under the system delta. Overhead layout runs in LateUpdate.
        if (m_transPositionPivot != null)
        {
            switch (m_mode)
            {
                case Mode.Compass:
                    {
                        UpdateCompassIcon(delta);
                        break;
                    }
            }
        }

        UpdateSelect();
        m_trgClickZoom = false;
    }

    private void LateUpdate()
    {
        float delta = AcGameTimer.Game.deltaTime;

        if (m_transPositionPivot != null)
        {
            switch (m_mode)
            {
                case Mode.Overhead:
                    {
                        UpdateOverheadIcon(delta);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// One overlapping icon pair and the push computed for it. Recording the pairs lets the two
    /// follow-up passes revisit them.
    /// </summary>
    struct force_calc
    {
        public AcBattleCompassIcon icon1;
        public AcBattleCompassIcon icon2;
        public Vector2 move;
    }

    /// <summary>
    /// Snapshot of how world space maps onto the minimap this frame, passed by ref to each icon's
    /// position update.
    /// </summary>
    public struct pivot
    {
        public Vector2 pos;
        public Vector2 rate;
        public Vector2 parent_scale;
        public float rot;
    }
    /// <summary>
    /// Push speed at full overlap, scaled down linearly as overlap shrinks.
    /// </summary>
    public float lap_speed = 352.0f;
    /// <summary>
    /// Rate at which accumulated icon offsets ease back to zero in the return step.
    /// </summary>
    public float return_speed = 3.0f;
    /// <summary>
    /// Computes each target's position relative to the view, sorts the icons, periodically rebuilds
    /// draw order, updates map zoom and rotation, and places the icons. It then resolves overlaps
    /// in three passes and finally decays the offsets.
    /// </summary>
    void UpdateCompassIcon(float dt)
    {
        int iconCount = m_iconList.Count;
        AcBattleCompassIcon icon;
        for (int i = 0; i < iconCount; i++)
        {
             icon = m_iconList[i];
            // Rotating the pivot-relative offset by the negative yaw expresses it in the rotation
            // pivot's frame: +z lies ahead of it and +x to its right.
            var pos = icon.Target.trans.position - m_transPositionPivot.position;
            pos = Quaternion.Euler(0, -m_transRotationPivot.eulerAngles.y, 0) * pos;
            icon.PivotLocalTargetPos = pos;
            // Height is dropped only for the direction. PivotDistance below still uses full 3D
            // distance.
            pos.y = 0f;
            icon.PivotLocalTargetDir = pos.normalized;
            icon.PivotDistance = Vector3.Distance(m_transPositionPivot.position, icon.Target.trans.position);
            
            if (!m_isShowFriend && icon.Target.Type == TARGET_TYPE.PLAYER && icon.Target.GroupId == m_circleGroupId)
            {
                float alpha = icon.GetAlpha();
                // Friendly heroes fade toward alpha 0 at interpolation rate 8 (1 << 3) while
                // friends are hidden.
                alpha = AcGameUtility.CalcInterpolation(alpha, 0.0f, 1 << 3, dt);
                icon.SetAlpha(alpha);
            }
        }

        // 中心からの遠い順にソート
        m_iconList.Sort((AcBattleCompassIcon x, AcBattleCompassIcon y) =>
        {
            // When both z values share a sign, a zero included, the farther icon sorts first.
            // Otherwise the larger z sorts first. Example: z = 5 and z = -3 give a product of -15,
            // so the icon ahead of the view comes before the one behind.
            if (y.PivotLocalTargetPos.z * x.PivotLocalTargetPos.z >= -Mathf.Epsilon)
            {
                return y.PivotDistance.CompareTo(x.PivotDistance);
            }
            else
            {
                return y.PivotLocalTargetPos.z.CompareTo(x.PivotLocalTargetPos.z);
            }
        }
        );
        // After a rebuild the counter is 1, then counts 2, 3, 4, 5, so a rebuild happens every
        // fifth frame. Sibling order follows sort order, so later icons, the nearer ones, draw on
        // top.
        if (m_iconSortFrameCounter % 5 == 0)
        {
            m_sortedList.Clear();
            int iconSibIndex = 0;
            for (int i = 0; i < iconCount; i++)
            {
                icon = m_iconList[i];
                // Icons still interpolating keep their slot even when they are friendly heroes
                // that would otherwise be hidden.
                if (icon.IsInterpolation)
                {
                    m_sortedList.Add(icon);
                    icon.rectTransform.SetSiblingIndex(iconSibIndex++);
                }
                else if (!m_isShowFriend && icon.Target.Type == TARGET_TYPE.PLAYER && icon.Target.GroupId == m_circleGroupId)
                {
                    // 味方非表示
                    icon.gameObject.SetActive(false);
                }
                else
                {
                    m_sortedList.Add(icon);
                    icon.rectTransform.SetSiblingIndex(iconSibIndex++);
                }
            }
            m_iconSortFrameCounter = 1;
        }
        else
        {
            m_iconSortFrameCounter++;
        }

        // ミニマップ
        if (m_trgClickZoom)
        {
            // 拡大縮小
            m_selectedZoom = (m_selectedZoom + 1) % m_miniMapScaleList.Length;
        }
        MinimapScaleInfo minimapScaleInfo = m_miniMapScaleList[m_selectedZoom];

        // マップ更新
        {
            // ライン回転
            Vector3 lineAngle = m_transLinePivot.localEulerAngles;
            Vector3 rotAngle = m_transRotationPivot.eulerAngles;
            // The compass lines turn with the rotation pivot's yaw.
            lineAngle.z = rotAngle.y;
            m_transLinePivot.localEulerAngles = lineAngle;

            // 縮尺
            float target_scale = minimapScaleInfo.map_scale;
            float next_scale;
            // The next scale is eased from the map's current x scale and then applied uniformly on
            // all three axes.
            next_scale = AcGameUtility.CalcInterpolation(m_transStageMap.localScale.x, target_scale, m_minimapScaleInter, dt);
            m_transStageMap.localScale = new Vector3(next_scale, next_scale, next_scale);

            Vector3 posPos = m_transPositionPivot.position;
            Vector2 rate = Vector2.zero;
            // Example: a rate of 0.01, width 1000 and scale 2 give 0.01 × 1000 × 2 × 0.5 = 10
            // units per world unit. A pivot at x = 3 puts the map at -30, sliding the map against
            // the player's movement.
            rate.x = m_miniMapRate.x * m_transStageMap.sizeDelta.x * m_transStageMap.localScale.x * 0.5f;
            rate.y = m_miniMapRate.y * m_transStageMap.sizeDelta.y * m_transStageMap.localScale.y * 0.5f;
            Vector2 pos = Vector2.zero;
            pos.x = -posPos.x * rate.x;
            pos.y = -posPos.z * rate.y;

            m_transStageMap.anchoredPosition = pos;
        }

        // アイコン回転
        {
            // アイコンのラインに対する回転値
            Vector3 iconAngle = m_transPivotIcon.localEulerAngles;
            Vector3 rotAngle = m_transRotationPivot.eulerAngles;
            Vector3 posAngle = m_transPositionPivot.eulerAngles;
            // Icons turn by the difference between the rotation pivot's yaw and the position
            // pivot's yaw.
            iconAngle.z = rotAngle.y - posAngle.y;
            m_transPivotIcon.localEulerAngles = iconAngle;
        }

        pivot pivot;
        // Taken after the map update, so icon placement uses this frame's map position and scale.
        GetMiniMapRate(out pivot);
        var sortedCount = m_sortedList.Count;
        for (int i = sortedCount - 1; i >= 0; i--)
        {
            // アイコンを汎用的な位置に移動させる
            icon = m_sortedList[i];
            icon.BaseScale = AcGameUtility.CalcInterpolation(icon.BaseScale, minimapScaleInfo.icon_scale, m_minimapScaleInter, dt);
            icon.UpdateCompassPosition(m_baseCircleRadius, ref pivot, dt, false);
        }

        // Sized n(n-1), twice the number of unordered pairs. The buffer is allocated anew each
        // frame and is empty when fewer than two icons are listed.
        force_calc[] calc_list = new force_calc[sortedCount * (sortedCount - 1)];
        int cal_num = 0;
        for (int i = 0; i < sortedCount - 1; i++)
        {
            icon = m_sortedList[i];
            Vector2 pos1 = icon.rectTransform.anchoredPosition;
            Vector2 siz1 = icon.rectTransform.sizeDelta;
            siz1.x = siz1.x * icon.rectTransform.localScale.x;
            siz1.y = siz1.y * icon.rectTransform.localScale.y;
            Vector2 offset1 = icon.OffsetForce;
            // Lands and relay points are never pushed, and pairs of two such icons are skipped
            // entirely.
            bool is_land1 = (icon.Type == TARGET_TYPE.LAND || icon.Type == TARGET_TYPE.RELAYPOINT);

            for (int j = i + 1; j < sortedCount; j++)
            {
                AcBattleCompassIcon icon2 = m_sortedList[j];
                bool is_land2 = (icon2.Type == TARGET_TYPE.LAND || icon2.Type == TARGET_TYPE.RELAYPOINT);
                if (is_land1 && is_land2)
                {
                    continue;
                }
                Vector2 pos2 = icon2.rectTransform.anchoredPosition;
                Vector2 siz2 = icon2.rectTransform.sizeDelta;
                siz2.x = siz2.x * icon2.rectTransform.localScale.x;
                siz2.y = siz2.y * icon2.rectTransform.localScale.y;
                Vector2 offset2 = icon2.OffsetForce;
                // 二点間が互いのサイズの1/2の距離よりも近かったら当たり判定を行う
                Vector2 pos_delta = pos2 - pos1;
                // The overlap test uses only the two scaled widths. Example: widths 40 and 60 give
                // 50. Centres 30 apart give 900 < 2500, so the pair overlaps with a strength of 1
                // − 900/2500 = 0.64.
                float siz_len = (siz1.x + siz2.x) * 0.5f;

                float now_len = pos_delta.sqrMagnitude;
                if (now_len < siz_len * siz_len)
                {
                    float pow_val = 1.0f - now_len / (siz_len * siz_len);
                    Vector2 move_dir = pos_delta.normalized;
                    // The push direction's y is forced to be non-positive, so icon2 moves down and
                    // icon1 up. Its x is flipped if needed so the icon whose target lies further
                    // right is pushed right.
                    if (move_dir.y > 0)
                    {
                        move_dir.y = move_dir.y * -1;
                    }
                    if (icon.PivotLocalTargetPos.x < icon2.PivotLocalTargetPos.x && move_dir.x < 0 || icon.PivotLocalTargetPos.x > icon2.PivotLocalTargetPos.x && move_dir.x > 0)
                    {
                        move_dir.x = move_dir.x * -1;
                    }

                    // Example: 352 × 0.64 × (1/60 s) ≈ 3.75 units of push this frame.
                    Vector2 move = move_dir * lap_speed * pow_val * dt;

                    if (!is_land1)
                    {
                        offset1 = offset1 - move;
                    }
                    if (!is_land2)
                    {
                        offset2 = offset2 + move;
                    }
                    calc_list[cal_num].icon1 = icon;
                    calc_list[cal_num].icon2 = icon2;
                    calc_list[cal_num].move = move;
                    cal_num++;
                }

                // Written back on every inner step, overlapping or not, so pushes that icon2
                // gathered from earlier rows carry forward.
                icon2.OffsetForce = offset2;
            }
            icon.OffsetForce = offset1;
        }

        // Second pass, over pairs with exactly one land or relay icon. The movable icon's offset
        // components that point toward the static icon, or fall short of the push, are replaced by
        // the full push.
        for (int i = 0; i < cal_num; i++)
        {
            AcBattleCompassIcon move_icon = calc_list[i].icon1;
            AcBattleCompassIcon use_icon = calc_list[i].icon2;
            Vector2 offset1 = move_icon.OffsetForce;
            Vector2 offset2 = use_icon.OffsetForce;
            Vector2 move = calc_list[i].move;
            Vector2 dir = new Vector2(1, -1);
            bool is_land1 = (move_icon.Type == TARGET_TYPE.LAND || move_icon.Type == TARGET_TYPE.RELAYPOINT);
            bool is_land2 = (use_icon.Type == TARGET_TYPE.LAND || use_icon.Type == TARGET_TYPE.RELAYPOINT);

            // Pairs of two movable icons are left to the third pass, and land-only pairs never
            // reach this list.
            if (is_land1 == is_land2)
            {
                // 両方とも陸地座標の場合は計算しない
                continue;
            }

            if (move_icon.PivotLocalTargetPos.x > use_icon.PivotLocalTargetPos.x)
            {
                dir.x = -1;
            }

            if (!is_land1)
            {
                //1枚目は戻す力を消してから押し出す
                if (offset1.x * -dir.x < 0)
                {
                    offset1.x = -move.x;
                }
                else if (Mathf.Abs(offset1.x) < Mathf.Abs(move.x))
                {
                    offset1.x = -move.x;
                }
                if (offset1.y * -dir.y < 0)
                {
                    offset1.y = -move.y;
                }
                else if (Mathf.Abs(offset1.y) < Mathf.Abs(move.y))
                {
                    offset1.y = -move.y;
                }
            }

            if (!is_land2)
            {
                //2枚目は既に押されていた場合は足すように
                if (offset2.x * dir.x < 0)
                {
                    offset2.x = move.x;
                }
                else if (Mathf.Abs(offset1.x) < Mathf.Abs(move.x))
                {
                    offset2.x = move.x;
                }
                if (offset2.y * dir.y < 0)
                {
                    offset2.y = move.y;
                }
                else if (Mathf.Abs(offset1.y) < Mathf.Abs(move.y))
                {
                    offset2.y = move.y;
                }
            }


            move_icon.OffsetForce = offset1;
            use_icon.OffsetForce = offset2;
        }

        //お互いが押していた場合の計算
        for (int i = 0; i < cal_num; i++)
        {
            AcBattleCompassIcon move_icon = calc_list[i].icon1;
            AcBattleCompassIcon use_icon = calc_list[i].icon2;
            Vector2 offset1 = move_icon.OffsetForce;
            Vector2 offset2 = use_icon.OffsetForce;
            Vector2 move = calc_list[i].move;
            Vector2 dir = new Vector2(1, -1);
            bool is_land1 = (move_icon.Type == TARGET_TYPE.LAND || move_icon.Type == TARGET_TYPE.RELAYPOINT);
            bool is_land2 = (use_icon.Type == TARGET_TYPE.LAND || use_icon.Type == TARGET_TYPE.RELAYPOINT);

            if (is_land1 != is_land2)
            {
                // どちらかが陸地座標の場合は計算しない
                continue;
            }

            if (move_icon.PivotLocalTargetPos.x > use_icon.PivotLocalTargetPos.x)
            {
                dir.x = -1;
            }

            // The pair's push is added back to icon1's offset, so only force from other pairs
            // decides whether icon1 is moving toward icon2.
            Vector2 loff1 = move_icon.OffsetForce + move;
            //移動側の戻す力を戻って来る分は足しての計算
            if (loff1.x * -dir.x < 0)
            {
                offset2.x = offset2.x + loff1.x * 0.5f;
            }
            if (loff1.y * -dir.y < 0)
            {
                offset2.y = offset2.y + loff1.y * 0.5f;
            }
            //受け側の戻す力を戻って来る分(トレード)は足さない計算
            Vector2 loff2 = use_icon.OffsetForce - move;
            if (loff2.x * dir.x < 0)
            {
                offset1.x = offset1.x + loff2.x * 0.5f;
            }
            if (loff2.y * dir.y < 0)
            {
                offset1.y = offset1.y + loff2.y * 0.5f;
            }

            move_icon.OffsetForce = offset1;
            use_icon.OffsetForce = offset2;
        }
        ///戻り処理
        for (int i = 0; i < sortedCount; i++)
        {
            AcBattleCompassIcon check_icon = m_sortedList[i];
            Vector3 pos = check_icon.OffsetPos;
            Vector2 offset = check_icon.OffsetForce;
            pos = pos + new Vector3(offset.x, offset.y, 0);
            check_icon.OffsetForce = Vector2.zero;
            pos = AcGameUtility.CalcInterpolation(pos, Vector3.zero, return_speed, dt,0);
            check_icon.OffsetPos = pos;
        }
        UpdateAutoTarget();
    }

    /// <summary>
    /// Builds the minimap mapping with the same rate formula as the map update, plus the line
    /// parent's scale, so icons line up with the map.
    /// </summary>
    void GetMiniMapRate(out pivot pivot)
    {
        pivot = new pivot();
        pivot.pos = m_transStageMap.anchoredPosition;
        pivot.rot = m_transRotationPivot.eulerAngles.y;
        Vector2 rate = Vector2.zero;
        rate.x = m_miniMapRate.x * m_transStageMap.sizeDelta.x * m_transStageMap.localScale.x * 0.5f;
        rate.y = m_miniMapRate.y * m_transStageMap.sizeDelta.y * m_transStageMap.localScale.y * 0.5f;
        pivot.rate = rate;
        pivot.parent_scale = new Vector2(m_transParentLine.localScale.x, m_transParentLine.localScale.y);
    }

    /// <summary>
    /// Overhead layout. Every icon's distance is refreshed, but only inactive icons also get a
    /// compass-position update, with their alpha then forced to 0.
    /// </summary>
    void UpdateOverheadIcon(float dt)
    {
        pivot pivot;
        GetMiniMapRate(out pivot);

        int iconCount = m_iconList.Count;
        AcBattleCompassIcon icon;
        for (int i = 0; i < iconCount; i++)
        {
            icon = m_iconList[i];
            icon.PivotDistance = Vector3.Distance(m_transPositionPivot.position, icon.Target.trans.position);
            
            if (!icon.gameObject.activeSelf)
            {
                Vector3 pos = icon.Target.trans.position - m_transPositionPivot.position;
                pos = Quaternion.Euler(0, -m_transRotationPivot.eulerAngles.y, 0) * pos;
                icon.PivotLocalTargetPos = pos;
                pos.y = 0f;
                icon.PivotLocalTargetDir = pos.normalized;
                icon.UpdateCompassPosition(m_baseCircleRadius, ref pivot, dt, true);
                icon.SetAlpha(0.0f);
            }
        }

        // 中心からの遠い順にソート
        m_iconList.Sort((AcBattleCompassIcon x, AcBattleCompassIcon y) =>
        {
            return y.PivotDistance.CompareTo(x.PivotDistance);
        }
        );
        if (m_iconSortFrameCounter % 5 == 0)
        {
            m_sortedList.Clear();
            for (int i = 0; i < iconCount; i++)
            {
                icon = m_iconList[i];
                // Every fifth frame the draw order is set straight from the distance sort, so
                // farther icons draw first and nearer ones on top.
                icon.rectTransform.SetSiblingIndex(i);
            }
            m_iconSortFrameCounter = 1;
        }
        else
        {
            m_iconSortFrameCounter++;
        }

        // 回転
        Vector3 angle = m_transLinePivot.localEulerAngles;
        angle.z = m_transRotationPivot.eulerAngles.y;
        m_transLinePivot.localEulerAngles = angle;

        for (int i = 0; i < iconCount; i++)
        {
            // アイコンを汎用的な位置に移動させる
            icon = m_iconList[i];
            // Icons ease back to scale 1 in this view, whatever zoom preset is chosen.
            icon.BaseScale = AcGameUtility.CalcInterpolation(icon.BaseScale, 1.0f, m_minimapScaleInter, dt);
            icon.UpdateOverheadPosition(dt);
        }
    }

    // パッド用入力の更新
    private void UpdateSelect()
    {
        // どれか1つだけかどうか
        if ((m_trgClickLeft ^ m_trgClickRight ^ m_trgClickBehind) == false)
        {
            m_trgClickLeft = false;
            m_trgClickRight = false;
            m_trgClickBehind = false;
            return;
        }

        float add = Singleton<AcBattleParam>.Instance.COMPASS_BUTTON_ROTATE;
        if (m_trgClickRight)
        {
            // Right turns the player camera by the negative configured step, left by the positive
            // step, and behind by a half turn.
            AcBattleController.RotatePlayerCamera(-add);
        }
        else if (m_trgClickLeft)
        {
            AcBattleController.RotatePlayerCamera(add);
        }
        else if (m_trgClickBehind )
        {
            AcBattleController.RotatePlayerCamera(180);
        }

        // フレームに1回処理する
        m_trgClickLeft = false;
        m_trgClickRight = false;
        m_trgClickBehind = false;
    }

    // 対象の自動更新
    private void UpdateAutoTarget()
    {

        return;
    }

    /// <summary>
    /// Compass is laid out in Update with the system delta, Overhead in LateUpdate with the game
    /// delta.
    /// </summary>
    private enum Mode
    {
        Compass,
        Overhead,
    }
}
