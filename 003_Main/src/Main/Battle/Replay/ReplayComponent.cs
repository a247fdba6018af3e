/*
 * Shows one replay entry with each team's land-count score, the battle date and two team lists
 * padded to three players. It also offers a button that switches the game into replay mode and
 * loads the Game scene. Before leaving, the button checks whether the replay can be played and
 * shows an error dialog when it cannot. ReplayList binds a list of replays to these components.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using structure;
using Network.WebSocket;

namespace Main.Battle.Replay
{

    public class ReplayComponent : Common.FixedListPanelComponent<BattleReplayInfo>
    {
        #region editor settings

        [SerializeField] private Image imgScore01;
        [SerializeField] private Image imgScore02;
        [SerializeField] private Text txtBattleDate;
        [SerializeField] private PlayerList playerList01;
        [SerializeField] private PlayerList playerList02;
        [SerializeField] private Button btnReplay;

        #endregion

        /// <summary>
        /// Shared placeholders with userId 0 that pad a team; each keeps its group so it gets that
        /// team's colours.
        /// </summary>
        BattleReplayPlayer blueEmpty = new BattleReplayPlayer(){groupId = 1};
        BattleReplayPlayer redEmpty = new BattleReplayPlayer(){groupId = 2};

        #region 

        protected override void Start()
        {
            base.Start();

            btnReplay.OnClickAsObservable().Subscribe(_ =>
            {
                // A rejected replay shows the error dialog and stops before any game state is
                // changed.
                if(!this._canPlayReplay(this.Item)) {
                    Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_ERROR), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ERROR_REPLAY_CANT_PLAY), null);
                    return;
                }
                // The signal indicator is hidden, input is blocked and the hero model destroyed
                // before the scene change. The battle mode and replay data are set before the Game
                // scene loads so they are ready when it starts.
                Singleton<Network.WebSocket.SignalStatus>.Instance.SetActive(false);
                Singleton<MainControl>.Instance.SetBlocking(true);
                Singleton<MainControl>.Instance.HeroManager.DestroyHeroModel();
                Singleton<AcGameStatus>.Instance.battleMode = AcGameStatus.EBattleMode.Replay;
                Singleton<AcGameStatus>.Instance.replayGame = new AcGameStatus.ReplayGame(Item);
                Singleton<AcSceneManager>.Instance.ChangeSceneWithCloseTransitionBlack("Game");
            });
        }

        #endregion

        #region INTERFACE_COMPONENT_METHODS
        
        public override void SetData(BattleReplayInfo item)
        {
            Item = item;

            AcMasterDataUtility.GetNumPath(item.blueTeamLandCount).LoadAssetAsObservable<Sprite>().Subscribe(obj =>{
                imgScore01.sprite = obj;
            });
            AcMasterDataUtility.GetNumPath(item.redTeamLandCount).LoadAssetAsObservable<Sprite>().Subscribe(obj =>{
                imgScore02.sprite = obj;
            });

            // 日付セット
            txtBattleDate.text = ServerDateTime.FromUnixTime(item.date).Format03();

            //プレイヤー処理
            var blue = item.players.Where(p => p.groupId == 1).ToList();
            // Pads each team to three so the panel always has three slots. A team with more than
            // three players is not cut.
            while (blue.Count() < 3)
            {
                blue.Add(blueEmpty);
            }
            playerList01.SetData(blue);
            var red = item.players.Where(p => p.groupId == 2).ToList();
            while (red.Count() < 3)
            {
                red.Add(redEmpty);
            }
            playerList02.SetData(red);
        }

        /// <summary>
        /// 再生可能なリプレイかチェック
        /// </summary>
        private bool _canPlayReplay(BattleReplayInfo info)
        {
            // カスタムマッチかつ、特定のルールの場合を抜き取りチェックを行う
            if (info.isCustom)
            {
                // Default battle time of 180 seconds, replaced by the master value's param2 when
                // BT_TIME_PARAM exists.
                float defaultRuleValue = 3f * 60f;
                var match = AcMasterDataAll.GetById("BT_TIME_PARAM");
                if (match != null)
                {
                    defaultRuleValue = match.param2;
                }

                // バトル時間
                int ruleCategoryTime = 2;
                // Index 2 of ruleValues holds the battle time. A custom replay is rejected only
                // when that value is present, non-zero and different from the default. For
                // example, 180 or 0 passes when the default is 180, but 300 fails. Non-custom
                // replays always pass.
                if (info.ruleValues.Count > ruleCategoryTime && info.ruleValues[ruleCategoryTime] != 0f
                    && info.ruleValues[ruleCategoryTime] != defaultRuleValue)
                {
                    // デフォルトの値じゃないものを飛ばす
                    return false;
                }
            }

            return true;
        }
        
        #endregion
    }

    class ReplayList : Common.FixedListPanel<ReplayComponent, BattleReplayInfo>
    {
        public void SetData(List<BattleReplayInfo> list)
        {
            DataSource.Clear();
            DataSource.AddRange(list);
            UpdateItems();
        }

        protected override void SetData(ReplayComponent component, BattleReplayInfo replay)
        {
            component.SetData(replay);
        }
    }
}
