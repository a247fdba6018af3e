/*
 * Runs the four-tab panel of a competition room (battle log, chat, members, missions) and keeps
 * its lists in step with server state and pushed updates. Init stores the room state, rebuilds
 * every list from that snapshot, picks the starting tab and starts two interval timers. Pushed
 * battle logs and chat messages are only queued by UpdateBattleLog and UpdateChat; each timer tick
 * moves at most one queued item into its list. Local system messages are recorded with timestamps
 * so that a full rebuild can put them back into the chat. Awake wires tab clicks and chat sending,
 * and both read the state stored by Init.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.Events;

using common;
using message;
using Network.WebSocket;
using Main.CacheData;
using Main.Util;

namespace Main.Competition
{
    public class CompeTopTabMenu : MonoBehaviour
    {
        /// <summary>
        /// One tab's widgets: the button, its selected and locked marks, the content root and the
        /// scroll view reset on each selection change.
        /// </summary>
        [Serializable]
        public class CompeTopTabItem
        {
            public Button BtnTab;
            public GameObject SelectMark;
            public GameObject LockMark;
            public GameObject Contents;
            public ScrollRect Scroll;
            /// <summary>
            /// Assigned to a normalized scroll position (0 to 1), so as an int it can only mean
            /// bottom (0) or top (1).
            /// </summary>
            public int DefaultScrollPos;

            public void SetLock( bool aIsLock )
            {
                BtnTab.interactable = !aIsLock;
                LockMark.SetActive( aIsLock );
            }

            /// <summary>
            /// Called for every tab on each selection, so deselected tabs also get their scroll
            /// reset while their content is hidden.
            /// </summary>
            public void SetSelect( bool aIsSelect )
            {
                SelectMark.SetActive( aIsSelect );
                Contents.SetActive( aIsSelect );
                Scroll.verticalNormalizedPosition = DefaultScrollPos;
            }
        }

        [SerializeField]
        private CompeTopTabItem[] m_tabs;
        [SerializeField]
        private GameObject m_goInputChat;
        [SerializeField]
        private InputField m_inputChat;
        [SerializeField]
        private Button m_btnSubmitChat;

        [SerializeField]
        private CompeBattleLogList m_battleLogList;
        [SerializeField]
        private CompeChatList m_chatList;
        [SerializeField]
        private CompeMemberList m_memberList;
        [SerializeField]
        private CompeMissionList m_missionList;

        [SerializeField]
        private CompeTopBtnExpansion m_btnExpansion;

        private CompeTopState m_state;
        /// <summary>
        /// Buffers filled by the Update methods and drained one item per timer tick in Init,
        /// spacing out list additions and point effects.
        /// </summary>
        private Queue<ChatMessage> m_chatMsgQueue = new Queue<ChatMessage>();
        private Queue<CompeBattleLog> m_battleLogQueue = new Queue<CompeBattleLog>();
        /// <summary>
        /// Text and server unix time of each system message added here, used for duplicate checks
        /// and to restore the messages after UpdateTabContents replaces the chat list.
        /// </summary>
        private List<UniRx.Tuple<string, int>> m_displayedSystemMsg = new List<UniRx.Tuple<string, int>>();
        private IDisposable m_disposeChatProc;
        private IDisposable m_disposeBattleLogProc;
        /// <summary>
        /// Zero until Init reads it from master data, and it is passed to the chat input
        /// post-processing on every edit end.
        /// </summary>
        private int m_chatCharacterLimit;

        public enum ECompeTopTabIndex
        {
            BattleLog = 0,
            Chat,
            Member,
            Mission,
        }

        private ECompeTopTabIndex m_currentTab; 
        public ECompeTopTabIndex CurrentTab {
            get { return m_currentTab; }
        }

        public void Init( CompeTopState aState ) {
            // Must be set before ProgressCompe, whose BATTLE branch reads m_state.RoomInfo.
            this.m_state = aState;
            this.m_displayedSystemMsg.Clear();

            m_currentTab = ECompeTopTabIndex.BattleLog;
            UpdateTabContents( aState );
            ProgressCompe( aState.RoomInfo.competitionState );

            // During team selection the battle log tab is locked by UpdateTabView, so chat opens
            // instead.
            if( aState.RoomInfo.competitionState == CompetitionState.SELECT_TEAM ) {
                _selectTab( (int)ECompeTopTabIndex.Chat );
            } else {
                _selectTab( (int)ECompeTopTabIndex.BattleLog );
            }
            
            // Chat starts scrolled to the bottom (0), the other lists to the top (1).
            m_battleLogList.ScrollRect.verticalNormalizedPosition = 1f;
            m_chatList.ScrollRect.verticalNormalizedPosition = 0f;
            m_memberList.ScrollRect.verticalNormalizedPosition = 1f;
            m_missionList.ScrollRect.verticalNormalizedPosition = 1f;

            // While the panel is expanded the list components are disabled; on shrink they are
            // re-enabled and their items recomputed one frame later.
            m_btnExpansion.Init( 
                // Disable( On Expansion )
                () => {
                    m_battleLogList.enabled = false;
                    m_chatList.enabled = false;
                    m_memberList.enabled = false;
                    m_missionList.enabled = false;
                },
                // Enable( On shrink )
                () => {
                    m_battleLogList.enabled = true;
                    m_chatList.enabled = true;
                    m_memberList.enabled = true;
                    m_missionList.enabled = true;
                    
                    Observable.NextFrame().Subscribe( _ => {
                        _resetListSize();
                    } );
                } );

            // A positive param2 hides the Mission tab button only; the tab's content object is
            // left as it is.
            if( AcMasterDataAll.GetById( "COMPE_DISABLE_SWITCH" ).param2 > 0 ) {
                m_tabs[3].BtnTab.gameObject.SetActive( false );
            }

            m_chatCharacterLimit = (int)AcMasterDataAll.GetById( "COMPE_CHAT_CHARACTER_LIMIT" ).param1;

            // Create Timer for UI Watiting.
            if( m_disposeChatProc != null ) {
                m_disposeChatProc.Dispose();
            }

            // Ticks every param3 seconds and shows one message per tick, so 5 queued messages at
            // 0.5 s take 2.5 s. A message whose user id and date already appear in the list is
            // dropped.
            m_disposeChatProc = Observable
                .Interval( TimeSpan.FromSeconds( AcMasterDataAll.GetById( "COMPE_UI_WAIT_TIME" ).param3 ) )
                .Subscribe( _ => {
                    if( m_chatMsgQueue.Count > 0 ) {
                        var chatMsg = m_chatMsgQueue.Dequeue();
                        if( !m_chatList.DataSource.Any( x => x.UserId == chatMsg.userId && x.Date == chatMsg.date ) ) {
                            m_chatList.AddData( new CompeChatItem( chatMsg ) );
                        }
                    }
                } )
                .AddTo( this );

            if( m_disposeBattleLogProc != null ) {
                m_disposeBattleLogProc.Dispose();
            }

            // Ticks every param4 seconds; each shown log recalculates the spark level and plays a
            // point effect for each team with a positive land count.
            m_disposeBattleLogProc = Observable
                .Interval( TimeSpan.FromSeconds( AcMasterDataAll.GetById( "COMPE_UI_WAIT_TIME" ).param4 ) )
                .Subscribe( _ => {
                    if( m_battleLogQueue.Count > 0 ) {
                        var battleLog = m_battleLogQueue.Dequeue();
                        m_battleLogList.AddData( new CompeBattleLogItem( battleLog, m_state.Member ) );

                        _changeSparkEffect();

                        if( battleLog.blueTeamLandCount > 0 ) {
                            Singleton<CompeEffectManager>.Instance.PlayEffectGetPointBlue( battleLog.blueTeamLandCount );
                        }

                        if( battleLog.redTeamLandCount > 0 ) {
                            Singleton<CompeEffectManager>.Instance.PlayEffectGetPointRed( battleLog.redTeamLandCount );
                        }
                    }
                } )
                .AddTo( this );
        }

        /// <summary>
        /// Replaces all four lists with the snapshot in aState. Items are built in collection
        /// order, and pushed data received earlier is only kept if the snapshot holds it.
        /// </summary>
        public void UpdateTabContents( CompeTopState aState ) {
            // Update Battle Log.
            var battleLogItems = new List<CompeBattleLogItem>();
            foreach( var battleLog in aState.BattleLog ) {
                battleLogItems.Add( new CompeBattleLogItem( battleLog, aState.Member ) );
            }
            m_battleLogList.SetData( battleLogItems );

            // Update Chat.
            var chatItems = new List<CompeChatItem>();
            foreach( var chat in aState.Chat ) {
                chatItems.Add( new CompeChatItem( chat ) );
            }

            // Saved system messages are added after the server chat unless the chat is at its
            // display limit and the message is not newer than its oldest entry. With a limit of
            // 50, 50 messages and an oldest date of 1000, messages stamped 990 or 1000 are dropped
            // and 1010 is kept.
            var oldestChat = aState.Chat.FirstOrDefault();
            var showChatCount = (int)AcMasterDataAll.GetById( "COMPE_LIST_LIMIT" ).param1;
            foreach( var displayedSystemMsg in m_displayedSystemMsg ) {
                if( aState.Chat.Count >= showChatCount && oldestChat != null && oldestChat.date >= displayedSystemMsg.Item2 ) {
                    // Do not show as it has been erased from the chat.
                    continue;
                } else {
                    chatItems.Add( new CompeChatItem( displayedSystemMsg.Item1, displayedSystemMsg.Item2 ) );
                }
            }

            m_chatList.SetData( chatItems );
            // Pending pushed messages are discarded because the snapshot replaces them; the input
            // is cleared and submit disabled until new text is entered.
            m_chatMsgQueue.Clear();
            m_inputChat.text = string.Empty;
            m_btnSubmitChat.interactable = false;

            // Update Member.
            var memberItems = new List<CompeMemberItem>();
            foreach( var member in aState.Member ) {
                memberItems.Add( new CompeMemberItem( 
                    member, 
                    Singleton<CompeMenuManager>.Instance.TopView.OnMoveToOtherView, 
                    Singleton<CompeMenuManager>.Instance.TopView.OnReturnFromOtherView ) );
            }
            m_memberList.SetData( memberItems );

            // Update Mission.
            var missionItems = new List<CompeMissionItem>();
            foreach( var mission in aState.Mission ) {
                missionItems.Add( new CompeMissionItem( mission ) );
            }
            m_missionList.SetData( missionItems );
        }

        public void UpdateTabView( CompeTopState aState ) {
            // The battle log tab is locked during team selection, and the whole panel is hidden
            // then unless the user is the owner or has joined.
            m_tabs[0].SetLock( aState.RoomInfo.competitionState == CompetitionState.SELECT_TEAM );
            gameObject.SetActive( !( aState.RoomInfo.competitionState == CompetitionState.SELECT_TEAM && !CompetitionRoom_Extensions.IsOwnerOrJoined( aState.RoomInfo ) ) );

            _changeSparkEffect();
        }

        /// <summary>
        /// Only queues; the battle log timer in Init shows the entries and plays their effects.
        /// </summary>
        public void UpdateBattleLog( List<CompeBattleLog> aBattleLogList ) {
            foreach( var battleLog in aBattleLogList ) {
                m_battleLogQueue.Enqueue( battleLog );
            }
        }

        /// <summary>
        /// During BATTLE, messages from the other team are dropped unless they come from NOT_JOIN
        /// or USER_TEAM senders, or the viewer is an owner who does not battle.
        /// </summary>
        public void UpdateChat( List<ChatMessage> aChatMsgList ) {
            foreach( var chatMsg in aChatMsgList ) {
                // Do not add Other-Team's sent message from battling-status.
                if( m_state.RoomInfo.competitionState == CompetitionState.BATTLE &&
                    chatMsg.team != CompetitionTeam.NOT_JOIN &&
                    chatMsg.team != CompetitionTeam.USER_TEAM &&
                    chatMsg.team != m_state.MyTeam &&
                    !CompetitionRoom_Extensions.IsOwnerAndDontBattle( m_state.RoomInfo ) ) {
                    continue;
                }

                m_chatMsgQueue.Enqueue( chatMsg );
            }
        }

        public void JoinCompe( CompeTopState aState ) {
            // Clearing the saved system messages first means the rebuilt chat holds only server
            // messages before ProgressCompe adds the current phase text. The phase is read from
            // the state stored by Init, not from aState.
            m_displayedSystemMsg.Clear();
            UpdateTabContents( aState );

            ProgressCompe( m_state.RoomInfo.competitionState );
        }

        /// <summary>
        /// Passes true, so this text is added on every call even if it is already shown.
        /// </summary>
        public void UpdateComment() {
            _addSystemMsg( AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 464647489 ), true );
        }

        /// <summary>
        /// Adds the phase's system message without duplicates, so repeated calls for one phase add
        /// nothing. AFTER_BATTLE and RESULT share one text, so only the first of them shows it.
        /// </summary>
        public void ProgressCompe( CompetitionState aState ) {
            switch( aState ) {
                case CompetitionState.SELECT_TEAM: {
                    _addSystemMsg( AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 1221707525 ), false );
                } break;

                case CompetitionState.BATTLE: {
                    if( CompetitionRoom_Extensions.IsOwnerAndDontBattle( m_state.RoomInfo ) ) {
                        _addSystemMsg( AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 1580915909 ), false );
                    } else {
                        _addSystemMsg( AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 1240725489 ), false );
                    }
                } break;

                case CompetitionState.AFTER_BATTLE:
                case CompetitionState.RESULT: {
                    _addSystemMsg( AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, 1362441164 ), false );
                } break;

                default: {
                    // NOP
                } break;
            }
        }

        /// <summary>
        /// The message is both recorded and appended to the chat at once. Its timestamp is what
        /// UpdateTabContents compares against the oldest retained chat entry.
        /// </summary>
        private void _addSystemMsg( string aMsg, bool aCanDuplicate ) {
            if( !aCanDuplicate && m_displayedSystemMsg.Any( x => x.Item1 == aMsg ) ) {
                return;
            }

            m_displayedSystemMsg.Add( new UniRx.Tuple<string, int>( aMsg, ServerDateTime.Now().ToUnixTime() ) );
            m_chatList.AddData( new CompeChatItem( aMsg, ServerDateTime.Now().ToUnixTime() ) );
        }

        /// <summary>
        /// JOIN adds a member only if the user id is not already listed; LEAVE removes by user id;
        /// other event types change nothing.
        /// </summary>
        public void UpdateMember( PshMemberListUpdate aMemberInfo ) {
            if( aMemberInfo.eventType == PshMemberListUpdate.EventType.JOIN ) {
                if( !m_memberList.DataSource.Any( x => x.Profile.userId == aMemberInfo.memberInfo.userId ) ) {
                    m_memberList.AddData( new CompeMemberItem( 
                        aMemberInfo.memberInfo, 
                        Singleton<CompeMenuManager>.Instance.TopView.OnMoveToOtherView, 
                        Singleton<CompeMenuManager>.Instance.TopView.OnReturnFromOtherView ) );
                }
            } else if( aMemberInfo.eventType == PshMemberListUpdate.EventType.LEAVE ) {
                m_memberList.RemoveData( aMemberInfo.memberInfo.userId );
            }
        }

        private void Awake()
        {
            // Setting Tab Buttons.
            m_tabs.ForEachIdx( ( item, index ) => {
                item.BtnTab.OnClickAsObservable().Subscribe( _ => {
                    // Clicking the tab that is already selected plays no sound and does nothing.
                    if( !m_tabs[index].SelectMark.activeSelf ) {
                        Singleton<MainControl>.Instance.HomeUtil.PlaySe( SoundSeMain.SE_UI_TAP00 );
                        _selectTab( index );
                    }
                } );
            } );

            // Setting Chat System.
            m_inputChat.OnEndEditAsObservable().Subscribe( aInputTxt => {
                // Trimmed text is post-processed against the character limit, and submit is
                // enabled only if the result is non-empty.
                aInputTxt = aInputTxt.Trim();
                var str = MainUtility.InputAfterProc( aInputTxt, m_inputChat, null, m_chatCharacterLimit );
                m_btnSubmitChat.interactable = str.Length > 0;
            } );

            m_btnSubmitChat.OnClickAsObservable().Subscribe( _ => {
                // Empty text and text rejected by the word check are not sent; the check shows its
                // own dialog.
                if( string.IsNullOrEmpty( m_inputChat.text ) ) {
                    return;
                }
                if( !_checkInputTxt() ) {
                    return;
                }

                CompeChatItem chatItem = new CompeChatItem();
                chatItem.Type = ECompeChatType.Self;
                chatItem.UserId = ObservableUserData.User.userId;
                chatItem.SenderName = ObservableUserData.User.Name();
                chatItem.Message = m_inputChat.text;
                chatItem.Date = ServerDateTime.Now().ToUnixTime();
                chatItem.Team = m_state.MyTeam;

                var req = new ReqSendChat();
                req.userId = ObservableUserData.User.userId;
                req.roomId = m_state.RoomInfo.roomId;
                req.chatMessage = m_inputChat.text;
                // During BATTLE a participant's chat goes only to their own team; in other phases,
                // or for an owner who does not battle, it goes to all teams.
                req.chatSendType = ( !CompetitionRoom_Extensions.IsOwnerAndDontBattle( m_state.RoomInfo ) && m_state.RoomInfo.competitionState == CompetitionState.BATTLE ) ? ChatSendType.ONLY_MY_TEAM : ChatSendType.ALL_TEAM;
                ObservableSocket.Request( req ).Subscribe( r => {
                    // The input is cleared only after the server accepts the message, so a failed
                    // send keeps the text for another try.
                    m_inputChat.text = string.Empty;
                    m_btnSubmitChat.interactable = false;
                } , e => {
                    // A deleted room leaves the view through the top view; any other error only
                    // shows a dialog.
                    if( CompeUtility.IsRoomDeletedError( e as ResultException ) ) {
                        Singleton<CompeMenuManager>.Instance.TopView.ShowInformationAndRemoveAndBack( e, null );
                    } else {
                        Singleton<MainControl>.Instance.ShowInfomationDialog( e, null );
                    }
                } );
            } );
        }

        /// <summary>
        /// Sets the current tab and toggles every tab's widgets; list sizes are recomputed on the
        /// next frame.
        /// </summary>
        private void _selectTab( int aIndex )
        {
            m_currentTab = (ECompeTopTabIndex)aIndex;

            for( int i = 0; i < m_tabs.Length; ++i ) {
                m_tabs[i].SetSelect( i == aIndex );
            }

            Observable.NextFrame().Subscribe( __ => { _resetListSize(); } );
        }

        private void _changeSparkEffect() {
            // Stop all vigor loop sounds.
            for( int snd = 0; snd < 4; snd++ ) {
                var id = (string)( StringBufferTemporary.Sbt.i + "se_ui_comp_vigor" + StringBufferTemporary.Sbt.ToStringBuilder( snd, 2 ) );
                Singleton<MainControl>.Instance.HomeUtil.StopSe( id );
            }

            if( m_state.RoomInfo.competitionState == CompetitionState.BATTLE ) {
                var masterData = AcMasterDataAll.GetById( "COMPE_EFFECT_SPARK_PARAM" );

                // Sums scores over the first param1 entries of the battle log list, in list order.
                var blueScoreTotal = m_battleLogList.DataSource
                    .Take( (int)masterData.param1 )
                    .Sum( x => x.ScoreBlue );

                var redScoreTotal = m_battleLogList.DataSource
                    .Take( (int)masterData.param1 )
                    .Sum( x => x.ScoreRed );

                int blueSparkLevel = 0;
                int redSparkLevel = 0;

                // Thresholds are checked from param2 down to param4, giving levels 4 to 1. With
                // param2 = 100, param3 = 50 and param4 = 20, a total of 60 gives level 3 and 10
                // gives level 1.
                if( blueScoreTotal >= masterData.param2 ) {
                    blueSparkLevel = 4;
                } else if( blueScoreTotal >= masterData.param3 ) {
                    blueSparkLevel = 3;
                } else if( blueScoreTotal >= masterData.param4 ) {
                    blueSparkLevel = 2;
                } else {
                    blueSparkLevel = 1;
                }
                Singleton<CompeEffectManager>.Instance.PlayEffectKeySparkBlueLoop( blueSparkLevel );

                if( redScoreTotal >= masterData.param2 ) {
                    redSparkLevel = 4;
                } else if( redScoreTotal >= masterData.param3 ) {
                    redSparkLevel = 3;
                } else if( redScoreTotal >= masterData.param4 ) {
                    redSparkLevel = 2;
                } else {
                    redSparkLevel = 1;
                }
                Singleton<CompeEffectManager>.Instance.PlayEffectKeySparkRedLoop( redSparkLevel );

                // The higher team level minus one gives a sound index from 0 to 3, matching the
                // ids stopped above.
                var sparkLevel = Math.Max( blueSparkLevel, redSparkLevel ) - 1;
                Singleton<MainControl>.Instance.HomeUtil.PlaySeLoop( (string)( StringBufferTemporary.Sbt.i + "se_ui_comp_vigor" + StringBufferTemporary.Sbt.ToStringBuilder( sparkLevel, 2 ) ) ); // 1レベル低いサウンド
            } else {
                // Outside BATTLE the loop sounds stay stopped and the spark effect is turned off.
                Singleton<CompeEffectManager>.Instance.StopEffectKeySpark();
            }
        }

        private bool _checkInputTxt() {
            string inputTalk = m_inputChat.text;

            // The check runs on a local copy passed by ref; the input field itself is not changed.
            bool ret = Singleton<AcMasterDataNgword>.Instance.CheckWord( ref inputTalk );
            if( !ret ) {
                var title = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, -1526539139 );
                var message = AcMasterDataText.GetText( TEXT_GROUP_INDEX.MAIN, -540952415 );
                Singleton<MainControl>.Instance.ShowInfomationDialog( title, message, null, null );
            }

            return ret;
        }

        /// <summary>
        /// Recomputes item layout of all four lists; the ContextMenu attribute lets it be run from
        /// the Inspector.
        /// </summary>
        [ContextMenu( "_resetListSize" ) ]
        private void _resetListSize() {
            m_battleLogList.UpdateItems();
            m_chatList.UpdateItems();
            m_memberList.UpdateItems();
            m_missionList.UpdateItems();
        }
    }
}
