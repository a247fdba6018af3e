using UnityEngine;
using UniRx;

namespace Network.WebSocket
{
	/// <summary>
	/// Initialises ObservableSocket on Start and destroys it when the application quits.
	/// </summary>
	class ObservableSocketManager : Singleton<ObservableSocketManager>
	{
		private void Start()
		{
			ObservableSocket.Init();
		}

		void OnApplicationQuit()
		{
			ObservableSocket.Destroy();
		}
	}
}
