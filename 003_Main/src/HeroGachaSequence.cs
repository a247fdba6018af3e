using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Main;
using UnityEngine.UI;

/// <summary>
/// ヒーローガシャの演出シーケンス
/// </summary>
public class HeroGachaSequence : GachaSequence {
	#region エディタ設定値
	/// <summary>デバッグ用ヒーロー番号</summary>
	public int DebugHeroId;
	/// <summary>デバッグ用ヒーローバリエーション番号</summary>
	public int DebugHeroVariation;
	/// <summary>演出中のヒーロー番号</summary>
	public int HeroId;
	/// <summary>アイドルSEを停止するまでの待機時間（秒）</summary>
	public float IdleSeStopDelay;
	/// <summary>アイドルSE停止時のフェード時間（秒）</summary>
	public float IdleSeStopFade;
	/// <summary>ヒーローが出現するまでの待機フレーム数</summary>
	public float HeroShowingDelayFrame = 50;
	/// <summary>ヒーロー出現シーケンスのスキップ時のフェード時間（秒）</summary>
	public float SkipTransitionTime = 0.2f;
	/// <summary>スキップボタン</summary>
	public Button SkipButton;
	/// <summary>アイドル演出開始時に呼ばれるイベント</summary>
	public UnityEngine.Events.UnityEvent OnIdleSequenceStart;
	/// <summary>演出終了時（結果画面前）に呼ばれるイベント</summary>
	public UnityEngine.Events.UnityEvent OnAfterSequenceEnd;
	#endregion

	#region 非エディタ設定値
	/// <summary>スキップボタンの有効・無効フラグ</summary>
	[NonSerialized]
	public bool IsSkipButtonEnabled = true;
	#endregion
	#region メンバー変数

	/// <summary>ヒーローのモデル</summary>
	private GameObject modelObject;

	/// <summary>ヒーローのメッシュ表示コンポーネント</summary>
	private SkinnedMeshRenderer[] meshRenderers;

	/// <summary>視線制御用のターゲット</summary>
	private GameObject targetNullObject;

	/// <summary>環境プレハブ</summary>
	private GameObject environmentObject;

	/// <summary>カプセルオープン演出エフェクトプレハブ</summary>
	private GameObject openEffectObjectPrefab;

	/// <summary>カプセルループ演出エフェクトプレハブ</summary>
	private GameObject loopEffectObjectPrefab;

	/// <summary>インスタンス化したカプセルループ演出エフェクトオブジェクト</summary>
	private GameObject loopEffectObject;

	/// <summary>アイドルシーケンスが開始したか</summary>
	private bool isIdleSequenceStarted = false;

	/// <summary>後処理シーケンスが開始したか</summary>
	private bool isAfterSequenceStarted = false;

	/// <summary>閉じるまでのシーケンスを開始したか</summary>
	private bool isCloseResultViewStarted = false;

	/// <summary>閉じるまでのシーケンスが終了したか</summary>
	private bool isCloseResultViewFadeEnd = false;

	/// <summary>ヒーロー出現シーケンスのスキップボタンが押されたか</summary>
	private bool isSkip;

	/// <summary>遷移エフェクトが完了したか</summary>
	private bool isTransitionEffectCopmlete;

	/// <summary>後処理シーケンスの終了を示す、モデルアニメーション名のハッシュ値</summary>
	private int afterAnimationHash = -1;

	/// <summary>スキップボタンを押した時のイベント購読</summary>
	private System.IDisposable skipButtonSubscription;

	/// <summary>ヒーローが出現している間のカメラアニメーション名</summary>
	private string cameraIdleAnimationName = "ch_cam_anim_herogacha_loop00";

	/// <summary>ヒーローが出現した後のカメラアニメーション名</summary>
	private string cameraAfterAnimationName = "ch_cam_anim_herogacha_00";

	/// <summary>カプセルオープン演出エフェクトプレハブ名</summary>
	private string openEffectPrefabName = "fx_gacha_capsule_open";

	/// <summary>カプセルループ演出エフェクトプレハブ名</summary>
	private string loopEffectPrefabName = "fx_gacha_capsule_loop";

	/// <summary>環境プレハブ名</summary>
	private string environmentPrefabName = "environment_gacha_hero";
	#endregion

	#region メソッド
	/// <summary>
	/// ヒーローモデルの非同期作成
	/// </summary>
	protected override void CreateModelAsync() {
		UniRx.IObservable<Unit> loadObservable = Observable.WhenAll(
			Main.CacheData.ObservableMasterData.Load<AcMasterDataHero>(),
			Main.CacheData.ObservableUserData.GetHeroGacha(true));
		loadObservable.SelectMany(_ => {
			// Only the first entry in forEffect drives the reveal.
			structure.HeroInfo heroInfo = Singleton<Main.MainControl>.Instance.Args().ResPlayHeroGacha.forEffect.FirstOrDefault();

			// DestroyHeroModel releases the voice using HeroId, so it must stay the id whose voice
			// is loaded below.
			HeroId = heroInfo.heroId;
			string path = Singleton<AcMasterDataHero>.Instance.GetPrefabFile(heroInfo.heroId, heroInfo.costumeNo);
			string heroVoicePath = Singleton<AcMasterDataHero>.Instance.GetVoiceFile(heroInfo.heroId);
			AcMasterDataHeroRecord heroro = AcMasterDataHero.GetById(heroInfo.heroId);

			return LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject>(path, true).SelectMany(heroHomePrefab => {
				// オブジェクト作成
				modelObject = (GameObject)Instantiate(heroHomePrefab);
				modelObject.name = "" + StringBufferTemporary.Sbt.i + "HeroGachaModel " + modelObject;

				modelObject.transform.position = Vector3.zero;
				modelObject.transform.rotation = Quaternion.identity;
				modelObject.transform.localScale = Vector3.one;

				// worldPositionStays is false, so the reset values above become local to the root.
				modelObject.transform.SetParent(rootObject.transform, false);

				// リンクモデルが付与されていたらそれから作成する
				return modelObject.GetComponentUntilAsObservable<LcLinkModel>();
			}).SelectMany((LcLinkModel linkModel) => {
				// モデルコンポーネントの取得
				modelAnimator = linkModel.InstancedGameObject.GetComponent<Animator>();
				// These renderers are cached so HideHeroModel and ShowHeroModel can toggle them.
				// Those methods may run only after the model is ready.
				meshRenderers = linkModel.InstancedGameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
				modelTimelineHandler = linkModel.InstancedGameObject.GetComponent<AcHeroHomeTimelineHandler>();

				// アニメーションレイヤーインデックスの取得
				baseLayerIndex = modelAnimator.GetLayerIndex("Base Layer");

				// Afterアニメーションのハッシュ値取得
				afterAnimationHash = Animator.StringToHash("GachaHeroAfter");

				// Lookat用のターゲット作成
				AcBattleHeroAnimation heroAnimation = linkModel.InstancedGameObject.GetComponentInChildren<AcBattleHeroAnimation>();
				if (heroAnimation != null && heroAnimation.LookAtTransform != null) {
					targetNullObject = heroAnimation.LookAtTransform.gameObject;
				}

				// タイムラインハンドラがない場合はアサインしておく
				if (modelTimelineHandler == null) {
					// Init below needs a handler, so one is added when the prefab has none.
					modelTimelineHandler = linkModel.InstancedGameObject.AddComponent<AcHeroHomeTimelineHandler>();
				}

				modelTimelineHandler.DontClearFaceWhenChangeAnimation = true;

				// Zip waits for both packs and emits them together, the gacha pack first and then
				// the hero's own pack. That list goes to the timeline handler and the unique
				// effect.
				var packObservable = Observable.Zip(
					LcAssetBundleLoaderEx.LoadAssetPackageAsObservable<GameObject>(("" + StringBufferTemporary.Sbt.i + "Fx/fx_gacha_pack"), true),
					LcAssetBundleLoaderEx.LoadAssetPackageAsObservable<GameObject>(("" + StringBufferTemporary.Sbt.i + "Fx/fx_" + heroro.NameShortcut + "_home_pack"), true)
				);

				return packObservable;
			}).SelectMany((IList<GameObject[]> o) => {
				// アニメーションのセットアップ
				modelTimelineHandler.Init(HeroId, o);

				// ヒーロー固有エフェクトの初期化
				AcBattleFxUniqueHeroEffect uniqueHeroEffect = modelObject.GetComponent<AcBattleFxUniqueHeroEffect>();
				if (uniqueHeroEffect != null) {
					uniqueHeroEffect.Initialize(o, heroInfo.costumeNo);
				}

				AcBattleFxUniqueHeroState fxUniqueHeroState = modelObject.GetComponent<AcBattleFxUniqueHeroState>();
				if (fxUniqueHeroState != null) {
					fxUniqueHeroState.Initialize(heroInfo.costumeNo);
				}

				// ヒーローボイスのロード
				return AcAudioManager.LoadVoiceAsObservable (heroVoicePath);
			});
		}).Subscribe(_ => { }, e => { Debug.LogError(e); });
	}

	/// <summary>
	/// ヒーロー出現シーケンスで作成したヒーローモデルの後処理
	/// </summary>
	private void DestroyHeroModel() {
		// The look-at target is destroyed only when one was found on the model.
		Destroy(modelObject);
		if (targetNullObject != null) {
			Destroy(targetNullObject);
		}

		// ガシャ演出中のボイスを解放
		var voicePath = Singleton<AcMasterDataHero>.Instance.GetVoiceFile(HeroId);
		// This releases the voice loaded in CreateModelAsync, using the same HeroId-derived path.
		AcAudioManager.ReleaseVoice(voicePath);

		// Clearing these leaves no references to the destroyed model.
		modelAnimator = null;
		modelTimelineHandler = null;
	}

	/// <summary>
	/// カプセルエフェクトプレハブロードを開始し、完了時に作成する
	/// </summary>
	private void LoadAndCreateEffectObjectAsync() {
		// カプセルオープン演出エフェクト
		LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject> (("" + StringBufferTemporary.Sbt.i + "Fx/fx_gacha_pack/" + openEffectPrefabName), true)
			.Subscribe (prefab => {
				openEffectObjectPrefab = prefab;
			});

		// カプセルループ演出エフェクト
		LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject> (("" + StringBufferTemporary.Sbt.i + "Fx/fx_gacha_pack/" + loopEffectPrefabName), true)
			.Subscribe (prefab => {
				loopEffectObjectPrefab = prefab;
			});
	}

	/// <summary>
	/// カプセルエフェクトが準備完了か確認する
	/// </summary>
	/// <returns>true: 準備完了 / false: 準備未完了</returns>
	private bool IsEffectObjectReady() {
		// The prefabs count as ready once both load callbacks have stored them. A failed load
		// leaves the field null.
		return openEffectObjectPrefab != null && loopEffectObjectPrefab != null;
	}

	/// <summary>
	/// 環境ロードを開始し、完了時に作成する
	/// </summary>
	private void LoadAndCreateEnvironmentAsync() {
		LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject>(("" + StringBufferTemporary.Sbt.i + "Fx/fx_gacha_pack/" + environmentPrefabName), true)
			.Subscribe(prefab => {
			// オブジェクト作成
				environmentObject = (GameObject)Instantiate(prefab);
				environmentObject.transform.SetParent(rootObject.transform, false);
				// The environment stays inactive until every asset is ready, so it cannot appear
				// before the model and effects.
				environmentObject.SetActive(false);
			});
	}

	/// <summary>
	/// 環境が準備完了か確認する
	/// </summary>
	/// <returns>true: 準備完了 / false: 準備未完了</returns>
	private bool IsEnvironmentReady() {
		return environmentObject != null;
	}

	/// <summary>
	/// ヒーロー出現シーケンスで作成したヒーローモデルを非表示にする
	/// </summary>
	private void HideHeroModel() {
		for (int i = 0; i < meshRenderers.Length; ++i) {
			meshRenderers[i].enabled = false;
		}
	}

	/// <summary>
	/// ヒーロー出現シーケンスで作成したヒーローモデルを表示にする
	/// </summary>
	private void ShowHeroModel() {
		for (int i = 0; i < meshRenderers.Length; ++i) {
			meshRenderers[i].enabled = true;
		}
	}

	/// <summary>
	/// ヒーロー出現シーケンス実時間部
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator IdleSequenceCoroutine() {
		// 二重に呼ばれた場合には処理をしない
		if (isIdleSequenceStarted) {
			yield break;
		}
		isIdleSequenceStarted = true;

		// スキップボタンの設定
		if (SkipButton != null) {
			SkipButton.gameObject.SetActive (false);
		}

		isTransitionEffectCopmlete = false;
		// The flash covers the screen while the scene objects are built and the home environment
		// is hidden.
		Singleton<HomeTransitionEffect>.Instance.ShowAndWaitEffect(TransitionFlashDuration).Subscribe (_ => {
			isTransitionEffectCopmlete = true;
		});
		// The transition completes asynchronously, so the flag is polled each frame.
		while (!isTransitionEffectCopmlete) {
			yield return null;
		}

		// ルートオブジェクトの作成
		CreateRootObject();

		// シーケンスカメラの有効化
		EnableSequenceCamera();

		// 非同期でモデルを作成
		CreateModelAsync();

		// 非同期でカメラアニメーションをロード
		LoadCameraAnimationAsync(cameraIdleAnimationName);
		// Both camera clips are loaded now so the switch in AfterSequenceCoroutine does not wait
		// on a load.
		LoadCameraAnimationAsync(cameraAfterAnimationName);

		// 非同期でモデルのエフェクトオブジェクトを作成
		LoadAndCreateEffectObjectAsync();

		// 非同期で背景エフェクトを作成
		LoadAndCreateEnvironmentAsync();

		// タイムスケールをinspectorのもので上書き
		ApplyInspectorTimeScale();

		// 背景のパーティクルを無効
		DisableBackgroundParticle();

		// 全ての準備が終わるまで待機
		while (!IsModelReady() ||
				!IsCameraAnimationReady(cameraIdleAnimationName) ||
				!IsCameraAnimationReady(cameraAfterAnimationName) ||
				!IsEffectObjectReady () ||
				!IsEnvironmentReady ()) {
			yield return null;
		}

		if (OnIdleSequenceStart != null) {
			OnIdleSequenceStart.Invoke();
		}

		// ホームのエンバイロメントを非表示にする
		SetHomeEnvironmentActive(false);

		// ガシャシーケンスの背景シーケンス表示開始
		environmentObject.SetActive(true);

		// カプセルエフェクトゲームオブジェクト生成
		loopEffectObject = Instantiate(loopEffectObjectPrefab);
		loopEffectObject.transform.SetParent(rootObject.transform, false);
		loopEffectObject.SetActive(true);

		// ヒーローを非表示にする
		HideHeroModel();

		// アニメーターを一時的に無効化する
		modelAnimator.enabled = false;

		// カメラアニメーション開始
		PlayCameraAnimation(cameraIdleAnimationName, 0f);

		// 最初のフレーム（アニメーションを有効化してもすぐに現在の再生時間に未更新）で切替
		yield return null;

		// トランジションエフェクトを終了する
		Singleton<HomeTransitionEffect>.Instance.HideEffect(TransitionFlashDuration);
	}

	/// <summary>
	/// ヒーロー出現シーケンスの最後で使われる処理。ヒーローが画面上にわかりやすく出現する。
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator AfterSequenceCoroutine() {
		// 二重に呼ばれた場合には処理をしない
		if (isAfterSequenceStarted) {
			yield break;
		}
		isAfterSequenceStarted = true;

		// スキップフラグを初期化
		isSkip = false;

		// スキップボタンの設定
		if (SkipButton != null && IsSkipButtonEnabled) {
			SkipButton.gameObject.SetActive(true);
			uTools.uTweenAlpha tweenAlpha = SkipButton.GetComponent<uTools.uTweenAlpha>();

			if (tweenAlpha != null) {
				tweenAlpha.RePlay (uTools.PlayDirection.Forward);
			}

			// First() means only the first click counts. isSkip is set only after the skip flash
			// has covered the screen, and HideEffect further down removes that flash.
			skipButtonSubscription = SkipButton.OnClickAsObservable().First().SelectMany(_ => {
				return Singleton<HomeTransitionEffect>.Instance.ShowAndWaitEffect(SkipTransitionTime);
			}).Subscribe(_ => {
				if (tweenAlpha != null) {
					tweenAlpha.RePlay (uTools.PlayDirection.Reverse);
				}

				isSkip = true;
			});
		}

		// This timer runs regardless of skip, so the idle sound fades on its own schedule.
		Observable.Timer (TimeSpan.FromSeconds (IdleSeStopDelay)).Subscribe(_ => {
			AcAudioManager.ScriptOnlyStopHeroGachaIdleWithFadeTime(IdleSeStopFade);
		});

		// カプセルループ演出を非表示にする
		if (loopEffectObject != null) {
			loopEffectObject.SetActive(false);
		}

		// カプセル開演出生成。生成してシステムに任せる。
		GameObject openEffect = Instantiate(openEffectObjectPrefab);
		openEffect.transform.SetParent(rootObject.transform, false);
		openEffect.SetActive(true);

		// アニメーターを再度有効化する
		modelAnimator.enabled = true;

		// カメラアニメーション再生
		PlayCameraAnimation(cameraIdleAnimationName, 1.0f);

		// モデルアニメーション再生
		SetAnimatorTrigger("HeroGachaIdleTrigger");

		// モデルが見えるようになるまで待機する（ガチャ演出と同時に表示されるようにするための調整）
		{
			// HeroShowingDelayFrame counts frames at 30 per second, so the default 50 waits about
			// 1.67 seconds of game time. Pressing skip ends the wait early.
			float heroShowTime = HeroShowingDelayFrame / 30.0f;
			float currentTime = 0.0f;
			while (currentTime < heroShowTime && !isSkip) {
				currentTime += Time.deltaTime;
				yield return null;
			}
		}

		// モデルを見えるようにしておく
		ShowHeroModel();

		// カメラアニメーションの再生が終わるまで次のアニメーション再生をしない（カットの切り替わりでアニメーションが切り替わらないようにしておく）
		while (!IsCameraAnimationEnd() && !isSkip) {
			yield return null;
		}

		// モデルアニメーション再生
		SetAnimatorTrigger("HeroGachaAfterTrigger");

		// カメラアニメーション再生
		PlayCameraAnimation(cameraAfterAnimationName, 1.0f);

		// カメラアニメーションの再生と導入アニメーションの再生が終わるまで待つ（アニメーションイベントで結果画面を表示する処理）
		{
			bool isSkipOnceProcessingExecuted = false;
			// Both the camera and the model's "GachaHeroAfter" state must finish before the
			// sequence ends. After a skip they still have to finish, only faster.
			while (!IsCameraAnimationEnd() || !IsModelAnimationEnd (afterAnimationHash)) {
				// スキップ後の一度実行処理（アニメーション再生スピードアップ）
				if (isSkip && !isSkipOnceProcessingExecuted) {
					// At 100 times speed the rest of the animation plays out within a few frames.
					// This runs once per skip, and the speed goes back to 1.0 after the loop.
					SetModelAnimatorSpeed (100.0f);
					SetCameraAnimationSpeed (100.0f);
					isSkipOnceProcessingExecuted = true;
				}
				yield return null;
			}
		}

		// 演出後処理
		if (isSkip) {
			// カプセルオープン演出とカプセル破壊演出を削除
			if (openEffect != null) {
				DestroyObject (openEffect);
				openEffect = null;
			}
			// This class keeps no reference to the capsule break effect, so it is found by the
			// "(Clone)" name Unity gives instantiated objects.
			GameObject capsuleBreak = GameObject.Find ("fx_gacha_capsule_break(Clone)");
			if (capsuleBreak != null) {
				Destroy (capsuleBreak);
			}

			// アニメーションの再生速度を元に戻す
			SetModelAnimatorSpeed (1.0f);
			SetCameraAnimationSpeed (1.0f);

			// フラグを戻す
			isSkip = false;
		}

		// トランジションエフェクトを終了する
		Singleton<HomeTransitionEffect>.Instance.HideEffect(SkipTransitionTime);

		// スキップボタンのイベントを切断
		if (skipButtonSubscription != null) {
			// Disposing stops a click arriving after the sequence from starting another flash or
			// setting isSkip.
			skipButtonSubscription.Dispose();
			skipButtonSubscription = null;
		}

		// 演出後にイベント送出
		if (OnAfterSequenceEnd != null) {
			OnAfterSequenceEnd.Invoke();
		}

		// タイムスケールを戻す
		RestoreTimeScale();

		// フラグを初期化
		isIdleSequenceStarted = false;
		isAfterSequenceStarted = false;

		// コルーチン完了通知
		sequenceComponeteSubject.OnNext(Unit.Default);
		sequenceComponeteSubject.OnCompleted();
	}

	/// <summary>
	/// 結果画面を閉じるまでの非同期処理を開始する
	/// </summary>
	/// <returns></returns>
	private IEnumerator CloseResultViewCoroutine() {
		// 二重に呼ばれた場合には処理をしない
		if (isCloseResultViewStarted) {
			yield break;
		}
		isCloseResultViewStarted = true;
		// The fade-end flag stays false for the whole close, so callers polling
		// IsCloseResultViewFadeEnd wait.
		isCloseResultViewFadeEnd = false;

		isTransitionEffectCopmlete = false;
		Singleton<HomeTransitionEffect>.Instance.ShowAndWaitEffect(TransitionFlashDuration).Subscribe (_ => {
			isTransitionEffectCopmlete = true;
		});
		while (!isTransitionEffectCopmlete) {
			yield return null;
		}

		// モデルを削除する
		DestroyHeroModel();

		// シーケンスカメラを無効化する
		DisableSequenceCamera();

		// ルートオブジェクトを削除する
		DestroyRootObject();

		// ホームの環境を表示する
		SetHomeEnvironmentActive(true);

		// 背景エフェクトを復元する
		RestoreBackgroudParticle();

		// トランジションエフェクトを終了する
		Singleton<HomeTransitionEffect>.Instance.HideEffect(TransitionFlashDuration);

		// フラグを初期化
		isCloseResultViewStarted = false;
		isCloseResultViewFadeEnd = true;

		// コルーチン完了通知
		sequenceComponeteSubject.OnNext(Unit.Default);
		sequenceComponeteSubject.OnCompleted();
	}

	/// <summary>
	/// 結果画面を閉じるまでの非同期処理を開始する
	/// </summary>
	public void StartCloseResultView() {
		StartCoroutine(CloseResultViewCoroutine());
	}

	/// <summary>
	/// 結果画面が閉じ終わったかを取得する
	/// </summary>
	/// <returns>true: 終了 / false: 未終了</returns>
	public bool IsCloseResultViewFadeEnd() {
		return isCloseResultViewFadeEnd;
	}

	/// <summary>
	/// CloseResultViewが開始済みかを取得する
	/// </summary>
	/// <returns>true: 開始済み / false: 未開始</returns>
	public bool IsCloseResultViewStarted() {
		return isCloseResultViewStarted;
	}
	#endregion
}
