/*
 * Owns the hero model shown on the home screen: it loads the hero prefab and effect packages,
 * wires the animator, timeline handler and effect components, and swaps the hero's voice data.
 * LoadInitAsObservable waits for hero master data, voice master data and the user's hero list,
 * then loads the model in the hero's costume; ChangeModel loads another hero or costume directly.
 * Both go through LoadModel, which keeps the current model until the new prefab arrives.
 * loadedHeroId records whose voice is loaded, so a swap releases the old voice only when the hero
 * changes. The remaining methods toggle, animate or send voices to whichever model is currently
 * loaded.
 */
namespace Main.World
{
	using CacheData;
	using System;
	using System.Collections.Generic;
	using UniRx;
	using UnityEngine;

	public class HeroManager : Singleton<HeroManager>
	{
		protected override void Awake()
		{
			base.Awake();
		}

		private void Start()
		{
			// 0 means no hero voice is loaded yet, so the first LoadModel releases nothing.
			this.loadedHeroId = 0;
			// HeroAnimator must sit on this GameObject, because ChangeModel and LoadModel call it
			// directly.
			this.heroAnimator = base.GetComponent<HeroAnimator>();
		}

		public HeroAnimator Animator()
		{
			return this.heroAnimator;
		}

		public Animator HeroAnimator()
		{
			return this.heroAnim;
		}

		public LcLinkModel GetLinkModel()
		{
			return this.heroModel;
		}

		public void ChangeHeroVisibility(bool value)
		{
			if (this.heroRenderers != null)
			{
				for (int i = 0; i < this.heroRenderers.Length; i++)
				{
					// Entries are checked one by one because the cached array can hold renderers
					// that were already destroyed, which Unity compares equal to null.
					if (this.heroRenderers[i] != null)
					{
						this.heroRenderers[i].enabled = value;
					}
				}
			}
			if (this.heroCollider != null)
			{
				this.heroCollider.enabled = value;
			}
		}

		public UniRx.IObservable<Unit> LoadInitAsObservable(int heroId)
		{
			return Observable.WhenAll(new UniRx.IObservable<Unit>[]
			{
				ObservableMasterData.Load<AcMasterDataHero>(),
				ObservableMasterData.Load<AcMasterDataSoundVoice>(),
				ObservableUserData.GetHero(true)
			}).SelectMany(delegate(Unit _)
			{
				int variationNo = 0;
				structure.HeroInfo hero = ObservableUserData.Hero.Get(heroId);
				// A hero missing from the user's data is loaded in variation 0.
				if (hero != null)
				{
					variationNo = hero.costumeNo;
				}
				return this.LoadModel(heroId, variationNo);
			});
		}

		public UniRx.IObservable<Unit> ChangeModel(int heroId, int variationNo)
		{
			// Drops the animator references before loading. The old model is destroyed once the
			// new prefab arrives, and the new references are set after the effect packages load.
			this.heroAnimator.SetAnimator(null);
			this.heroAnim = null;
			return this.LoadModel(heroId, variationNo);
		}

		private UniRx.IObservable<Unit> LoadModel(int heroId, int variationNo)
		{
			// Nothing loads until subscription, and disposing the returned subscription disposes
			// the inner load chain.
			return Observable.Create<Unit>(delegate(UniRx.IObserver<Unit> obs)
			{
				GameObject heroGameObject = null;
				string fileName = AcMasterDataHero.Instance.GetPrefabFile(heroId, variationNo);
				IDisposable dosposable = LcAssetBundleLoaderEx.LoadAssetAsObservable<GameObject>(fileName, true).SelectMany(delegate(GameObject p)
				{
					// Destroying the old model here, after the new prefab has loaded, keeps the
					// previous hero on screen during the download.
					this.DestroyHeroModel();
					heroGameObject = (GameObject)UnityEngine.Object.Instantiate(p);
					heroGameObject.GetComponent<HeroEventHandler>().AddClickHandler(new UnityEngine.Events.UnityAction(this.TouchHero));
					this.heroModel = heroGameObject.GetComponent<LcLinkModel>();
					AcMasterDataHeroRecord byId = AcMasterDataHero.GetById(heroId);
					string assetBundleName = "Fx/fx_gacha_pack";
					// Waits for both the shared gacha effect package and the hero's own home
					// package, whose name comes from NameShortcut. The arrays reach the timeline
					// handler and the effect component in that order.
					return Observable.Zip<GameObject[]>(new UniRx.IObservable<GameObject[]>[]
					{
						LcAssetBundleLoaderEx.LoadAssetPackageAsObservable<GameObject>(assetBundleName, true),
						LcAssetBundleLoaderEx.LoadAssetPackageAsObservable<GameObject>("Fx/fx_" + byId.NameShortcut + "_home_pack", true)
					});
				}).SelectMany(delegate(IList<GameObject[]> o)
				{
					if (this.heroModel.InstancedGameObject != null)
					{
						this.heroAnimator.SetAnimator(this.heroModel.InstancedGameObject.GetComponent<Animator>());
						this.heroAnim = this.heroModel.InstancedGameObject.GetComponent<Animator>();
						AcHeroHomeTimelineHandler acHeroHomeTimelineHandler = this.heroModel.InstancedGameObject.GetComponent<AcHeroHomeTimelineHandler>();
						if (acHeroHomeTimelineHandler == null)
						{
							acHeroHomeTimelineHandler = this.heroModel.InstancedGameObject.AddComponent<AcHeroHomeTimelineHandler>();
						}
						acHeroHomeTimelineHandler.Init(heroId, o);
						RootMotion.FinalIK.LookAtIK component2 = this.heroModel.InstancedGameObject.GetComponent<RootMotion.FinalIK.LookAtIK>();
						if (component2 != null)
						{
							component2.enabled = false;
						}
						AcBattleFxUniqueHeroEffect component3 = this.heroModel.GetComponent<AcBattleFxUniqueHeroEffect>();
						if (component3 != null)
						{
							component3.Initialize(o, variationNo);
						}
						AcBattleFxUniqueHeroState component4 = this.heroModel.GetComponent<AcBattleFxUniqueHeroState>();
						if (component4 != null)
						{
							component4.Initialize(variationNo);
						}
						// The renderers and collider are cached for ChangeHeroVisibility.
						this.heroRenderers = this.heroModel.GetComponentsInChildren<Renderer>();
						this.heroCollider = this.heroModel.GetComponent<Collider>();
					}
					else
					{
						return Observable.Throw<Unit>(new Exception("Get LcLinkModel Error!!!"));
					}
					return Observable.ReturnUnit();
				}).SelectMany(delegate(Unit _)
				{
					// Releases the previous hero's voice only when a different hero was loaded
					// before.
					if (this.loadedHeroId == 0 || heroId == this.loadedHeroId)
					{
						return Observable.ReturnUnit();
					}
					string aCueName = AcMasterDataHero.Instance.GetVoiceFile(this.loadedHeroId);
					return AcAudioManager.ReleaseVoiceAsObservable(aCueName);
				}).SelectMany(delegate(Unit _)
				{
					// Reloading the same hero keeps the voice that is already loaded.
					if (heroId == this.loadedHeroId)
					{
						return Observable.ReturnUnit();
					}
					string aCueName2 = AcMasterDataHero.Instance.GetVoiceFile(heroId);
					return AcAudioManager.LoadVoiceAsObservable(aCueName2);
				}).Subscribe(delegate(Unit s)
				{
					// loadedHeroId changes only when every step has succeeded.
					this.loadedHeroId = heroId;
					obs.OnNext(Unit.Default);
					obs.OnCompleted();
				}, delegate(Exception e)
				{
					// An instance without an LcLinkModel is destroyed. The error is not passed on:
					// subscribers get the same OnNext and OnCompleted as on success.
					if (heroGameObject != null && this.heroModel == null)
					{
						this.heroModel = heroGameObject.GetComponent<LcLinkModel>();
						if (this.heroModel == null)
						{
							UnityEngine.Object.Destroy(heroGameObject);
						}
					}
					obs.OnNext(Unit.Default);
					obs.OnCompleted();
				});
				return Disposable.Create(delegate()
				{
					dosposable.Dispose();
				});
			});
		}

		public void DestroyHeroModel()
		{
			if (this.heroModel != null)
			{
				// Destroys the look-at target found on the model's hero animation as well as the
				// model itself.
				AcBattleHeroAnimation componentInChildren = this.heroModel.GetComponentInChildren<AcBattleHeroAnimation>();
				if (componentInChildren != null && componentInChildren.LookAtTransform != null)
				{
					UnityEngine.Object.Destroy(componentInChildren.LookAtTransform.gameObject);
				}
				UnityEngine.Object.Destroy(this.heroModel.gameObject);
				this.heroRenderers = null;
			}
		}

		private void TouchHero()
		{
			// Reacts only while animator layer 0 is in the Idle00 state, so touches during any
			// other animation are ignored.
			if (this.heroAnim != null && this.heroAnim.GetCurrentAnimatorStateInfo(0).shortNameHash == UnityEngine.Animator.StringToHash("Idle00"))
			{
				this.heroAnim.SetTrigger("TrgTouch");
				// Next excludes its upper bound, so adding 1 makes the variation range 1 to 5
				// inclusive.
				int value = this.rnd.Next(HeroManager.TOUCH_PATTERN_MIN, HeroManager.TOUCH_PATTERN_MAX + 1);
				this.heroAnim.SetInteger("IntTouchvVriation", value);
			}
		}

		public void PlayVoice(int aGroupId)
		{
			AcHeroHomeTimelineHandler acHeroHomeTimelineHandler = this._getTimelineHandler();
			if (acHeroHomeTimelineHandler != null)
			{
				acHeroHomeTimelineHandler.SendVoice(string.Empty, aGroupId, 0u);
			}
		}

		public void SetReserveVoice(string aStateName, string aName, int aGroupId)
		{
			AcHeroHomeTimelineHandler acHeroHomeTimelineHandler = this._getTimelineHandler();
			if (acHeroHomeTimelineHandler != null)
			{
				acHeroHomeTimelineHandler.SetReserveVoice(aStateName, aName, aGroupId);
			}
		}

		public void ResetReserveVoice()
		{
			AcHeroHomeTimelineHandler acHeroHomeTimelineHandler = this._getTimelineHandler();
			if (acHeroHomeTimelineHandler != null)
			{
				acHeroHomeTimelineHandler.ResetReserveVoice();
			}
		}

		/// <summary>
		/// Returns null while there is no model or no instanced object, which turns the voice
		/// methods into no-ops.
		/// </summary>
		private AcHeroHomeTimelineHandler _getTimelineHandler()
		{
			if (this.heroModel == null || this.heroModel.InstancedGameObject == null)
			{
				return null;
			}
			return this.heroModel.InstancedGameObject.GetComponent<AcHeroHomeTimelineHandler>();
		}

		private static int TOUCH_PATTERN_MIN = 1;

		private static int TOUCH_PATTERN_MAX = 5;

		private HeroAnimator heroAnimator;

		private LcLinkModel heroModel;

		private System.Random rnd = new System.Random();

		private Animator heroAnim;

		private int loadedHeroId;

		private Renderer[] heroRenderers;

		private Collider heroCollider;
	}
}
