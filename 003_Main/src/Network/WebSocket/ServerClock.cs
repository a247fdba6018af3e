/*
 * Writes ServerDateTime.Now() into the Text every frame as year-month-day hour:minute:second.
 */
using UnityEngine;
using UnityEngine.UI;
using Network.WebSocket;

namespace Network.WebSocket
{
	/// <summary>
	/// ServerDateTimeを表示する時計
	/// </summary>
	class ServerClock : MonoBehaviour{

		[SerializeField]
		private Text clock;

		private void Update()
		{
			clock.text = ServerDateTime.Now().ToString("yyyy-MM-dd HH:mm:ss");
		}
	}

}
