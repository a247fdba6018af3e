using System;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Competition
{
    /// <summary>
    /// Type of chat message.
    /// </summary>
    public enum ECompeChatType
    {
        /// <summary>
        /// Message from self.
        /// </summary>
        Self = 0,
        /// <summary>
        /// Message from team members.
        /// </summary>
        Member,
        /// <summary>
        /// Message from system.
        /// </summary>
        System,
    }
}
