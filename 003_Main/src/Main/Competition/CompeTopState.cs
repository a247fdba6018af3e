/*
 * Holds the competition info response for the top screen. Room, battle logs, missions, members and
 * chat are read straight from it and are null while no response is held. Init stores a response
 * and works out the player's team. AddMember, RemoveMember and the Member setter keep that team up
 * to date, and all member changes need an Init first.
 */
using System.Collections.Generic;
using System.Linq;
using message;
using common;
using UnityEngine;

namespace Main.Competition
{
    public class CompeTopState
    {
        public ECompeTopResultEffect ResultEffec = ECompeTopResultEffect.Init;

        public CompetitionRoom RoomInfo
        {
            get { return _resCompeInfo != null ? _resCompeInfo.room : null; }
        }

        public List<CompeBattleLog> BattleLog
        {
            get { return _resCompeInfo != null ? _resCompeInfo.battleLogList : null; }
        }

        public List<CompeMission> Mission
        {
            get { return _resCompeInfo != null ? _resCompeInfo.missionList : null; }
        }

        public List<CompeMemberProfile> Member
        {
            get { return _resCompeInfo != null ? _resCompeInfo.memberList : null; }
            // Replaces the contents of the held list in place, so anyone holding the list sees the
            // change. Without a response it does nothing.
            set
            {
                if (_resCompeInfo != null)
                {
                    _resCompeInfo.memberList.Clear();
                    _resCompeInfo.memberList.AddRange(value);

                    _updateTeam();
                }
            }
        }

        public List<ChatMessage> Chat
        {
            get { return _resCompeInfo != null ? _resCompeInfo.recentChatList : null; }
            set
            {
                if (_resCompeInfo != null)
                {
                    _resCompeInfo.recentChatList.Clear();
                    _resCompeInfo.recentChatList.AddRange(value);
                }
            }
        }

        /// <summary>
        /// The response object is modified in place by Init and by the setters.
        /// </summary>
        ResGetCompetitionInfo _resCompeInfo = null;
        CompetitionTeam m_myTeam;

        public bool IsValid()
        {
            return _resCompeInfo != null;
        }

        public void Clear()
        {
            ResultEffec = ECompeTopResultEffect.Init;
            // m_myTeam is not reset here, so MyTeam keeps its last value until the next Init or
            // member change.
            _resCompeInfo = null;
        }

        public void Init(ResGetCompetitionInfo aResCompeInfo, CompeUserStatus aUserStatus)
        {
            _resCompeInfo = aResCompeInfo;
            // Copies the regulations and the caller's status onto the room, so RoomInfo carries
            // them.
            _resCompeInfo.room.regulationList = aResCompeInfo.regulationList;
            _resCompeInfo.room.userStatus = aUserStatus;
            _updateTeam();
        }

        public void AddMember(CompeMemberProfile aCompeProfile)
        {
            if (Member == null || aCompeProfile == null) { return; }
            // Any entry with the same userId is removed before adding, so repeated adds update
            // that member and move it to the end.
            Member.RemoveAll(x => x.userId == aCompeProfile.userId);
            Member.Add(aCompeProfile);

            _updateTeam();
        }

        public void RemoveMember(int aUserId)
        {
            if (Member == null) { return; }
            Member.RemoveAll(x => x.userId == aUserId);

            _updateTeam();

        }

        public CompetitionTeam MyTeam { get { return m_myTeam; } }

        private void _updateTeam()
        {
            var myProfile = Member.FirstOrDefault(x => (x.userId == CacheData.ObservableUserData.User.userId));
            // If the player is not in the member list, the team is None.
            m_myTeam = (myProfile == null) ? CompetitionTeam.None : m_myTeam = myProfile.team;
        }
    }
}
