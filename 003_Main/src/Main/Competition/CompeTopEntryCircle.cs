/*
 * Shows the entry status during the competition's entry phase: the total, blue and red entry
 * counts, the capacity, which team is the player's, and each team's guild emblem. Init resets
 * everything from a CompeTopState and starts hidden. UpdateView shows the object only in
 * BEFORE_START and refreshes the my-team mark. UpdateMember and SetGuildIcon can be called
 * separately to refresh the counts and emblems.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SerializeField = UnityEngine.SerializeField;
using UniRx;
using common;
using Main.Community.UserGuild;
using message;

namespace Main.Competition
{
    public class CompeTopEntryCircle : MonoBehaviour
    {
        [SerializeField] private Text       m_txtEntryNumTotal;         //!< エントリー人数テキスト
        [SerializeField] private Text       m_txtEntryLimitTotal;       //!< エントリー制限数テキスト
        [SerializeField] private Text       m_txtEntryNumBlue;          //!< 青チームのエントリー人数テキスト
        [SerializeField] private Text       m_txtEntryNumRed;           //!< 赤チームのエントリー人数テキスト
        [SerializeField] private GameObject m_goYourTeamMarkBlue;       //!< マイチームで設定された時に表示する「マイチーム」マーク（青）
        [SerializeField] private GameObject m_goYourTeamMarkRed;        //!< マイチームで設定された時に表示する「マイチーム」マーク（赤）
        [SerializeField] private GuildMiniIconComponent m_guildIconBlue;    //!< ギルドエンブレム（青）
        [SerializeField] private GuildMiniIconComponent m_guildIconRed;     //!< ギルドエンブレム（赤）

        /// <summary>
        /// TEAM_1 counts go to blue and TEAM_2 counts to red; the total is their sum. For example,
        /// 3 blue and 4 red show 7.
        /// </summary>
        private int m_blueTeamNum;  //!< エントリー人数（青）
        private int m_redTeamNum;   //!< エントリー人数（赤）
        
        // Property
        private int m_totalNum { get { return m_blueTeamNum + m_redTeamNum; } } //!< 総エントリー人数
        
        //========================================
        /**
        @brief  初期化
        @return 無し
        */ 
        //========================================
        public void Init(CompeTopState aState) {
            // Members on any team other than TEAM_1 or TEAM_2 are not counted on either side or in
            // the total.
            m_blueTeamNum = 0;
            m_redTeamNum  = 0;
            this.UpdateMember(
                aState.Member.Count(x => x.team == CompetitionTeam.TEAM_1),
                aState.Member.Count(x => x.team == CompetitionTeam.TEAM_2)
            );
            // Capacity is written once here; UpdateMember changes only the entry counts.
            m_txtEntryLimitTotal.text = aState.RoomInfo.capacity.ToString();
            // 初期化 
            m_goYourTeamMarkBlue.SetActive(false);
            // Both marks are hidden first; _updateTeam below then shows at most one of them.
            m_goYourTeamMarkRed .SetActive(false);
            // Guild emblems stay hidden until SetGuildIcon is called for that side.
            m_guildIconBlue.gameObject.SetActive(false);
            m_guildIconRed .gameObject.SetActive(false);
            // ここでマイチームにしたいチームに「マイチームマーク」を表示する
            this._updateTeam(aState.MyTeam);

            // 折りたたんでおく必要がある
            this.gameObject.SetActive(false);
        }
        
        //========================================
        /**
        @brief  表示更新
        @return 無し
        */ 
        //========================================
        public void UpdateView(CompeTopState aState) {
            // 受付中にだけ表示するようにする
            this.gameObject.SetActive(aState.RoomInfo.competitionState == CompetitionState.BEFORE_START);
            // どちらのチームを指示しているかを変更する
            this._updateTeam(aState.MyTeam);
        }

        //========================================
        /**
        @brief  エントリー状況を変更する
        @return 無し
        */ 
        //========================================
        public void UpdateMember(int aBlueTeamNum, int aRedTeamNum) {
            m_blueTeamNum = aBlueTeamNum;
            m_redTeamNum  = aRedTeamNum;
            // Total, blue and red texts are rewritten together from the two counts, so they always
            // agree.
            m_txtEntryNumTotal.text = this.m_totalNum.ToString();
            m_txtEntryNumBlue.text  = m_blueTeamNum.ToString();
            m_txtEntryNumRed.text   = m_redTeamNum.ToString();
            
        }

        //========================================
        /**
        @brief  自身のチームを表す「マイチーム」マークの向きを変更する
        @param  aTeam 向きを変更したいチーム
        @return 無し
        */ 
        //========================================
        private void _updateTeam(CompetitionTeam aTeam) {
            // A team other than TEAM_1 or TEAM_2 leaves both marks hidden.
            bool isMyTeamBlue = false;
            bool isMyTeamRed  = false;
            if ( aTeam == CompetitionTeam.TEAM_1) {
                isMyTeamBlue = true;
            } else if(aTeam == CompetitionTeam.TEAM_2) {
                isMyTeamRed = true;
            }
            m_goYourTeamMarkBlue.SetActive(isMyTeamBlue);
            m_goYourTeamMarkRed.SetActive( isMyTeamRed );
        }
        
        /*****************************************************/
        public void SetGuildIcon(bool aIsBlueTeam, structure.Guild aGuild) {
            // A false flag always means the red side. The emblem is shown and stays shown, because
            // nothing here hides it again.
            if (aIsBlueTeam) {
                m_guildIconBlue.gameObject.SetActive(true);
                // Each call builds a new icon item from the guild with the same fixed true and
                // null arguments.
                var guildMiniIconItem = new GuildMiniIconItem(aGuild, true, null);
                m_guildIconBlue.SetData(guildMiniIconItem);
            } else {
                m_guildIconRed.gameObject.SetActive(true);
                var guildMiniIconItem = new GuildMiniIconItem(aGuild, true, null);
                m_guildIconRed.SetData(guildMiniIconItem);
            }
        }
    }
}
