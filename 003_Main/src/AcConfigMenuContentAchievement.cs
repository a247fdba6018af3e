/*
 * Config entry for the platform achievements screen, shown only while MainControl is valid and the
 * saved login type is Google. Pressing its button blocks input and authenticates if needed. It
 * then unlocks achievements for missions the server reports as completed, opens the achievement UI
 * and unblocks. The icon sprite is loaded lazily, on the first Open that finds it unset.
 */
using System;
using System.Collections;
using System.Linq;
using Main;
using message;
using Network.WebSocket;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Windows.Plugins.Flow;

public class AcConfigMenuContentAchievement : AcConfigMenuContentBase
{
	[SerializeField]
	private Image m_IconAndroid;

	[SerializeField]
	private Image m_IconIOS;

	private AcConfigMenuContentEnable m_ConfigMenuContentEnable;

	protected override void _onStart()
	{
		base._onStart();
		if (m_IconAndroid != null)
		{
			m_IconAndroid.gameObject.SetActive(IsVisible());
		}
		if (m_IconIOS != null)
		{
			m_IconIOS.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Returns false whenever MainControl is not valid, regardless of the saved login type.
	/// </summary>
	public override bool IsVisible()
	{
		if (!Singleton<MainControl>.IsValid)
		{
			return false;
		}
		return AcHspData.LoadLoginType() == EHspLoginType.Google;
	}

	public override void Open()
	{
		base.Open();
		bool isVisible = IsVisible();
		gameObject.SetActive(isVisible);
		if (isVisible && m_IconAndroid.sprite == null)
		{
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Icon/games_achievements_green", true).Subscribe(delegate(Sprite sprite)
			{
				m_IconAndroid.sprite = sprite;
			});
		}
	}

	public void Show()
	{
		bool isVisible = IsVisible();
		gameObject.SetActive(isVisible);
	}

	/// <summary>
	/// OnComplete releases the blocking set below on both the success and the failure branch, so
	/// every path must reach it once.
	/// </summary>
	public void OnButton()
	{
		Action<bool> OnComplete = delegate(bool isShowAchievement)
		{
			if (isShowAchievement)
			{
				StartCoroutine(ShowAchievement());
			}
			else
			{
				Singleton<MainControl>.Instance.ShowInfomationDialog(AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_ERROR), AcMasterDataText.GetText(TEXT_ID_MAIN.TX_ACHIEVEMENT_MSG_01), null, null);
			}
			Singleton<MainControl>.Instance.SetBlocking(false);
		};
		Singleton<MainControl>.Instance.SetBlocking(true);
		if (AcAchievementManager.IsAuthenticated)
		{
			CheckCompleteMission(delegate
			{
				OnComplete(true);
			});
		}
		else
		{
			AcAchievementManager.Authenticate(delegate(bool success)
			{
				if (success)
				{
					AcSave.SaveIsShowGameCenterLogin(false);
					CheckCompleteMission(delegate
					{
						OnComplete(true);
					});
				}
				else
				{
					OnComplete(false);
				}
			});
		}
	}

	/// <summary>
	/// Unlocks every mission-type achievement whose targetId appears among the completed missions;
	/// for example, completed mission ids 3 and 7 with achievement targets 3 and 5 unlock only the
	/// target 3 achievement.
	/// </summary>
	private void CheckCompleteMission(Action onComplete)
	{
		ReqGetMissionList request = new ReqGetMissionList();
		request.completed = true;
		ObservableSocket.Request(request).Subscribe(delegate(ResGetMissionList res)
		{
			var missions = res.mission;
			var achievements = AcAchievementManager.GetAchievementData(AcAchievementManager.AchievementType.Mission);
			var completedAchievements = achievements.Where(i => missions.Any(m => m.missionId == i.targetId)).ToList();
			foreach (var completedAchievement in completedAchievements)
			{
				AcAchievementManager.UnlockAchievement(completedAchievement);
			}
		}, delegate(Exception e)
		{
			// onComplete runs on error as well as on normal completion, so the caller's blocking
			// is released either way.
			onComplete();
		}, onComplete);
	}

	private IEnumerator ShowAchievement()
	{
		yield return 0;
		AcAchievementManager.ShowAchievement();
		// Polls once per frame until authentication is lost; the save below then records true.
		while (AcAchievementManager.IsAuthenticated)
		{
			yield return 0;
		}
		if (!AcAchievementManager.IsAuthenticated)
		{
			AcSave.SaveIsShowGameCenterLogin(true);
		}
		else
		{
			AcSave.SaveIsShowGameCenterLogin(false);
		}
	}
}
