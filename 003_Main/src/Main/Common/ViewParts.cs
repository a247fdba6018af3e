using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Main.Common
{
	/// <summary>Waits (in a coroutine) until the animator's current state on a layer has played to its end.</summary>
	public class WaitAnimation : CustomYieldInstruction
	{
		private readonly Animator animator;
		private readonly int layerIndex;

		public WaitAnimation(Animator aAnimator, int aLayerIndex)
		{
			animator = aAnimator;
			layerIndex = aLayerIndex;
		}

		public override bool keepWaiting
		{
			get
			{
				if (animator == null || !animator.isActiveAndEnabled)
				{
					return false;
				}
				return animator.GetCurrentAnimatorStateInfo(layerIndex).normalizedTime < 1f;
			}
		}
	}

	/// <summary>One line of a StringListPanel.</summary>
	public class StringListPanelComponent : FixedListPanelComponent<string>
	{
		[SerializeField] private Text text;

		public override void SetData(string item)
		{
			Item = item;
			text.text = item;
		}
	}

	/// <summary>A list of text lines.</summary>
	public class StringListPanel : NomalListPanel<StringListPanelComponent, string>
	{
	}
}

namespace Main.Windows
{
	/// <summary>A window WindowsManager can ask whether it is open and close.</summary>
	public interface IOpenClose
	{
		bool IsOpen();
		void Close();
	}
}

namespace Main
{
	/// <summary>The card detail page: the card of MainControl.Args().CardId with its parameters.</summary>
	public class CardInfoView : Main.Common.MainContentView
	{
		[SerializeField] private Main.Common.CardParamPanel cardParamPanel;

		public int CardId { get; private set; }

		public override UniRx.IObservable<bool> BeforeDisplay(Main.Common.MainContentView preview)
		{
			CardId = Singleton<MainControl>.Instance.Args().CardId;
			return Main.CacheData.ObservableUserData.GetCard().Select(_ =>
			{
				var info = Main.CacheData.ObservableUserData.Card.Get(CardId);
				if (info == null)
				{
					return false;
				}
				if (cardParamPanel.GetOpendCardId() != CardId)
				{
					cardParamPanel.Show(info, -1);
				}
				return true;
			});
		}
	}
}

namespace Main.Competition
{
	/// <summary>Helpers on server errors met on the competition screens.</summary>
	public static class ResultException_Extensions
	{
		/// <summary>The competition room no longer exists (deleted or dissolved).</summary>
		public static bool IsRoomDeletedError(this Network.WebSocket.ResultException aException)
		{
			return aException != null && aException.Result() == packet.Result.COMPETITION_INTERNAL_WAR_NOT_EXIST;
		}
	}
}
