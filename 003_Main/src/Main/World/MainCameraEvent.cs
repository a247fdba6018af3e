/*
 * Turns camera event messages into hero visibility: "IN" and "IN_Start" show the hero, "OUT" and
 * "OUT_End" hide it, and other messages are ignored.
 */
namespace Main.World
{
	using UnityEngine;

	public class MainCameraEvent : MonoBehaviour
	{
		public void OnEvent(string message)
		{
			if (message != null)
			{
				switch (message)
				{
				case "IN":
				case "IN_Start":
					this.SetHeroDrawEnable(true);
					break;
				case "OUT":
				case "OUT_End":
					this.SetHeroDrawEnable(false);
					break;
				}
			}
		}

		private void SetHeroDrawEnable(bool enable)
		{
			// Does nothing while MainControl.IsValid is false.
			if (Singleton<MainControl>.IsValid)
			{
				Singleton<MainControl>.Instance.HeroManager.ChangeHeroVisibility(enable);
			}
		}
	}
}
