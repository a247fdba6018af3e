using System.Collections.Generic;
using System.Reflection;
using Main;
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The home scene's view stack (MainControl) with views of the game's own base class.
[Collection("Engine")]
public class HomeTests
{
	public class RecordingView : MainContentView
	{
		public List<string> log = new List<string>();
		public bool useArgs;
		public int cardIdSeen;

		public override bool UseMainArgs()
		{
			return useArgs;
		}

		public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
		{
			cardIdSeen = MainControl.Instance.Args().CardId;
			log.Add("BeforeDisplay");
			return base.BeforeDisplay(preview);
		}

		public override void BeforeDisplayOnBack(MainContentView preview)
		{
			log.Add("BeforeDisplayOnBack:" + preview.name);
			base.BeforeDisplayOnBack(preview);
		}

		public override UniRx.IObservable<bool> OnBackButton(MainContentView preview)
		{
			log.Add("OnBackButton:" + (preview != null ? preview.name : "none"));
			return base.OnBackButton(preview);
		}
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
	}

	// The part of the home scene the view stack touches: MainControl, the footer (its button panel
	// tween and competition badge) and the player header; the engine fills the rest with blanks.
	static void HomeScene(Scene scene)
	{
		var main = new GameObject("Main");
		main.AddComponent<Canvas>();
		var control = main.AddComponent<MainControl>();
		var footer = Child<FooterMenu>(main, "FooterMenu");
		Set(footer, "buttonsPanel", Child<uTools.uTweenAlpha>(footer.gameObject, "buttonsPanel").gameObject);
		Set(footer, "imageJoinCompetition", Child<Main.Competition.CompeProgressImage>(footer.gameObject, "imageJoinCompetition"));
		var profile = Child<ProfileControl>(main, "ProfileControl");
		Set(profile, "playerInfo", Child<PlayerInfo>(profile.gameObject, "PlayerInfo"));
		Set(control, "profileControl", profile);
		s_list = Child<RecordingView>(main, "CardList");
		s_detail = Child<RecordingView>(main, "CardDetail");
		s_detail.useArgs = true;
	}

	static RecordingView s_list, s_detail;

	[Fact]
	public void ViewIsShownStackedAndBackedOutOf()
	{
		EngineHost.Reset();
		EngineHost.RegisterScene("Home", 1, HomeScene);
		SceneManager.LoadScene("Home");
		EngineHost.Step(2);
		RecordingView list = s_list, detail = s_detail;
		foreach (var view in new[] { list, detail })
		{
			var v = view;
			v.OnViewGo.AddListener(() => v.log.Add("OnViewGo"));
			v.OnViewComplate.AddListener(() => v.log.Add("OnViewComplate"));
			v.OnViewBack.AddListener(() => v.log.Add("OnViewBack"));
		}
		Assert.False(list.gameObject.activeSelf);

		list.Show();
		Assert.Same(list, MainControl.Instance.CurrentView);
		Assert.True(list.IsVisible);
		Assert.Equal(new[] { "BeforeDisplay", "OnViewGo", "OnViewComplate" }, list.log);

		MainControl.Instance.Args().CardId = 120001;
		detail.Show();
		Assert.Same(detail, MainControl.Instance.CurrentView);
		Assert.Equal(120001, detail.cardIdSeen);
		Assert.False(list.gameObject.activeSelf);
		Assert.True(detail.gameObject.activeSelf);

		MainControl.Instance.OnClickBackButton();
		Assert.Same(list, MainControl.Instance.CurrentView);
		Assert.Equal("OnBackButton:CardList", detail.log[detail.log.Count - 1]);
		Assert.Contains("BeforeDisplayOnBack:CardDetail", list.log);
		Assert.Equal("OnViewBack", list.log[list.log.Count - 2]);
		Assert.True(list.gameObject.activeSelf);
		Assert.False(detail.gameObject.activeSelf);
		Assert.False(detail.IsVisible);
	}
}
