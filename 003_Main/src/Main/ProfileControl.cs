using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Main.CacheData;

namespace Main
{
	/// <summary>
	/// The player header at the top of the home screens (PlayerInfo) and the tracking number shown
	/// until the player has logged in. Views with hideTopProfile hide it.
	/// </summary>
	public class ProfileControl : Singleton<ProfileControl>
	{
		[SerializeField] private PlayerInfo playerInfo;
		[SerializeField] private GameObject trackingNumber;

		private bool isVisible = false;

		/// <summary>Called by MainControl.Start before any control is initialised: starts hidden.</summary>
		public void BeforeInit()
		{
			SetVisible(false);
			HideTrackingNumber();
		}

		/// <summary>Called by MainControl.init: shows the player's values when already logged in.</summary>
		public void Init()
		{
			if (ObservableUserData.User != null)
			{
				playerInfo.UpdateView();
			}
		}

		public bool IsVisible()
		{
			return isVisible;
		}

		public void SetVisible(bool visible)
		{
			isVisible = visible;
			playerInfo.gameObject.SetActive(visible);
			if (visible)
			{
				playerInfo.UpdateView();
			}
		}

		public PlayerInfo PlayerInfo()
		{
			return playerInfo;
		}

		/// <summary>Shows the tracking number (a label of the scene) while the player is not logged in.</summary>
		public void ShowTrackingNumber()
		{
			trackingNumber.SetActive(true);
		}

		public void HideTrackingNumber()
		{
			trackingNumber.SetActive(false);
		}
	}

	/// <summary>The player header: icon, name, level, battle rank and money of the logged-in player.</summary>
	public class PlayerInfo : MonoBehaviour
	{
		[SerializeField] private Image imgIcon;
		[SerializeField] private Image imgRank;
		[SerializeField] private Text txtName;
		[SerializeField] private Text txtLevel;
		[SerializeField] private Text txtMoney;
		[SerializeField] private GameObject imgPrime;

		/// <summary>Shows the values of ObservableUserData.User; nothing changes before login.</summary>
		public void UpdateView()
		{
			var user = ObservableUserData.User;
			if (user == null)
			{
				return;
			}
			txtName.text = user.Name();
			txtLevel.text = user.Level().ToString();
			txtMoney.text = user.Money().ToString();
			imgPrime.SetActive(user.IsPrime());
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(user.IconPath(), true).Subscribe(s => imgIcon.sprite = s);
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(user.battleRank.RankPath(), true).Subscribe(s => imgRank.sprite = s);
		}
	}
}
