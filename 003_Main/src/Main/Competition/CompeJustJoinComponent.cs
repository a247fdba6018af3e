/*
 * Renders one member-list push event as a row with the member's name and a chat-room message.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


using UniRx;
using structure = structure;

namespace Main.Competition {
	public class CompeJustJoinComponent : Main.Common.CustomListViewItem<message.PshMemberListUpdate> {
		[SerializeField]
		private Text m_txtPlayerName;
		[SerializeField]
		private Text m_txtMessage;

		public CompeJustJoinComponent() {
		}

		public override void SetData(message.PshMemberListUpdate aItem) {
			Item = aItem;
			m_txtPlayerName.text = aItem.memberInfo.name;
			// Only EVENT_LEAVE selects the leave text; every other event type shows the join text.
			m_txtMessage.text = aItem.eventType == message.PshMemberListUpdate.EventType.EVENT_LEAVE ?
				AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, (int)TEXT_MAIN.COMPE_CHATROOM_LEAVE) :
				AcMasterDataText.GetText(TEXT_GROUP_INDEX.MAIN, (int)TEXT_MAIN.COMPE_CHATROOM_JOIN);
		}
	}
}
