using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UniRx;
using uTools;

namespace Main.Common
{
	/// <summary>
	/// How a view enters or leaves the screen. FOWARD_* while going deeper (MainControl.ForwardView),
	/// BACKWARD_* while going back (MainControl.BackwardView).
	/// </summary>
	public enum FadeType
	{
		FOWARD_IN,
		FOWARD_OUT,
		BACKWARD_IN,
		BACKWARD_OUT,
		NUM,
	}

	/// <summary>
	/// The footer tabs, in the order of FooterMenu's button and top-view lists.
	/// </summary>
	public enum MenuMode
	{
		HOME = 0,
		BATTLE = 1,
		HERO = 2,
		CARD = 3,
		GACHA = 4,
	}

	/// <summary>
	/// A screen that MainControl can show on its view stack. Show pushes the current view and shows
	/// this one, ShowNoStack replaces the current view, Back goes back to the view under it.
	/// MainControl asks BeforeDisplay (may refuse with false) before showing, OnBackButton before
	/// leaving, and BeforeDisplayOnBack when the view is shown again from the stack.
	/// </summary>
	public class MainContentView : MonoBehaviour
	{
		/// <summary>Tween groups: 0 default, 1 forward between tabs, 2 backward between tabs, 3 home to or from a tab.</summary>
		public const int TWEEN_GROUP_NUM = 4;

		/// <summary>The footer and back button are hidden while this view is shown (back is refused unless BtnBack2BtnOther).</summary>
		public bool hideBackButton = false;
		/// <summary>The player profile header is hidden while this view is shown.</summary>
		public bool hideTopProfile = false;
		/// <summary>The "close all" button is hidden while this view is shown.</summary>
		public bool hideCloseAllButton = false;
		/// <summary>Back is still allowed with hideBackButton (the view has its own back button).</summary>
		public bool BtnBack2BtnOther = false;

		/// <summary>A banner view shown and hidden together with this view.</summary>
		public MainContentView withBanner;

		/// <summary>Raised when the view starts to come in (forward or back).</summary>
		public UnityEvent OnViewGo = new UnityEvent();
		/// <summary>Raised when the view has come in and its tweens have finished.</summary>
		public UnityEvent OnViewComplate = new UnityEvent();
		/// <summary>Raised when the view is shown again by going back to it.</summary>
		public UnityEvent OnViewBack = new UnityEvent();

		/// <summary>The view's tweens by tween group (uTweener.tweenGroup), collected on Awake.</summary>
		protected List<uTweener>[] tweener;

		private int currentTweenGroup = 0;
		private bool isVisible = false;
		private bool visibilitySet = false;
		private Coroutine tweenCoroutine;

		public bool IsVisible
		{
			get { return isVisible; }
		}

		protected virtual void Awake()
		{
			tweener = new List<uTweener>[TWEEN_GROUP_NUM];
			for (int i = 0; i < TWEEN_GROUP_NUM; i++)
			{
				tweener[i] = new List<uTweener>();
			}
			foreach (var tw in GetComponents<uTweener>())
			{
				int group = (tw.tweenGroup >= 0 && tw.tweenGroup < TWEEN_GROUP_NUM) ? tw.tweenGroup : 0;
				tweener[group].Add(tw);
				tw.enabled = false;
			}
		}

		/// <summary>
		/// A view that has not been shown yet is hidden once its own Start has run, so the scene can
		/// keep every view active and let them subscribe in Start.
		/// </summary>
		protected virtual void Start()
		{
			if (!visibilitySet)
			{
				SetVisible(false);
			}
		}

		#region navigation
		/// <summary>Shows this view and keeps the current one on the stack.</summary>
		public void Show()
		{
			Singleton<MainControl>.Instance.ShowContentView(this);
		}

		/// <summary>Shows this view in place of the current one, which is not kept on the stack.</summary>
		public void ShowNoStack()
		{
			Singleton<MainControl>.Instance.ShowContentViewNoStack(this);
		}

		/// <summary>Goes back as the back button does.</summary>
		public void Back()
		{
			Singleton<MainControl>.Instance.OnClickBackButton();
		}

		/// <summary>Hides (true) or shows again (false) the view while a window covers it; the stack is unchanged.</summary>
		public virtual void Hide(bool hide = true)
		{
			gameObject.SetActive(!hide && isVisible);
		}
		#endregion

		#region called by MainControl
		/// <summary>Whether MainControl must wait for MainViewArgs.OnReady before BeforeDisplay.</summary>
		public virtual bool UseMainArgs()
		{
			return false;
		}

		/// <summary>Prepares the view; false keeps the current view.</summary>
		public virtual UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			return Observable.Return(true);
		}

		/// <summary>Called on the view that is shown again from the stack; preview is the view being left.</summary>
		public virtual void BeforeDisplayOnBack(MainContentView preview)
		{
		}

		/// <summary>Asked before leaving; preview is the view that will be shown (null when none). false stays.</summary>
		public virtual UniRx.IObservable<bool> OnBackButton(MainContentView preview)
		{
			return Observable.Return(true);
		}

		/// <summary>Called after OnBackButton agreed, before the previous view is shown.</summary>
		public virtual void OnBackPrev()
		{
		}

		/// <summary>Called when the view already shown is shown again.</summary>
		public virtual void OnSameViewGo()
		{
		}

		/// <summary>The socket connection state changed while this view is shown.</summary>
		public virtual void OnConnect(bool connect)
		{
		}
		#endregion

		#region visibility and tweens
		/// <summary>Selects the tween group used by the next transition of this view and of its banner.</summary>
		public void SetTweenGroupWithBannar(int group)
		{
			currentTweenGroup = group;
			if (withBanner != null)
			{
				withBanner.currentTweenGroup = group;
			}
		}

		public virtual void SetVisible(bool visible)
		{
			visibilitySet = true;
			isVisible = visible;
			gameObject.SetActive(visible);
		}

		/// <summary>
		/// Comes in (FOWARD_IN, BACKWARD_IN) or goes out (FOWARD_OUT, BACKWARD_OUT): plays the
		/// selected tween group forward or in reverse. Coming in raises OnViewGo at once (and
		/// OnViewBack when going back), then OnViewComplate when the tweens have finished. Going out
		/// hides the object when the tweens have finished.
		/// </summary>
		public virtual void SetVisible(FadeType fadeType)
		{
			bool comeIn = (fadeType == FadeType.FOWARD_IN || fadeType == FadeType.BACKWARD_IN);
			if (tweenCoroutine != null)
			{
				StopCoroutine(tweenCoroutine);
				tweenCoroutine = null;
			}

			if (comeIn)
			{
				SetVisible(true);
				OnViewGo.Invoke();
				if (fadeType == FadeType.BACKWARD_IN)
				{
					OnViewBack.Invoke();
				}
			}
			else
			{
				visibilitySet = true;
				isVisible = false;
			}

			List<uTweener> tweens = PlayTweens(comeIn ? PlayDirection.Forward : PlayDirection.Reverse);
			if (!gameObject.activeInHierarchy)
			{
				OnTransitionEnd(comeIn);
			}
			else
			{
				tweenCoroutine = StartCoroutine(WaitTweens(tweens, comeIn));
			}
		}

		private List<uTweener> PlayTweens(PlayDirection direction)
		{
			int group = currentTweenGroup;
			currentTweenGroup = 0;
			List<uTweener> list = new List<uTweener>();
			if (tweener == null || !gameObject.activeSelf)
			{
				return list;
			}
			list.AddRange(tweener[group]);
			if (list.Count == 0 && group != 0)
			{
				list.AddRange(tweener[0]);
			}
			foreach (var tw in list)
			{
				tw.RePlayCustom(direction);
			}
			return list;
		}

		private IEnumerator WaitTweens(List<uTweener> tweens, bool comeIn)
		{
			// A transition ends a frame later at the earliest, even with no tweens: a view opened
			// from another's OnViewComplate then comes after it.
			do
			{
				yield return null;
			}
			while (tweens.Exists(tw => tw.enabled));
			tweenCoroutine = null;
			OnTransitionEnd(comeIn);
		}

		private void OnTransitionEnd(bool comeIn)
		{
			if (comeIn)
			{
				OnViewComplate.Invoke();
			}
			else if (!isVisible)
			{
				gameObject.SetActive(false);
			}
		}
		#endregion
	}

	/// <summary>
	/// Values handed from one view to the next (MainControl.Args()). The caller sets them before
	/// Show; they keep their value until set again. Clear starts a new navigation, and OnReady
	/// reports when the values for it may be read.
	/// </summary>
	public class MainViewArgs
	{
		public MenuMode MenuMode = MenuMode.HOME;
		public BattleViewMode BattleViewMode;
		public RankMatchMode RankMatchMode;
		/// <summary>The timeline is shown read-only (follow and reply buttons off).</summary>
		public bool TimeLineViewMode;

		public int ArenaId;
		public int ArenaRoomId;
		public bool ArenaRoomHost;
		public bool ArenaRoomMatch;
		public int CustomRoomId;
		public bool CustomRoomHost;
		public bool JoinRoomAsAudience;
		public int StageId;
		public bool UseOfficialBattleRegulation;
		public bool UseOfficialBattleRegulationCompe;
		public bool CompeNeedReconnect;
		/// <summary>Guilds found dissolved; left out of later guild info lookups.</summary>
		public List<int> DissolvedGuildId = new List<int>();

		public int HeroId;
		public int VariationNo;
		public int DeckIndex;
		public int CardId;
		public int ConfirmHeroId;
		public int ConfirmpVariationNo;
		public int PhraseId;
		public int SingleHeroId;
		public int SingleChallengeNo;

		public int GachaCardIndex;
		public bool ShowCardImage;
		public bool HideCardImage;
		public message.ReqPlayCardGacha ReqPlayCardGacha;
		public message.ResPlayCardGacha ResPlayCardGacha;
		public message.ResPlayHeroGacha ResPlayHeroGacha;

		private AsyncSubject<Unit> ready;

		/// <summary>Starts a new navigation: the values set so far are the ones for it.</summary>
		public void Clear()
		{
			ready = new AsyncSubject<Unit>();
			ready.OnNext(Unit.Default);
			ready.OnCompleted();
		}

		/// <summary>Emits once the values of the current navigation are ready.</summary>
		public UniRx.IObservable<Unit> OnReady()
		{
			if (ready == null)
			{
				Clear();
			}
			return ready;
		}
	}

	/// <summary>A screen that is not a MainContentView but takes part in MainControl's start (BeforeInit).</summary>
	public interface MainViewIF
	{
	}
}
