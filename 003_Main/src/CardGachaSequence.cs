/*
 * Runs the card gacha presentation around the home screen hero. The idle coroutine covers the
 * screen with a flash, makes sure a hero model is linked, and builds a root object that parents
 * the camera, effects and environment. It then starts the asset loads and waits until all of them
 * report ready before starting the idle animation and camera loop. A rarity effect is chosen at
 * random from the drawn cards' highest star_max and thresholds in master data. An overlay camera
 * draws that effect over RareEffectRect. The after coroutine plays the ending, undoes the idle
 * setup under a second flash and signals completion.
 */
using UnityEngine;
using System.Collections;
using UniRx;
using Main;
using CacheData = Main.CacheData;
using Main.World;
using Main.Zalvaza.HeroGacha;
using System.Collections.Generic;

/// <summary>
/// カードガチャ演出
/// </summary>
public class CardGachaSequence : GachaSequence
{
	/// <summary>
	/// Invoked after the setup calls but before the wait for assets, so listeners cannot assume the
	/// effects or environment exist yet.
	/// </summary>
	public UnityEngine.Events.UnityEvent OnIdleSequenceStarted;
	/// <summary>
	/// Invoked after all restoration, one frame before the flash is hidden and completion is
	/// published.
	/// </summary>
	public UnityEngine.Events.UnityEvent OnAfterSeqenceEnded;
	/// <summary>
	/// レアリティ演出が設定される矩形。
	/// </summary>
	public RectTransform RareEffectRect;
	/// <summary>
	/// 終了フェードのタイミング指定
	/// </summary>
	[Tooltip("終了フェードの開始トリガーの種類。")]
	public FadeTimingType EndingFadeTimingType;
	/// <summary>
	/// オフセット可能な秒指定
	/// </summary>
	[Tooltip("終了フェードの開始タイミングを変更する。(秒)(マイナスで早く、プラスで遅くなる）")]
	public float EndingFadeTimingOffset;

	/// <summary>
	/// 編集前のキャラクタのスケール。
	/// </summary>
	private Vector3 oldModelScale;
	/// <summary>
	/// カメラの開始アニメーション名。
	/// </summary>
	private string cameraIdleAnimationName = "ch_cam_anim_cardgacha_loop00";

	/// <summary>
	/// カメラの終了アニメーション名。
	/// </summary>
	private string cameraAfterAnimationName = "ch_cam_anim_cardgacha_00";

	/// <summary>
	/// キラキラのエフェクトのプリファブ名。
	/// </summary>
	private string effectPrefabName = "fx_gacha_card_01";

	/// <summary>
	/// 演出環境のプリファブ名。
	/// </summary>
	private string environmentPrefabName = "environment_gacha_card";

	/// <summary>
	/// 終了時に遷移するアニメーションのステートのハッシュ値。
	/// </summary>
	private int modelAfterAnimationHash;

	/// <summary>
	/// 演出環境のオブジェクト
	/// </summary>
	private GameObject environmentObject;

	/// <summary>
	/// キラキラのエフェクトのオブジェクト
	/// </summary>
	private GameObject effectObject;

	/// <summary>
	/// レアリティ演出のオブジェクト。
	/// </summary>
	private GameObject dynamicRareEffectObject;

	/// <summary>
	/// レアリティ演出の静的演出のオブジェクト。
	/// </summary>
	private GameObject staticRareEffectObject;

	/// <summary>
	/// レアリティ演出のTransfrom
	/// </summary>
	private Transform dynamicRareEffectTransform;

	/// <summary>
	/// レアリティ演出の静的演出のTransform
	/// </summary>
	private Transform staticRareEffectTransform;

	/// <summary>
	/// レアリティ演出を更新するときの矩形計算用のバッファ。
	/// </summary>
	private Vector3[] cornersBuffer = new Vector3[4];

	/// <summary>
	/// レアリティ演出の表示位置を更新するフラグ。
	/// </summary>
	private bool isRareEffectUpdatePosition;

	/// <summary>
	/// レアリティ演出の描画要のカメラ。
	/// </summary>
	private Camera overlayEffectCamera;

	/// <summary>
	/// レアリティ演出用のレイヤー名。
	/// </summary>
	private string overlayEffectLayerName = "UI_OverayEffect";

	/// <summary>
	/// Rootのキャンバスのキャッシュ。
	/// </summary>
	private Canvas uiCanvasCache;

	/// <summary>
	/// Guards against starting the idle coroutine twice; cleared at the end of the after coroutine,
	/// or when no hero model could be linked.
	/// </summary>
	bool isIdleSequenceStarted;
	/// <summary>
	/// Guards the after coroutine; cleared together with isIdleSequenceStarted once the sequence
	/// has finished.
	/// </summary>
	bool isAfterSequenceStarted;

	/// <summary>
	/// Set from the flash observable's callback and polled each frame, so it is reset before every
	/// ShowAndWaitEffect call.
	/// </summary>
	bool isTransitionEffectCopmlete;

	/// <summary>
	/// ホーム画面の触り演出がガチャ突入前に有効だったか。終了時に再び有効化するために使う。
	/// </summary>
	bool previousHomeHeroTouchAcntionEnabled;

	/// <summary>
	/// レアリティ演出の準備が出来ているか。
	/// </summary>
	private bool isRareEffectReady;

	/// <summary>
	/// オーバーレイエフェクトカメラを生成する。
	/// </summary>
	private void CreateOverlayEffectCamera()
	{
		// Parented under rootObject, so DestroyRootObject also removes this camera;
		// CreateRootObject must run first.
		GameObject overlayEffectCameraObject = new GameObject("UI Overlay Effect Camera");
		overlayEffectCameraObject.transform.SetParent(rootObject.transform, false);

		this.overlayEffectCamera = overlayEffectCameraObject.AddComponent<Camera>();
		// Orthographic with depth-only clearing, so the overlay layer is drawn over the earlier
		// cameras' colour output, and depth 2 orders it after cameras with a lower depth.
		this.overlayEffectCamera.orthographic = true;
		this.overlayEffectCamera.clearFlags = CameraClearFlags.Depth;
		this.overlayEffectCamera.depth = 2;
		this.overlayEffectCamera.cullingMask = 1 << LayerMask.NameToLayer(overlayEffectLayerName);
	}

	protected override IEnumerator IdleSequenceCoroutine()
	{
		// A second start while idle is running or already done returns at once until the after
		// coroutine resets the guard.
		if (isIdleSequenceStarted == true)
		{
			yield break;
		}

		isIdleSequenceStarted = true;
		isTransitionEffectCopmlete = false;

		// The screen is covered before any scene object changes, so the environment swap and model
		// setup happen out of view.
		Singleton<HomeTransitionEffect>.Instance.ShowAndWaitEffect(TransitionFlashDuration).Subscribe(_ =>
		{
			isTransitionEffectCopmlete = true;
		});
		while (isTransitionEffectCopmlete == false)
		{
			yield return null;
		}

		if (MainControl.IsValid)
		{
			// Later steps read GetLinkModel without a null check, so the model has to be loaded
			// first. An error also clears isLoading, and the sequence stops if no model is linked.
			if (Singleton<HeroManager>.Instance.GetLinkModel() == null)
			{
				// Falls back to the user's main hero, with that hero's costume number.
				int heroId = Main.CacheData.ObservableUserData.User.mainHeroId;
				var info = Main.CacheData.ObservableUserData.Hero.Get(heroId);

				bool isLoading = true;
				// Both the success and the error callbacks clear isLoading, so the wait below ends
				// even when the load fails.
				MainControl.Instance.HeroManager.ChangeModel(heroId, info.costumeNo).Subscribe(_ =>
				{
					isLoading = false;
				}, e => isLoading = false);

				while (isLoading == true)
				{
					yield return null;
				}

				if (Singleton<HeroManager>.Instance.GetLinkModel() == null)
				{
					// Uncovers the screen and clears the guard so that a later start can retry.
					Singleton<HomeTransitionEffect>.Instance.HideEffect(TransitionFlashDuration);
					isIdleSequenceStarted = false;
					yield break;
				}
			}

			MainControl.Instance.HeroManager.ChangeHeroVisibility(true);
		}

		// The root must exist first because the camera, the overlay camera and every loaded object
		// are parented to it; the next call replaces RootPosition and RootRotation with the
		// model's pose.
		CreateRootObject();
		MoveAndRotateRootObjectToHomeModel();
		CreateOverlayEffectCamera();
		EnableSequenceCamera();
		// Forces scale one; the saved value is put back by RestoreModelScale in the after
		// coroutine.
		BackupAndNormalizeModelScale();
		// Reads the components of the linked model immediately, so it must precede
		// SetAnimatorTrigger and IsModelReady.
		CreateModelAsync();
		// The previous state is kept so the after coroutine can restore it.
		previousHomeHeroTouchAcntionEnabled = this.SetHomeHeroTouchActionEnabled(false);
		LoadCameraAnimationAsync(cameraIdleAnimationName);
		// Both clips are loaded up front so the after coroutine can crossfade without a load.
		LoadCameraAnimationAsync(cameraAfterAnimationName);
		LoadAndCreateEffectAsync();
		LoadAndCreateRareEffectAsync();
		LoadAndCreateEnvironmentAsync();
		// Cached once for UpdateRareEffectPosition, which runs every frame.
		uiCanvasCache = RareEffectRect.GetComponentInParent<Canvas>();
		// Changes the global Time.timeScale until RestoreTimeScale runs in the after coroutine.
		ApplyInspectorTimeScale();
		DisableBackgroundParticle();
		if (OnIdleSequenceStarted != null)
		{
			OnIdleSequenceStarted.Invoke();
		}

		// There is no timeout, so all six loads must finish before the idle presentation starts.
		while (
			IsModelReady() == false ||
			IsCameraAnimationReady(cameraIdleAnimationName) == false ||
			IsCameraAnimationReady(cameraAfterAnimationName) == false ||
			IsEffectReady() == false ||
			IsRareEffectReady() == false ||
			IsEnvironmentReady() == false
		)
		{
			yield return null;
		}

		// Home scenery is hidden and the gacha environment is shown while the flash still covers
		// the screen.
		SetHomeEnvironmentActive(false);
		environmentObject.SetActive(true);
		SetAnimatorTrigger("GachaIdleTrigger");
		PlayCameraAnimation(cameraIdleAnimationName);
		// Does nothing when no rarity effect was chosen.
		ShowStaticRareEffect();
		// Waits one frame so that the new setup has rendered before the flash is hidden.
		yield return null;

		Singleton<HomeTransitionEffect>.Instance.HideEffect(TransitionFlashDuration);
	}

	protected override IEnumerator AfterSequenceCoroutine()
	{
		if (isAfterSequenceStarted == true)
		{
			yield break;
		}

		isAfterSequenceStarted = true;

		// 終了アニメーションに入る。
		SetAnimatorTrigger("GachaAfterTrigger");
		// Blends from the idle loop, which PlayCameraAnimation started, into the ending clip.
		CrossFadeCameraAnimation(cameraAfterAnimationName);
		// Example: Slow with a 4.0 s camera clip, a 3.5 s model state and an offset of -0.5 gives
		// a 3.5 s wait; WaitForSeconds is scaled by the inspector TimeScale, which is still
		// applied here.
		var waitTime = new WaitForSeconds(base.GetWaitingTimeForFade(EndingFadeTimingType, cameraAfterAnimationName, modelAfterAnimationHash) + EndingFadeTimingOffset);
		yield return waitTime;

		// Reset so the poll below waits for this second flash and not for the idle one.
		isTransitionEffectCopmlete = false;

		Singleton<HomeTransitionEffect>.Instance.ShowAndWaitEffect(TransitionFlashDuration).Subscribe(_ =>
		{
			isTransitionEffectCopmlete = true;
		});
		while (isTransitionEffectCopmlete == false)
		{
			yield return null;
		}

		// 終了処理
		SetAnimatorTrigger("IdleTrigger");
		// Runs before DestroyRootObject because the camera is a child of the root and would be
		// destroyed with it if it were not reparented back first.
		DisableSequenceCamera();

		// The effects are children of the root anyway; this also clears the references that
		// ShowStaticRareEffect and Update check.
		DestoryRareEffect();
		DestroyRootObject();
		RestoreModelScale();
		RestoreTimeScale();
		SetHomeHeroTouchActionEnabled(previousHomeHeroTouchAcntionEnabled);
		RestoreBackgroudParticle();

		if (MainControl.IsValid)
		{
			// Hides the hero that the idle coroutine made visible.
			MainControl.Instance.HeroManager.ChangeHeroVisibility(false);
		}

		SetHomeEnvironmentActive(true);
		if (OnAfterSeqenceEnded != null)
		{
			OnAfterSeqenceEnded.Invoke();
		}

		// One frame lets the restored home screen render under the flash before it is hidden.
		yield return null;

		Singleton<HomeTransitionEffect>.Instance.HideEffect(TransitionFlashDuration);

		// Both guards are cleared together so a new idle/after pair can run on this component.
		isIdleSequenceStarted = false;
		isAfterSequenceStarted = false;

		sequenceComponeteSubject.OnNext(Unit.Default);
		// After OnCompleted the subject delivers no further OnNext, so a repeat run on the same
		// component gives subscribers nothing new.
		sequenceComponeteSubject.OnCompleted();
	}

	/// <summary>
	/// モデルの生成。
	/// </summary>
	protected override void CreateModelAsync()
	{
		// ホーム画面のビヘイビアがInstantiateされるまでは使えないので注意
		this.modelTimelineHandler = Singleton<HeroManager>.Instance.GetLinkModel().InstancedGameObject.GetComponent<AcHeroHomeTimelineHandler>();
		// Requires a linked model; IdleSequenceCoroutine ensures one before calling this.
		this.modelAnimator = Singleton<HeroManager>.Instance.GetLinkModel().InstancedGameObject.GetComponent<Animator>();
		this.baseLayerIndex = this.modelAnimator.GetLayerIndex("Base Layer");
		// Hash of the ending state, used by GetWaitingTimeForFade and the Model and Slow/Fast
		// timings.
		this.modelAfterAnimationHash = Animator.StringToHash("GachaAfter");
	}

	/// <summary>
	/// ルートオブジェクトをモデルの位置と回転に合わせる。
	/// </summary>
	private void MoveAndRotateRootObjectToHomeModel()
	{
		var model = Singleton<HeroManager>.Instance.GetLinkModel();
		// Without a model the root keeps the RootPosition and RootRotation defaults.
		if (model != null)
		{
			rootObject.transform.position = model.transform.position;
			rootObject.transform.rotation = model.transform.rotation;
		}
	}

	/// <summary>
	/// ホーム画面のキャラの触り演出の有効無効を設定する。
	/// </summary>
	/// <returns>演出切替後に以前の有効無効を返す。</returns>
	private bool SetHomeHeroTouchActionEnabled(bool isEnabled)
	{
		// 注意 触り演出は複数の方法で無効にされうるので意図通りに動かない場合がある。
		bool oldIsEnabled = false;
		// Without a HeroEventHandler nothing changes and false is returned, so restoring later
		// passes false to a model with no handler.
		var heroEventHandler = Singleton<HeroManager>.Instance.GetLinkModel().GetComponent<HeroEventHandler>();
		if (heroEventHandler != null)
		{
			oldIsEnabled = heroEventHandler.IsEnabled;
			heroEventHandler.IsEnabled = isEnabled;
		}

		return oldIsEnabled;
	}

	/// <summary>
	/// 編集する前のモデルの大きさを保存し、編集可能なサイズにする。
	/// </summary>
	private void BackupAndNormalizeModelScale()
	{
		// Example: a model at 0.8 plays the sequence at 1.0 and is set back to 0.8 afterwards.
		oldModelScale = Singleton<HeroManager>.Instance.GetLinkModel().transform.localScale;
		Singleton<HeroManager>.Instance.GetLinkModel().transform.localScale = Vector3.one;
	}

	/// <summary>
	/// 退避したモデルの大きさを戻す。
	/// </summary>
	private void RestoreModelScale()
	{
		Singleton<HeroManager>.Instance.GetLinkModel().transform.localScale = oldModelScale;
	}

	/// <summary>
	/// エフェクトの読み込みと生成。
	/// </summary>
	private void LoadAndCreateEffectAsync()
	{
		LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject>((string)(StringBufferTemporary.Sbt.i + "Fx/fx_gacha_pack/" + effectPrefabName)).Subscribe(prefab =>
		{
			// effectObject is only set here, so IsEffectReady turns true when the instance exists.
			effectObject = GameObject.Instantiate(prefab);
			effectObject.transform.SetParent(rootObject.transform, false);
		});
	}

	/// <summary>
	/// 演出環境の読み込みと生成。
	/// </summary>
	private void LoadAndCreateEnvironmentAsync()
	{
		LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject>((string)(StringBufferTemporary.Sbt.i + "Fx/fx_gacha_pack/" + environmentPrefabName)).Subscribe(prefab =>
		{
			environmentObject = GameObject.Instantiate(prefab);
			environmentObject.transform.SetParent(rootObject.transform, false);
			// Kept inactive until the idle coroutine has finished waiting, so it appears only
			// under the flash.
			environmentObject.SetActive(false);
		});
	}

	/// <summary>
	/// 演出環境の読み込み完了判定。
	/// </summary>
	private bool IsEnvironmentReady()
	{
		return environmentObject != null;
	}

	/// <summary>
	/// エフェクトの読み込み完了判定。
	/// </summary>
	private bool IsEffectReady()
	{
		return (effectObject != null);
	}

	private void LoadAndCreateRareEffectAsync()
	{
		// Reset so the idle wait covers this run's choice and load.
		isRareEffectReady = false;

		Observable.WhenAll(
			Main.CacheData.ObservableMasterData.Load<AcMasterDataAll>(),
			Main.CacheData.ObservableMasterData.Load<AcMasterDataCard>()
		).Subscribe(_ =>
		{
			// Starts at 1, so an empty forEffect list counts as level 1.
			int maxCardRareLevel = 1;

			// それぞれの星がもつ最大値の中で一番大きい値
			MainControl.Instance.Args().ResPlayCardGacha.forEffect.ForEach(card =>
			{
				var cardMaster = AcMasterDataCard.Instance.GetRecordById(card.cardId);
				int starMax = cardMaster.star_max;

				if (starMax > maxCardRareLevel)
				{
					maxCardRareLevel = starMax;
				}
			});

			// Example: thresholds 3 and 5 with ratios 0.5 and 0.2; a best card of 5 rolls 20% for
			// tier 03 and, if that misses, a fresh 50% roll for tier 02; a best card of 4 gets
			// only the 50% roll; a best card of 2 gets no effect.
			int minRareCardLevel = (int)AcMasterDataAll.GetById("HOME_CARD_GACHA_EFFECT_THRESHOLD").param1;
			int maxRareCardLevel = (int)AcMasterDataAll.GetById("HOME_CARD_GACHA_EFFECT_THRESHOLD").param2;
			float minRareProbability = AcMasterDataAll.GetById("HOME_CARD_GACHA_EFFECT_RATIO").param1;
			float maxRareProbability = AcMasterDataAll.GetById("HOME_CARD_GACHA_EFFECT_RATIO").param2;

			string dynamicRareEffectName = null;
			string staticRareEffectName = null;

			// ランダムで高レアを当てる
			if (maxCardRareLevel >= maxRareCardLevel && Random.value <= maxRareProbability)
			{
				dynamicRareEffectName = "fx_gacha_card_rare_03";
				staticRareEffectName = "fx_gacha_card_hope_03";
			}

			// ランダムで中レアを当てる
			if (string.IsNullOrEmpty(dynamicRareEffectName) && maxCardRareLevel >= minRareCardLevel && Random.value <= minRareProbability)
			{
				dynamicRareEffectName = "fx_gacha_card_rare_02";
				staticRareEffectName = "fx_gacha_card_hope_02";
			}

			// レアリティ演出が無いときは生成しない。
			if (string.IsNullOrEmpty(dynamicRareEffectName) == true)
			{
				// With no effect chosen, the objects stay null and position tracking is not
				// enabled.
				isRareEffectReady = true;
				return;
			}

			// SelectMany chains the static load after the dynamic one, so the static prefab is
			// loaded even when the dynamic one is null.
			LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject>((string)(StringBufferTemporary.Sbt.i + "Fx/fx_gacha_pack/" + dynamicRareEffectName)).SelectMany(prefab =>
			{
				if (prefab != null)
				{
					dynamicRareEffectObject = GameObject.Instantiate(prefab);
					dynamicRareEffectTransform = dynamicRareEffectObject.transform;
					dynamicRareEffectTransform.SetParent(rootObject.transform);
					// The overlay layer is the only layer in overlayEffectCamera's culling mask,
					// so that camera draws this effect.
					dynamicRareEffectObject.SetLayerRecursively(overlayEffectLayerName);

					// 以降は何らかのアニメーションで開始させることを想定しているので非表示にしておく。
					dynamicRareEffectObject.SetActive(false);
				}

				return LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject>((string)(StringBufferTemporary.Sbt.i + "Fx/fx_gacha_pack/" + staticRareEffectName));
			}).Subscribe(prefab =>
			{
				if (prefab != null)
				{
					staticRareEffectObject = GameObject.Instantiate(prefab);
					staticRareEffectTransform = staticRareEffectObject.transform;
					staticRareEffectTransform.SetParent(rootObject.transform);
					staticRareEffectObject.SetLayerRecursively(overlayEffectLayerName);
					// 表示するときに位置を計算するので非表示にしておく。
					staticRareEffectObject.SetActive(false);
				}

				// Tracking starts only after both loads have returned, so Update never moves an
				// object that is half set up.
				isRareEffectUpdatePosition = true;

				isRareEffectReady = true;
			});
		});
	}

	/// <summary>
	/// レアカード演出が用意できているかどうか
	/// </summary>
	private bool IsRareEffectReady()
	{
		return this.isRareEffectReady == true;
	}

	/// <summary>
	/// レアリティ演出のオブジェクトを破棄する。
	/// </summary>
	private void DestoryRareEffect()
	{
		// Destroy takes effect later in the frame; the references are cleared at once so later
		// calls skip the objects.
		if (dynamicRareEffectObject != null)
		{
			GameObject.Destroy(this.dynamicRareEffectObject);
		}
		this.dynamicRareEffectObject = null;

		if (staticRareEffectObject != null)
		{
			GameObject.Destroy(this.staticRareEffectObject);
		}
		this.staticRareEffectObject = null;
	}

	/// <summary>
	/// 動的なレアリティ演出を表示する。
	/// </summary>
	public void ShowDynamicRareEffect()
	{
		if (this.dynamicRareEffectObject != null)
		{
			// Activated before the position update, because UpdateRareEffectPosition moves only
			// active objects.
			this.dynamicRareEffectObject.SetActive(true);
			UpdateRareEffectPosition();
		}
	}

	/// <summary>
	/// 動的なレアリティ演出を消失させる。
	/// </summary>
	public void HideDynamicRareEffect()
	{
		if (this.dynamicRareEffectObject != null)
		{
		}
	}

	/// <summary>
	/// 静的な低レアリティ演出を表示する。
	/// </summary>
	public void ShowStaticRareEffect()
	{
		if (this.staticRareEffectObject != null)
		{
			this.staticRareEffectObject.SetActive(true);
			UpdateRareEffectPosition();
		}
	}

	/// <summary>
	/// 静的な低レアリティ演出を終了時に片付ける要求をする。
	/// </summary>
	public void HideStaticRareEffect()
	{
		if (staticRareEffectObject != null)
		{
			// The fade-out component is reused when present and added otherwise, then fades over
			// 0.5 s.
			var fadeout = staticRareEffectObject.GetComponent<AcUIFxParticleSystemFadeout>();

			if (fadeout == null)
			{
				fadeout = staticRareEffectObject.AddComponent<AcUIFxParticleSystemFadeout>();
			}

			fadeout.StartFadeOut(0.5f);
		}
	}

	/// <summary>
	/// レアリティ演出の表示位置の更新を止める。
	/// </summary>
	public void StopUpdatingRareEffectPosition()
	{
		// Once cleared, Update stops moving the effects until a later rarity load enables tracking
		// again.
		isRareEffectUpdatePosition = false;
	}

	/// <summary>
	/// Runs every frame, but does nothing until tracking is on and the overlay camera exists.
	/// </summary>
	private void Update()
	{
		UpdateRareEffectPosition();
	}

	/// <summary>
	/// レアリティ演出の矩形から演出カメラでの表示位置を計算し、演出の表示位置を変更する。
	/// </summary>
	private void UpdateRareEffectPosition()
	{
		if (isRareEffectUpdatePosition == true && overlayEffectCamera != null)
		{
			// クリップ距離をこえると表示されなくなってしまうので少し距離をとっている。
			float desiredClipDistance = 5.0f;
			// Example: a near plane of 0.3 gives a distance of 4.7 along the ray; a near plane of
			// 6 falls back to 0.1.
			float distance = desiredClipDistance >= overlayEffectCamera.nearClipPlane ? desiredClipDistance - overlayEffectCamera.nearClipPlane : 0.1f;

			var worldRect = this.RareEffectRect.GetScreenRect(uiCanvasCache, cornersBuffer);
			// A ray from the overlay camera through the centre of the UI rectangle; the effect is
			// placed at the chosen distance along it, so it sits over the rectangle on screen.
			var ray = RectTransformUtility.ScreenPointToRay(overlayEffectCamera, worldRect.center);
			var position = ray.origin + ray.direction * distance;
			if (dynamicRareEffectObject != null && dynamicRareEffectObject.activeSelf == true)
			{
				dynamicRareEffectTransform.position = position;
			}
			if (staticRareEffectObject != null && staticRareEffectObject.activeSelf == true)
			{
				staticRareEffectTransform.position = position;
			}
		}
	}
}
