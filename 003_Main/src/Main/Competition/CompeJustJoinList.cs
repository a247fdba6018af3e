/*
 * Shows buffered member join and leave events. SetData always drops the current rows and reloads
 * them from the queue, which enumerates from its head, so the oldest queued event becomes the
 * first row.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

using UniRx;
using structure = structure;

namespace Main.Competition {
	public class CompeJustJoinList : Main.Common.CustomListView<CompeJustJoinComponent, message.PshMemberListUpdate> {
		public CompeJustJoinList() {
		}

		protected override void SetData(CompeJustJoinComponent component, message.PshMemberListUpdate item) {
			component.SetData(item);
		}

		public void SetData(Queue<message.PshMemberListUpdate> itemList) {
			DataSource.BeginUpdate();

			DataSource.Clear();
			DataSource.AddRange(itemList);

			DataSource.EndUpdate();
		}
	}
}
