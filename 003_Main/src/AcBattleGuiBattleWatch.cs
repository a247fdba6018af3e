/*
 * Runs the replay and spectate viewing screen. The screen has a UI button that cycles which UI
 * groups are shown, three camera toggles, team hero lists where one hero is selected, and a
 * per-team detail panel. Static methods act on the singleton instance. The UI state lives in
 * m_uiState, the camera mode is read straight from whichever toggle is on, and the selection is
 * the selected flag on the hero info entries. _initialize in Start restores the UI state and
 * camera mode from AcSave and subscribes the toggles. SaveBattleWatchSetting writes the UI state,
 * camera mode and selected group back to AcSave. Most paths do nothing outside replay or spectate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// バトルの視聴用の画面です
/// </summary>
public class AcBattleGuiBattleWatch : Singleton<AcBattleGuiBattleWatch>
{
  // ---------------------------------------------
  // serialize members
  [SerializeField]
  private Text m_txtUIButton = null;
  
  [SerializeField]
  private GameObject[] m_goUpperUI = null;

  [SerializeField]
  private GameObject[] m_goLowerUI = null;

  [SerializeField]
  private GameObject[] m_goOtherUI = null;

  [SerializeField]
  private Toggle m_toggleLiveCamera = null;

  [SerializeField]
  private Toggle m_toggleHeroCamera = null;

  // Overheadカメラトグル
  [SerializeField]
  private Toggle m_toggleOverheadCamera = null;

  [SerializeField]
  private AcBattleGuiBattleWatchHeroInfo[] m_blueTeamInfoList = null;

  [SerializeField]
  private AcBattleGuiBattleWatchHeroInfo[] m_redTeamInfoList = null;
  // 詳細(青)
  [SerializeField]
  private AcBattleGuiReplayPlayerInfo m_heroDetailBlue = null;

  // 詳細(赤)
  [SerializeField]
  private AcBattleGuiReplayPlayerInfo m_heroDetailRed = null;
  // ---------------------------------------------
  // private members

  /// <summary>
  /// バトル視聴画面の見え方状態 
  /// </summary>
  private EBattleWatchUIState m_uiState;

  /// <summary>
  /// SetUI indexes this array by the UI state's numeric value, so its four entries line up with
  /// states 0 to 3.
  /// </summary>
  private string[] m_strUIButton = { "全非表示", "上非表示", "下非表示", "全表示"};

  public AcBattleGuiBattleWatchHeroInfo[] BlueTeamInfoList
  {
    get { return m_blueTeamInfoList; }
  }

  public AcBattleGuiBattleWatchHeroInfo[] RedTeamInfoList
  {
    get { return m_redTeamInfoList; }
  }

  // ---------------------------------------------

  #region EventHandler

  /// <summary>
  /// バトル視聴画面のUI表示を変更します
  /// </summary>
  public void ToggleUI()
  {
    _toggleUI();
  }
  #endregion


  // ---------------------------------------------
  // インターフェイス

  /// <summary>
  /// バトル視聴表示関係を見せる/消す
  /// </summary>
  /// <param name="aIsShow">This value determines whether the GameObject is displayed or hidden</param>
  public static void Show(bool aIsShow = true)
  {
    // The object is activated or deactivated before the UI groups are updated; SetUI and HideUI
    // still return early outside replay and spectate.
    Singleton<AcBattleGuiBattleWatch>.Instance.gameObject.SetActive(aIsShow);
    
    if (aIsShow)
    {
      Singleton<AcBattleGuiBattleWatch>.Instance.SetUI();
    }
    else
    {
      Singleton<AcBattleGuiBattleWatch>.Instance.HideUI();
    }
  }

  /// <summary>
  /// Hide the battle view guide
  /// </summary>
  public static void Hide()
  {
    Show(false);
  }
  
  /// <summary>
  /// ガイドが表示状態か返す
  /// </summary>
  /// <returns>ガイドが表示状態ならtrue</returns>
  public static bool IsShow()
  {
    return Singleton<AcBattleGuiBattleWatch>.Instance.gameObject.activeSelf;
  }

  /// <summary>
  /// カメラのモードをセットする
  /// </summary>
  /// <param name="aIsReset">Is reset.</param>
  public static void SetCurrentCameraMode(bool aIsReset = false)
  {
    // With no selected hero, no camera is changed and the minimap is not updated.
    var hero = Singleton<AcBattleGuiBattleWatch>.Instance._getSelectedHero();
    if (hero == null) {
      return;
    }

    switch (Singleton<AcBattleGuiBattleWatch>.Instance._getSelectedCameraMode())
    {
      // Player mode stops the live camera coroutine first. When resetting, the player camera is
      // set through the team camera variant.
      case EBattleWatchCameraMode.Player:
        AcBattleController.StopLiveCameraCoroutine();
        if (aIsReset) {
          AcBattleController.SetPlayerCameraFromTeamCamera(hero);
        } else {
          AcBattleController.SetPlayerCamera(hero);
        }
        break;

      case EBattleWatchCameraMode.Live:
        AcBattleController.SetLiveCamera(hero);
        break;

      case EBattleWatchCameraMode.Overhead:
        AcBattleController.SetOverheadCamera(hero);
        break;
    }

    // Runs after every camera switch because the minimap is hidden in Overhead mode.
    Singleton<AcBattleGuiBattleWatch>.Instance._updateMinimapVisible();
  }

  /// <summary>
  /// 設定をセーブする. 
  /// </summary>
  public static void SaveBattleWatchSetting()
  {
    // Nothing is saved unless a player is selected.
    var player = Singleton<AcBattleGuiBattleWatch>.Instance._getSelectedPlayer();
    if (player == null) {
      return;
    }

    // ui state
    AcSave.SaveBattleWatchUiState((int)Singleton<AcBattleGuiBattleWatch>.Instance.m_uiState);

    // view mode
    AcSave.SaveBattleWatchCameraMode((int)Singleton<AcBattleGuiBattleWatch>.Instance._getSelectedCameraMode());
            
    // group
    AcSave.SaveBattleWatchGroupId(player.GroupId);
  }

  /// <summary>
  /// インジケータで選択中の情報を取得
  /// </summary>
  public static AcBattlePlayer GetSelectedInfo()
  {
    return Singleton<AcBattleGuiBattleWatch>.Instance._getSelectedPlayer();
  }

  /// <summary>
  /// 初期のプレイヤーを選択する.
  /// </summary>
  /// <param name="aGroupId">Grobup identifier.（0の場合テスト用）</param>
  public static void SelectInitialPlayer(int aGroupId)
  {
    // Group 0 becomes group 1, or the saved group when spectating; any other value is used as
    // given.
    if (aGroupId == 0) {
      aGroupId = 1;
      if (AcBattleController.IsSpectate()) {
        aGroupId = AcSave.LoadBattleWatchGroupId();
      }
    }

    // Always selects group index 1 within the chosen group.
    Singleton<AcBattleGuiBattleWatch>.Instance._selectPlayer(aGroupId, 1); // 1P
  }

  /// <summary>
  /// 選択中のプレイヤーをセットする.
  /// </summary>
  /// <param name="aGroupId">Grobup identifier.</param>
  /// <param name="aGroupIndex">Grobup index.</param>
  public static void SetSelectedPlayer(int aGroupId, int aGroupIndex)
  {
    Singleton<AcBattleGuiBattleWatch>.Instance._selectPlayer(aGroupId, aGroupIndex);
  }

  /// <summary>
  /// 選択中のプレイヤー操作モード.
  /// </summary>
  /// <returns>The selected control mode.</returns>
  public static EBattleCameraMode GetSelectedCameraMode()
  {
    // Maps the screen's camera modes onto the battle's; Unknown, when no toggle is on, becomes
    // None.
    switch (Singleton<AcBattleGuiBattleWatch>.Instance._getSelectedCameraMode())
    {
      case EBattleWatchCameraMode.Live:
        return EBattleCameraMode.Live;

      case EBattleWatchCameraMode.Player:
        return EBattleCameraMode.Player;

      case EBattleWatchCameraMode.Overhead:
        return EBattleCameraMode.Overhead;

      default:
        return EBattleCameraMode.None;
    }
  }

  /// <summary>
  /// 選択中のプレイヤーグループID.
  /// </summary>
  /// <returns>The selected grobup identifier.</returns>
  public static int GetSelectedGroupId()
  {
    return Singleton<AcBattleGuiBattleWatch>.Instance._getSelectedGroupId();
  }

  /// <summary>
  /// プレイヤーが選択された事を通知する.
  /// </summary>
  /// <param name="aPlayer">A player.</param>
  public static void NotifySelected(AcBattlePlayer aPlayer)
  {
    // A null player leaves both detail panels unchanged and skips the camera update.
    if(aPlayer == null)
    {
      return;
    }

    // Any group other than 1 is shown in the red panel.
    if (aPlayer.GroupId == 1)
    {
      Singleton<AcBattleGuiBattleWatch>.Instance.m_heroDetailBlue.SetPlayer(aPlayer);
      // The chosen team's panel shows only while lower UI is enabled, and the other team's panel
      // is always hidden.
      Singleton<AcBattleGuiBattleWatch>.Instance.m_heroDetailBlue.gameObject.SetActive(Singleton<AcBattleGuiBattleWatch>.Instance._isShowLowerUI());
      Singleton<AcBattleGuiBattleWatch>.Instance.m_heroDetailRed.gameObject.SetActive(false);
    }
    else
    {
      Singleton<AcBattleGuiBattleWatch>.Instance.m_heroDetailRed.SetPlayer(aPlayer);
      Singleton<AcBattleGuiBattleWatch>.Instance.m_heroDetailRed.gameObject.SetActive(Singleton<AcBattleGuiBattleWatch>.Instance._isShowLowerUI());
      Singleton<AcBattleGuiBattleWatch>.Instance.m_heroDetailBlue.gameObject.SetActive(false);
    }

    SetCurrentCameraMode();
  }
  // ---------------------------------------------
  
  /// <summary>
  /// 上UIを表示すべきか.
  /// </summary>
  /// <returns>true 表示</returns>
  private bool _isShowUpperUI()
  {
    // Bit test on the state. EnableUpper (2) and EnableAll (3) have bit 2 set; EnableLower (1) & 2
    // is 0, so the upper groups hide.
    return (m_uiState & EBattleWatchUIState.EnableUpper) != EBattleWatchUIState.DisableAll;
  }

  /// <summary>
  /// 下UIを表示すべきか.
  /// </summary>
  /// <returns>true 表示</returns>
  private bool _isShowLowerUI()
  {
    return (m_uiState & EBattleWatchUIState.EnableLower) != EBattleWatchUIState.DisableAll;
  }

  /// <summary>
  /// バトル視聴画面のUIの状態をセットします
  /// </summary>
  private void SetUI()
  {
    //リプレイ、観戦以外なら処理しない
    if (!AcBattleController.IsReplayOrSpectate()) {
      return;
    }

    // _initialize and _toggleUI keep m_uiState between 0 and 3, which this index relies on.
    m_txtUIButton.text = m_strUIButton[(uint)m_uiState];
    
    // show
    _showUI(m_goUpperUI, _isShowUpperUI());
    _showUI(m_goLowerUI, _isShowLowerUI());
    // The other groups show in every state except DisableAll.
    _showUI(m_goOtherUI, m_uiState != EBattleWatchUIState.DisableAll);
    _updateMinimapVisible();

    // Re-applies the detail panel so it follows the new lower UI visibility.
    NotifySelected(_getSelectedPlayer());    
  }

  /// <summary>
  /// バトル視聴画面の見えなくします
  /// </summary>
  private void HideUI()
  {
    //リプレイ、観戦以外なら処理しない
    if (!AcBattleController.IsReplayOrSpectate()) {
      return;
    }

    _showUI(m_goUpperUI, false);
    _showUI(m_goLowerUI, false);
    _showUI(m_goOtherUI, false);
    // The minimap is hidden directly here, without _updateMinimapVisible's checks.
    AcBattleController.SetMiniMapVisible(false);
  }

  /// <summary>
  /// ミニマップ表示を更新する.
  /// </summary>
  private void _updateMinimapVisible()
  {
    // 非常時のみ表示されるので考慮しない.
    var isVisibleMiniMap = _isShowUpperUI() && (_getSelectedCameraMode() != EBattleWatchCameraMode.Overhead);
    // The wanted value is compared with the current one before the game-started check, so an
    // unchanged minimap is never touched.
    if (AcBattleController.IsVisibleMiniMap() == isVisibleMiniMap)
    {// 同じなら何もしない.
      return;
    }

    // 開始していない場合はミニマップを写さない.
    if(!AcBattleController.IsGameStarted)
    {
      // Before the game starts the minimap is forced off even when upper UI and camera mode would
      // show it.
      isVisibleMiniMap = false;
    }

    AcBattleController.SetMiniMapVisible(isVisibleMiniMap);
  }
  // ---------------------------------------------
  #region Unity呼び出し関数

  private void Start()
  {
    _initialize();
  }

  private void Update()
  {
    
  }


  #endregion // Unity呼び出し関数

  /// <summary>
  /// 初期化.
  /// </summary>
  private void _initialize()
  {
    //リプレイ、観戦以外なら処理しない
    if (!AcBattleController.IsReplayOrSpectate()) {
      return;
    }

    // インプット非表示
    AcBattleController.HideInputStick();

    // バトル視聴のUI状態を前回の終了状態に合わせる
    m_uiState = EBattleWatchUIState.EnableAll;
    var uiState = AcSave.LoadBattleWatchUiState();
    // Saved values outside 0 to 3 are ignored and EnableAll is kept.
    if (uiState >= 0 && uiState < (int)EBattleWatchUIState.Num)
    {
      m_uiState = (EBattleWatchUIState)uiState;
    }

    // 操作モードを前回の終了状態に合わせる
    var cameraMode = AcSave.LoadBattleWatchCameraMode();
    // Saved modes that are not Live, Player or Overhead (1 to 3) fall back to Player.
    if (cameraMode <= (int)EBattleWatchCameraMode.Unknown || (int)EBattleWatchCameraMode.Num <= cameraMode)
    {
      cameraMode = (int)EBattleWatchCameraMode.Player;
    }
    // cameraMode is always 1 to 3 here, so exactly one toggle is switched on.
    m_toggleHeroCamera.isOn = (cameraMode == (int)EBattleWatchCameraMode.Player);
    m_toggleLiveCamera.isOn = (cameraMode == (int)EBattleWatchCameraMode.Live);
    m_toggleOverheadCamera.isOn = (cameraMode == (int)EBattleWatchCameraMode.Overhead);

    // ラムダなのでメモリを食うのが気になるならdelegate関数化して使う.
    m_toggleLiveCamera.OnValueChangedAsObservable().Subscribe(b =>
    {
      OnValueChangedLiveCamera(b);
    });
    m_toggleHeroCamera.OnValueChangedAsObservable().Subscribe(b =>
    {
      OnValueChangedHeroCamera(b);
    });
    m_toggleOverheadCamera.OnValueChangedAsObservable().Subscribe(b =>
    {
      OnValueChangedOverheadCamera(b);
    });
  }

  /// <summary>
  /// ヒーロー備選択.
  /// </summary>
  /// <param name="aGroupId">Grobup identifier.</param>
  /// <param name="aGroupIndex">Grobup index.</param>
  private void _selectPlayer(int aGroupId, int aGroupIndex)
  {
    for (int i = 0; i < BlueTeamInfoList.Length; ++i)
    {
      var player = BlueTeamInfoList[i].GetPlayer();
      // An entry matches only when its player is in the group and has the same groupIndex; entries
      // without a player are always deselected.
      bool sel = aGroupId == 1 && player != null && player.PlayerInfoLink.groupIndex == aGroupIndex;
      BlueTeamInfoList[i].SetSelected(sel);
    }
    for (int i = 0; i < RedTeamInfoList.Length; ++i)
    {
      var player = RedTeamInfoList[i].GetPlayer();
      // Both lists are walked, so selecting in one team clears any selection in the other.
      bool sel = aGroupId == 2 && player != null && player.PlayerInfoLink.groupIndex == aGroupIndex;
      RedTeamInfoList[i].SetSelected(sel);
    }
  }

  /// <summary>
  /// 選択中の情報を取得
  /// </summary>
  private AcBattleGuiBattleWatchHeroInfo _getSelectedInfo()
  {
    // The blue list is searched first, and the first selected entry wins.
    for (int i = 0; i < m_blueTeamInfoList.Length; ++i)
    {
      var info = m_blueTeamInfoList[i];
      if (info != null && info.IsSelected()) {
        return info;
      }
    }
    for (int i = 0; i < m_redTeamInfoList.Length; ++i)
    {
      var info = m_redTeamInfoList[i];
      if (info != null && info.IsSelected()) {
        return info;
      }
    }
    return null;
  }

  /// <summary>
  /// 選択中のプレイヤーを取得.
  /// </summary>
  private AcBattlePlayer _getSelectedPlayer()
  {
    var heroInfo = _getSelectedInfo();
    return (heroInfo != null ? heroInfo.GetPlayer() : null);
  }

  /// <summary>
  /// 選択中のヒーローを取得.
  /// </summary>
  private AcBattleHeroControl _getSelectedHero()
  {
    var player = _getSelectedPlayer();
    return (player != null ? player.HeroControlLink : null);
  }

  /// <summary>
  /// 選択中のプレイヤーのグループを取得.
  /// </summary>
  private int _getSelectedGroupId()
  {
    var heroInfo = _getSelectedInfo();
    // Returns 0 when nothing is selected or the selected entry has no player.
    return (heroInfo == null || heroInfo.GetPlayer() == null) ?  0 : heroInfo.GetPlayer().GroupId;
  }

  /// <summary>
  /// 選択中のヒーローの操作モードを取得
  /// </summary>
  private EBattleWatchCameraMode _getSelectedCameraMode()
  {
    // Checked in the order Player, Live, Overhead; if several toggles are on, the first of these
    // wins.
    if (Singleton<AcBattleGuiBattleWatch>.Instance.m_toggleHeroCamera.isOn) {
      return EBattleWatchCameraMode.Player;
    } else if (Singleton<AcBattleGuiBattleWatch>.Instance.m_toggleLiveCamera.isOn ) {
      return EBattleWatchCameraMode.Live;
    }else if (Singleton<AcBattleGuiBattleWatch>.Instance.m_toggleOverheadCamera.isOn) {
      return EBattleWatchCameraMode.Overhead;
    }

    return EBattleWatchCameraMode.Unknown;
  }

  /// <summary>
  /// UIの見えかたを変える.
  /// </summary>
  private void _toggleUI()
  {
    // Cycles 3 → 0 → 1 → 2 → 3. For example, EnableAll (3) + 1 = 4, and 4 % 4 = 0 gives
    // DisableAll.
    m_uiState = (EBattleWatchUIState)(((int)Singleton<AcBattleGuiBattleWatch>.Instance.m_uiState + 1) % (int)EBattleWatchUIState.Num);
    SetUI();
  }

  /// <summary>
  /// UIの表示
  /// </summary>
  private void _showUI(GameObject[] aObjArray, bool aIsShow)
  {
    LcUtility.SetIsGameObjectActiveArray(aObjArray, aIsShow);
  }

  /// <summary>
  /// 全局カメラがクリックされたかんすう
  /// </summary>
  void OnValueChangedLiveCamera(bool value)
  {
    // Turn-off events are ignored; only a toggle turning on acts.
    if (!value) {
      return;
    }
    
    // Skips the switch when the controller is already in live mode.
    if (AcBattleController.GetCameraMode() == EBattleCameraMode.Live) {
      return;
    }
    
    SetCurrentCameraMode();
  }

  /// <summary>
  /// ヒーローカメラがクリックされたかんすう
  /// </summary>
  void OnValueChangedHeroCamera(bool value)
  {
    if (!value) {
      return;
    }
    
    // The live coroutine is stopped even when the controller is already in Player mode.
    AcBattleController.StopLiveCameraCoroutine();

    if (AcBattleController.GetCameraMode() == EBattleCameraMode.Player) {
      return;
    }

    SetCurrentCameraMode();
  }

  /// <summary>
  /// 高所カメラクリック.
  /// </summary>
  void OnValueChangedOverheadCamera(bool value)
  {
    if (!value) {
      return;
    }
    // Skips the switch when the controller is already in overhead mode.
    if (AcBattleController.GetCameraMode() == EBattleCameraMode.Overhead)
    {
      return;
    }

    SetCurrentCameraMode();
  }

  // ---------------------------------------------

  #region enum

  /// <summary>
  /// バトル観戦画面の見方の状態
  /// </summary>
  enum EBattleWatchUIState
  {
    /// <summary>
    /// すべて非表示
    /// </summary>
    DisableAll = 0x0,
    /// <summary>  
    /// 下非表示
    /// </summary>
    EnableLower = 0x01,
    /// <summary>  
    /// 上非表示
    /// </summary>
    EnableUpper = 0x02,
    /// <summary>  
    /// すべて表示
    /// </summary>
    EnableAll = 0x03,

    /// <summary>
    /// Num bounds the loaded UI state and is the modulus in _toggleUI, so it must stay one past
    /// EnableAll.
    /// </summary>
    Num = 0x04,
  }

  /// <summary>
  /// バトル観戦画面のカメラの操作モード
  /// </summary>
  enum EBattleWatchCameraMode 
  {
    /// <summary>
    /// 不明
    /// </summary>
    Unknown = 0x0,
    /// <summary>  
    /// 全局カメラ
    /// </summary>
    Live = 0x01,
    /// <summary>  
    /// ヒーローカメラ
    /// </summary>
    Player = 0x02,
    /// <summary>  
    /// 高所カメラ
    /// </summary>
    Overhead = 0x03,

    /// <summary>
    /// Unknown and Num are the exclusive bounds used to validate the saved camera mode.
    /// </summary>
    Num = 0x04,
  }
  // ---------------------------------------------
  #endregion
}
