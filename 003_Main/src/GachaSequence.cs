/*
 * Serves as the base for gacha presentations. Subclasses supply the model setup and the idle and
 * after coroutines, which StartIdleSequence and StartAfterSequence start, and build them from the
 * protected helpers here. Awake caches the target camera's components and the home environment
 * object. The camera, time scale and background particle helpers are save/restore pairs that share
 * private fields, so each restore must follow its save within the same run. Camera clips are added
 * to the camera's Animation by name, and the timing helpers read them and the model Animator's
 * base layer to find when the ending fade starts.
 */
using UnityEngine;
using System.Collections;
using UniRx;

/// <summary>
/// ガチャシーケンスの表示の基礎になるクラス。
/// アニメーションはUnityEventに紐づけて拡張してもらう想定。
/// </summary>
public abstract class GachaSequence : MonoBehaviour
{
	/// <summary>
	/// 終了フェードのタイミングタイプ。
	/// </summary>
	public enum FadeTimingType
	{
		Camera, //カメラ演出の終了に達したら。
		Model, //モデルの演出の終了に達したら。
		/// <summary>
		/// Example: a 4 s camera clip and a 3 s model state give 3 s for Fast and 4 s for Slow.
		/// </summary>
		Fast, //カメラ演出とモデルのどちらか早い方。
		Slow, //カメラ演出とモデルのどちらか遅い方。
	}

	/// <summary>
	/// 演出後の位置。
	/// </summary>
	public Vector3 RootPosition = new Vector3(0, 0, 3.0f);

	/// <summary>
	/// 演出後の回転。
	/// </summary>
	public Quaternion RootRotation = Quaternion.Euler(0, 180, 0);

	/// <summary>
	/// モデルやカメラアニメーションの再生速度。
	/// </summary>
	public float TimeScale = 1.0f;

	/// <summary>
	/// 開始終了時の暗転フェードの長さ。
	/// </summary>
	public float TransitionFlashDuration = 0.6f;

	/// <summary>
	/// 演出用カメラ。
	/// </summary>
	public GameObject TargetCameraObject;

	/// <summary>
	/// ガチャ演出の基準になるオブジェクト。
	/// </summary>
	protected GameObject rootObject;

	/// <summary>
	/// ホーム画面の演出オブジェクト。演出中以外は非表示にする。
	/// </summary>
	private GameObject homeEnvironmentObject;

	/// <summary>
	/// Subclasses push completion here; callers get it through OnSequenceCompleteAsObservable.
	/// </summary>
	protected Subject<Unit> sequenceComponeteSubject = new Subject<Unit>();

	private void Awake()
	{
		// The camera fields are cached only when a camera object is assigned; the camera helpers
		// below read these cached fields.
		if (TargetCameraObject != null)
		{
			this.targetCamera = TargetCameraObject.GetComponent<Camera>();
			this.targetCameraTransform = TargetCameraObject.transform;

			// An Animation that is already set is kept.
			if (this.targetCameraAnimation == null)
			{
				this.targetCameraAnimation = TargetCameraObject.GetComponent<Animation>();
			}
		}

		// Without a HomeEnvironment in the scene the field stays null, and
		// SetHomeEnvironmentActive does nothing.
		var environment = FindObjectOfType<HomeEnvironment>();
		if (environment != null)
		{
			this.homeEnvironmentObject = environment.gameObject;
		}
	}

	/// <summary>
	/// 演出の起点になるオブジェクトを生成する。
	/// </summary>
	protected void CreateRootObject()
	{
		// Any previous root is destroyed first, so repeated calls never leave two roots.
		DestroyRootObject();

		this.rootObject = new GameObject("GachaSequenceEffectRoot");
		rootObject.transform.position = RootPosition;
		rootObject.transform.rotation = RootRotation;
	}

	/// <summary>
	/// ガチャ演出を終了させるためにルートである演出用のオブジェクトを削除する。
	/// </summary>
	public void DestroyRootObject()
	{
		if (rootObject != null)
		{
			GameObject.Destroy(rootObject);
			// Cleared at once, because Destroy is deferred, so a second call does nothing.
			rootObject = null;
		}
	}

	/// <summary>
	/// 演出用のモデルの生成が終了しているか。
	/// </summary>
	protected bool IsModelReady()
	{
		// A handler that exists is not enough; it must also report IsReady.
		return this.modelTimelineHandler != null && this.modelTimelineHandler.IsReady;
	}

	/// <summary>
	/// 演出用のカメラを有効にする。
	/// </summary>
	protected void EnableSequenceCamera()
	{
		// The pose, parent and FOV are saved before reparenting so DisableSequenceCamera can
		// restore them.
		this.oldCameraFOV = this.targetCamera.fieldOfView;
		this.oldCameraPosition = this.targetCameraTransform.position;
		this.oldCameraRotation = this.targetCameraTransform.rotation;
		this.oldCameraParentTransform = this.targetCameraTransform.parent;

		var cameraControl = TargetCameraObject.GetComponent<AcMayaCamera>();
		if (cameraControl == null)
		{
			// The AcMayaCamera component is added on first use and only enabled or disabled
			// afterwards.
			cameraControl = TargetCameraObject.AddComponent<AcMayaCamera>();
		}
		cameraControl.enabled = true;

		// With worldPositionStays false the camera keeps its local pose, now relative to the root,
		// so it follows the root's position and rotation.
		targetCameraTransform.SetParent(rootObject.transform, false);
	}

	/// <summary>
	/// 演出用のカメラを終了させるために元に戻す。
	/// </summary>
	protected void DisableSequenceCamera()
	{
		var cameraControl = TargetCameraObject.GetComponent<AcMayaCamera>();
		if (cameraControl != null)
		{
			cameraControl.enabled = false;
		}

		// The parent is restored first, then the world pose is set, so the saved world position
		// and rotation come back under any parent.
		targetCameraTransform.SetParent(this.oldCameraParentTransform);
		targetCameraTransform.position = this.oldCameraPosition;
		targetCameraTransform.rotation = this.oldCameraRotation;
		targetCamera.fieldOfView = this.oldCameraFOV;
	}

	/// <summary>
	/// カメラアニメーションを読み込む。
	/// </summary>
	protected void LoadCameraAnimationAsync(string name)
	{
		// A clip that is already present is not loaded again.
		if (IsCameraAnimationReady(name) == false)
		{
			LcAssetBundleLoaderEx.LoadAssetAsObservable<AnimationClip>((string)(StringBufferTemporary.Sbt.i + "Camera/" + name)).Subscribe(clip =>
			{
				// Registered under the requested name, which is what the indexer lookups in this
				// class use.
				targetCameraAnimation.AddClip(clip, name);
			});
		}
	}

	/// <summary>
	/// カメラアニメーションを読み込み済みか。
	/// </summary>
	protected bool IsCameraAnimationReady(string name)
	{
		return targetCameraAnimation[name] != null;
	}

	/// <summary>
	/// モデルアニメーション再生終了の判定。
	/// </summary>
	/// <param name="stateHash">キャラクターのAnimatorから取得できるステートのhash値</param>
	protected bool IsModelAnimationEnd(int stateHash)
	{
		// A missing state counts as ended, so callers waiting on it do not stall.
		if (modelAnimator.HasState(baseLayerIndex, stateHash))
		{
			// 指定したステートが存在する
			AnimatorStateInfo currentStateInfo = modelAnimator.GetCurrentAnimatorStateInfo(baseLayerIndex);
			// A normalizedTime of 1.0 or more means the state has played through at least once;
			// for example, 1.2 counts as ended.
			if (currentStateInfo.shortNameHash == stateHash && 1.0f <= currentStateInfo.normalizedTime)
			{
				// 再生終了
				return true;
			}
			else
			{
				// 再生中
				return false;
			}
		}
		else
		{
			// 指定したステートが存在していない
			return true;
		}
	}

	/// <summary>
	/// カメラアニメーションの終了判定。
	/// 終了判定を空けておきたい場合。
	/// </summary>
    /// <param name="name">判定するクリップ名</param>
	/// <param name="offsetFromEnd">終了基準からいくつ早めに判定を返すか</param>
	protected bool IsCameraAnimationEnd(string name=null, float offsetFromEnd=0.0f)
	{
		if (string.IsNullOrEmpty(name))
		{
			// Without a name, the check only asks whether any camera clip is still playing.
			return targetCameraAnimation.isPlaying == false;
		}
		else
		{
			AnimationState ans = targetCameraAnimation[name];
			// Example: a 4 s clip with an offset of 0.5 reports ended from 3.5 s, or as soon as
			// playback stops.
			return (targetCameraAnimation.isPlaying == false)
			|| (ans.time >= ans.length - offsetFromEnd);
		}
	}

	/// <summary>
	/// カメラアニメーションの長さを取得する。
	/// </summary>
	/// <param name="name">クリップ名</param>
	protected float GetCameraAnimationLength(string name)
	{
		return targetCameraAnimation[name].length;
	}


	/// <summary>
	/// キャラクターのAnimatorから指定したステートの長さを取得する
	/// </summary>
	/// <param name="stateHash">キャラクターのAnimatorから取得できるステートのhash値</param>
	/// <returns>ステートの長さ[sec]</returns>
	protected float GetModelAnimationLength(int stateHash)
	{
		// Returns 0 when the state is missing, so the Fast timing would then give 0.
		if (modelAnimator.HasState(baseLayerIndex, stateHash))
		{
			// 指定したステートが存在する
			return modelAnimator.GetCurrentAnimatorStateInfo(baseLayerIndex).length;
		}
		else
		{
			// 指定したステートが存在していない
			return 0;
		}
	}

	/// <summary>
	/// キャラのアニメーションの速度を変更する
	/// </summary>
	protected void SetModelAnimatorSpeed(float value)
	{
		this.modelAnimator.speed = value;
	}

	/// <summary>
	/// カメラのアニメーション速度を設定する
	/// </summary>
	protected void SetCameraAnimationSpeed(float value)
	{
		// Applies the speed to every clip added to the camera's Animation.
		foreach (AnimationState ans in targetCameraAnimation)
		{
			ans.speed = value;
		}
	}

	/// <summary>
	/// カメラからアニメーション再生。
	/// </summary>
	/// <param name="name">クリップ名。</param>
	/// <param name="speed">再生速度。</param>
	protected void PlayCameraAnimation(string name, float speed = 1.0f)
	{
		// The speed is set before Play so the clip starts at that rate.
		targetCameraAnimation[name].speed = speed;
		targetCameraAnimation.Play(name);
	}

	/// <summary>
	/// カメラから滑らかにアニメーションを切り替える。
	/// </summary>
	/// <param name="name">クリップ名。</param>
	/// <param name="speed">再生速度。</param>
	protected void CrossFadeCameraAnimation(string name, float speed = 1.0f)
	{
		targetCameraAnimation[name].speed = speed;
		targetCameraAnimation.CrossFade(name);
	}

	/// <summary>
	/// ホーム画面側のオブジェクトの表示をする。
	/// </summary>
	protected void SetHomeEnvironmentActive(bool value)
	{
		if (this.homeEnvironmentObject != null)
		{
			this.homeEnvironmentObject.SetActive(value);
		}
	}

	/// <summary>
	/// キャラクターのアニメーションをトリガーで遷移する
	/// </summary>
	/// <param name="name">遷移先ノード名</param>
	public void SetAnimatorTrigger(string name)
	{
		this.modelAnimator.SetTrigger(name);
	}

	/// <summary>
	/// キャラクターのアニメーションをboolで遷移する
	/// </summary>
	/// <param name="name">遷移先ノード名</param>
	public void SetAnimatorBoolTrue(string name)
	{
		this.modelAnimator.SetBool(name, true);
	}

	/// <summary>
	/// キャラクターのアニメーションをboolで遷移する
	/// </summary>
	/// <param name="name">遷移先ノード名</param>
	public void SetAnimatorBoolFalse(string name)
	{
		this.modelAnimator.SetBool(name, false);
	}

	/// <summary>
	/// アイドルアニメーションを開始する。
	/// </summary>
	public void StartIdleSequence()
	{
		StartCoroutine(IdleSequenceCoroutine());
	}

	/// <summary>
	/// 終了アニメーションを開始する。
	/// </summary>
	public void StartAfterSequence()
	{
		StartCoroutine(AfterSequenceCoroutine());
	}

	/// <summary>
	/// 適応する前の演出スピードを記録しておく。
	/// </summary>
	private float oldTimeScale;

	/// <summary>
	/// 演出に設定した速度を適応する。
	/// </summary>
	protected void ApplyInspectorTimeScale()
	{
		// Time.timeScale is global, so everything in the scene runs at this rate until
		// RestoreTimeScale.
		oldTimeScale = Time.timeScale;
		Time.timeScale = TimeScale;
	}

	/// <summary>
	/// 適応する前の時間スケールに戻す。
	/// </summary>
	protected void RestoreTimeScale()
	{
		// Restores only the value saved by the last ApplyInspectorTimeScale call.
		Time.timeScale = oldTimeScale;
	}

	/// <summary>
	/// 終了時の次画面へ遷移タイミングを返す。
	/// </summary>
	protected float GetWaitingTimeForFade(FadeTimingType timingType, string cameraAnimationName, int modelAnimationStateHash)
	{
		switch (timingType)
		{
			case FadeTimingType.Camera:
				{
					return GetCameraAnimationLength(cameraAnimationName);
				}
			case FadeTimingType.Model:
				{
					return GetModelAnimationLength(modelAnimationStateHash);
				}
			case FadeTimingType.Fast:
				{
					return Mathf.Min(GetCameraAnimationLength(cameraAnimationName), GetModelAnimationLength(modelAnimationStateHash));
				}
			case FadeTimingType.Slow:
				{
					return Mathf.Max(GetCameraAnimationLength(cameraAnimationName), GetModelAnimationLength(modelAnimationStateHash));
				}
		}

		// Values outside the four enum cases give no wait.
		return 0f;
	}

	/// <summary>
	/// このシーケンスが終了したときのオブザーバーを返す。
	/// </summary>
	public IObservable<Unit> OnSequenceCompleteAsObservable()
	{
		// Exposed as IObservable so callers can only subscribe, not push values.
		return this.sequenceComponeteSubject;
	}

	/// <summary>
	/// 演出用のモデルを用意する。
	/// </summary>
	protected abstract void CreateModelAsync();

	/// <summary>
	/// この演出のアイドルアニメーション。
	/// </summary>
	protected abstract IEnumerator IdleSequenceCoroutine();

	/// <summary>
	/// この演出の終了アニメーション。
	/// </summary>
	protected abstract IEnumerator AfterSequenceCoroutine();
	/// カメラ
	private Camera targetCamera;

	/// <summary>
	/// 演出用カメラのアニメーション。
	/// </summary>
	private Animation targetCameraAnimation;

	/// <summary>
	/// カメラのTransform
	/// </summary>
	private Transform targetCameraTransform;

	/// <summary>
	/// アニメーションを行う前のカメラの親子関係。カメラが他のガチャ演出の親になったとしても
	/// 元に戻す。
	/// </summary>
	private Transform oldCameraParentTransform;

	/// <summary>
	/// 適応する前のカメラのFOV。
	/// </summary>
	private float oldCameraFOV;

	/// <summary>
	/// 適応する前のカメラの座標。
	/// </summary>
	private Vector3 oldCameraPosition;

	/// <summary>
	/// 適応する前のカメラの角度。
	/// </summary>
	private Quaternion oldCameraRotation;

	/// <summary>
	/// 背景演出を非表示にする前の表示状態。
	/// </summary>
	bool oldIsBackgroundParticleActive;

	/// <summary>
	/// ガチャ演出のキャラのアニメーション。
	/// </summary>
	protected Animator modelAnimator;

	/// <summary>
	/// ガチャ演出の演出タイミングの拡張ビヘイビア。
	/// </summary>
	protected AcHeroHomeTimelineHandler modelTimelineHandler;

	/// <summary>
	/// 基本レイヤのAnimatorのレイヤーインデックスを記憶しておく。
	/// </summary>
	protected int baseLayerIndex;

	/// <summary>
	/// ガチャの背景パーティクルを非表示にする。
	/// </summary>
	protected void DisableBackgroundParticle()
	{
		// A Find with a plain name searches only the direct children of the camera object.
		var backgroundParticle = this.TargetCameraObject.transform.Find("Particle System_F");
		if (backgroundParticle != null)
		{
			// The state is saved only when the particle object exists.
			this.oldIsBackgroundParticleActive = backgroundParticle.gameObject.activeSelf;
			backgroundParticle.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// ガチャの背景パーティクルをガチャ突入前の状態に戻す。
	/// </summary>
	protected void RestoreBackgroudParticle()
	{
		var backgroundParticle = this.TargetCameraObject.transform.Find("Particle System_F");
		if (backgroundParticle != null)
		{
			// Restores the state saved by DisableBackgroundParticle.
			backgroundParticle.gameObject.SetActive(this.oldIsBackgroundParticleActive);
		}
	}
}
