/*
 * Builds chat entries and draws them as one of three bubble styles. A CompeChatItem comes either
 * from a server ChatMessage, with its text filtered for NG words and marked Self or Member by
 * comparing the sender with the cached user id, or from a system text with no team.
 * CompeChatComponent picks a colour from the item's team, shows only the root that matches the
 * item's type, and fills that root's texts.
 */
using UnityEngine;
using UnityEngine.UI;
using common;
using Main.Util;

namespace Main.Competition
{
    [System.Serializable]
    public class CompeChatItem
    {
        public ECompeChatType Type;
        public int UserId;
        public string SenderName;
        public string Message;
        public int Date;
        public CompetitionTeam Team;

        /// <summary>
        /// Leaves every field at its default value.
        /// </summary>
        public CompeChatItem() { }

        public CompeChatItem(ChatMessage aChatMsg)
        {
            var msg = aChatMsg.chatMessage;
            // Filtering happens only when the NG word master data is available. Otherwise the
            // message is stored exactly as received.
            if (AcMasterDataNgword.IsValid)
            {
                // msg is passed by ref so the filtered text replaces the local copy, and that copy
                // is what gets stored in Message.
                AcMasterDataNgword.Instance.CheckWord(ref msg);
            }

            // Messages whose sender id matches the logged-in user are drawn as the player's own;
            // all others are drawn as another member's.
            Type = (aChatMsg.userId == CacheData.ObservableUserData.User.userId) ?
                ECompeChatType.Self : ECompeChatType.Member;
            UserId = aChatMsg.userId;
            SenderName = aChatMsg.playerName;
            Message = msg;
            Date = aChatMsg.date;
            Team = aChatMsg.team;
        }

        /// <summary>
        /// System messages set no UserId or SenderName, so those stay 0 and null.
        /// </summary>
        public CompeChatItem(string aSystemMsg, int aDate)
        {
            Type = ECompeChatType.System;
            Message = aSystemMsg;
            Date = aDate;
            Team = CompetitionTeam.None;
        }
    }

    public class CompeChatComponent : Main.Common.CustomListViewItem<CompeChatItem>
    {
        [SerializeField] private GameObject m_goSelfRoot;
        [SerializeField] private Text m_txtSelfName;
        [SerializeField] private Text m_txtSelfMessage;
        [SerializeField] private Image m_imgSelfColor;

        [SerializeField] private GameObject m_goMemberRoot;
        [SerializeField] private Text m_txtMemberName;
        [SerializeField] private Text m_txtMemberMessage;
        [SerializeField] private Image m_imgMemberColor;

        [SerializeField] private GameObject m_goSystemRoot;
        [SerializeField] private Text m_txtSystemMessage;

        [SerializeField] private Color m_colBlueTeam;
        [SerializeField] private Color m_colRedTeam;
        [SerializeField] private Color m_colOwner;

        public override void SetData(CompeChatItem aItem)
        {
            Item = aItem;

            // Team None, and any other value besides Blue and Red, falls back to the owner colour.
            Color useColor;
            if (aItem.Team == CompetitionTeam.Blue)
            {
                useColor = m_colBlueTeam;
            }
            else if (aItem.Team == CompetitionTeam.Red)
            {
                useColor = m_colRedTeam;
            }
            else
            {
                useColor = m_colOwner;
            }

            // For the three known types exactly one root is active. A Type outside them would hide
            // all three.
            m_goSelfRoot.SetActive(Item.Type == ECompeChatType.Self);
            m_goMemberRoot.SetActive(Item.Type == ECompeChatType.Member);
            m_goSystemRoot.SetActive(Item.Type == ECompeChatType.System);

            switch (Item.Type)
            {
                case ECompeChatType.Self:
                    m_txtSelfName.text = Item.SenderName;
                    m_txtSelfMessage.text = Item.Message;
                    m_imgSelfColor.color = useColor;
                    break;
                case ECompeChatType.Member:
                    m_txtMemberName.text = Item.SenderName;
                    m_txtMemberMessage.text = Item.Message;
                    m_imgMemberColor.color = useColor;
                    break;
                // System messages have no name or colour image, so only the text is set.
                case ECompeChatType.System:
                    m_txtSystemMessage.text = Item.Message;
                    break;
            }
        }
    }
}
