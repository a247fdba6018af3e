/*
 * Shows one hero's profile screen with the name, the costume variations and a row of medal slots,
 * and lets the player switch costume and fit a medal into a slot. BeforeDisplay loads master data,
 * user data, medal sprites and a camera animation before it fills the view state, builds the
 * variation icons and plays the entry transition. UpdateTop redraws the header, the icon cursors
 * and every slot from m_HeroInfo and the cached medal lists. Clicking a slot opens
 * MedalChangeDialog, and its close callback spends a user medal through a socket request, then
 * plays the slot animation whose events swap in the new images. OnBackButton sends the chosen
 * costume and main hero to the server when either one differs.
 */
using UnityEngine;
using UnityEngine.UI;

//uTools
using uTools;

using System.Linq;
using System.Collections.Generic;

using Network.WebSocket;

using structure;

using Main.Windows;

using UniRx;

namespace Main.Zalvaza
{

	public class HeroProfileView : Main.Common.MainContentView
	{
		[System.Serializable]
		public struct Profile
		{
			public Text m_TextName;
			public Text m_TextVariation;
			public Image m_TypeIcon;
		}

		[System.Serializable]
		public struct Medal
		{
			[System.Serializable]
			public struct Item
			{
				public Button m_Button;
				public Image m_ImageBG;
				public Image m_ImageIcon;
				public Image m_ImageLevelBase;
				public Text m_TextLevel;
				/// <summary>
				/// m_Animator is triggered with "Go To Play" after a medal is fitted,
				/// m_AnimationEvent carries the callbacks that animation invokes, and
				/// m_AnimatorSameColor is shown when another slot of the same costume holds a medal
				/// of the same color.
				/// </summary>
				public Animator m_Animator;
				public MedalAnimationEvent m_AnimationEvent;
				public Animator m_AnimatorSameColor;

				/// <summary>
				/// The button's GameObject stands for the whole slot.
				/// </summary>
				public GameObject m_Root { get { return m_Button.gameObject; } }

				/// <summary>
				/// Position of the slot in m_Items, set in Start and read by the slot's click
				/// handler to pick the slot the dialog edits.
				/// </summary>
				public int Index { get; set; }
			}

			public List<Item> m_Items;
		}


		/// <summary>
		/// Scrolling row of costume icons; the icons are instances of m_DefaultItem under
		/// m_ItemParent and are rebuilt in BeforeDisplay.
		/// </summary>
		[System.Serializable]
		public class Variation
		{
			public GameObject m_DefaultItem;
			public GameObject m_ItemParent;

			public ScrollRect m_ScrollRect;
			/// <summary>
			/// Shown only when scrolling is turned off, that is with five items or fewer.
			/// </summary>
			public GameObject m_OffsetSpace;

			public GameObject m_ArrowLeft;
			public GameObject m_ArrowRight;

			private List<HeroVariationIcon> m_Items = new List<HeroVariationIcon>();
			public List<HeroVariationIcon> Items { get { return m_Items; } }

			/// <summary>
			/// Called every frame from the view's Update; each arrow is shown only while the
			/// content can still scroll in that direction.
			/// </summary>
			public void Update()
			{
				RectTransform viewport = m_ScrollRect.transform as RectTransform;
				RectTransform content = m_ItemParent.transform as RectTransform;

				float width = viewport.rect.width;
				float itemWidth = content.rect.width;

				if (itemWidth <= width)/* スクロール不要 */
				{
					m_ArrowLeft.SetActive(false);
					m_ArrowRight.SetActive(false);
				}
				else/* スクロール有効 */
				{
					// A 10 px margin keeps an arrow hidden when the content rests at or near its
					// end.
					float thresh = 10f;//誤差吸収
					float l = (0f - thresh);
					// Example: viewport 800 and content 1000 give l = -10 and r = -190; at x = 0
					// only the right arrow shows, and at x = -200 only the left one.
					float r = (width - itemWidth + thresh);

					float x = content.anchoredPosition.x;

					m_ArrowLeft.SetActive(x < l);
					m_ArrowRight.SetActive(x > r);
				}
			}

			/// <summary>
			/// スクロールポジションをロビー開始時に指定する
			/// </summary>
			public void SetupScrollPosition(int itemNum, int currentItemIndex)
			{
				// アバター数が５より多いか
				bool overFive = itemNum > 5;
				// With more than five items scrolling is enabled and the content is shifted left
				// so the given index stays in view; otherwise scrolling is off and the content
				// sits at x = 0.
				if (overFive)
				{
					m_ScrollRect.enabled = true;
					m_OffsetSpace.SetActive(false);

					// 缶詰の所持数を考慮したxオフセット補正処理
					int overNum = currentItemIndex + 1 - 5;

					float itemWidth = 175f;
					float rOffset = -100f;// 6つ目以降がはみ出しまくるので, centerベースのずらしで対応する
					// Example: index 6 gives overNum 2 and lip 2 * 175 - 100 = 250, so x = -250;
					// indices 0 to 3 give a negative value that Max clamps to 0.
					float lip = Mathf.Max(overNum * itemWidth + rOffset, 0);

					RectTransform content = m_ItemParent.transform as RectTransform;
					var anchoredPosition = content.anchoredPosition;
					anchoredPosition.x = -lip;
					content.anchoredPosition = anchoredPosition;
				}
				else
				{
					m_ScrollRect.enabled = false;
					m_OffsetSpace.SetActive(true);

					RectTransform content = m_ItemParent.transform as RectTransform;
					var anchoredPosition = content.anchoredPosition;
					anchoredPosition.x = 0f;
					content.anchoredPosition = anchoredPosition;
				}
			}
		}

		/// <summary>
		/// マスター外の参照
		/// </summary>
		[System.Serializable]
		public class Reference
		{
			/// <summary>
			/// Background shown in slots that hold no medal.
			/// </summary>
			public Sprite m_EmptyMedalBG;
			/// <summary>
			/// File names under "Medal/" loaded into MedalBGs; m_MedalIconFiles feeds MedalIcons
			/// the same way.
			/// </summary>
			public List<string> m_MedalBGFiles;
			private List<Sprite> m_MedalBGs;
			public List<string> m_MedalIconFiles;
			private List<Sprite> m_MedalIcons;

			/// <summary>
			/// Set as soon as loading starts, so later calls return an observable that completes at
			/// once and the lists keep their first contents.
			/// </summary>
			private bool isLoadImages = false;

			public IObservable<Unit> LoadMedalImage()
			{
				if(isLoadImages) return Observable.ReturnUnit();

				m_MedalBGs = new List<Sprite>();
				m_MedalIcons = new List<Sprite>();

				List<IObservable<Sprite>> bgTemp = new List<IObservable<Sprite>>();
				for (int i = 0; i < m_MedalBGFiles.Count; i++)
				{
					bgTemp.Add( LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Medal/" + m_MedalBGFiles[i]) );
				}
				List<IObservable<Sprite>> iconTemp = new List<IObservable<Sprite>>();
				for (int i = 0; i < m_MedalIconFiles.Count; i++)
				{
					iconTemp.Add( LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>("Medal/" + m_MedalIconFiles[i]) );
				}

				// Each WhenAll waits for every sprite of one list and appends them together; the
				// final WhenAll completes only when both lists are filled.
				var load = Observable.WhenAll(bgTemp).SelectMany( sprs => {
					m_MedalBGs.AddRange( sprs );
					return Observable.ReturnUnit();
				});
				var load2 = Observable.WhenAll(iconTemp).SelectMany( sprs => {
					m_MedalIcons.AddRange( sprs );
					return Observable.ReturnUnit();
				});

				isLoadImages = true;

				return Observable.WhenAll( load, load2 );
			}
			
			/// <summary>
			/// Both lists are null until LoadMedalImage has been called, and they stay empty until
			/// its observable has finished.
			/// </summary>
			public List<Sprite> MedalBGs{get{ return m_MedalBGs; }}
			public List<Sprite> MedalIcons{get{ return m_MedalIcons; }}
		}


		[SerializeField] private Reference	m_Reference;
		
		[SerializeField] private Profile	m_Profile;
		[SerializeField] private Variation	m_Variation;
		[SerializeField] private Medal		m_Medal;

		/// <summary>
		/// Seconds; used as the delay of the tween groups in Start and as the length of the
		/// transition effect.
		/// </summary>
		[SerializeField] private float transitionDuration = 0.6f;

		[SerializeField] private Button m_Return;

		private int m_HeroId;
		private AcMasterDataHeroRecord m_HeroRecord;
		private structure.HeroInfo m_HeroInfo;

		/// <summary>
		/// Slot chosen by the last click, read later by the dialog close callback for the request
		/// and the animation.
		/// </summary>
		private int	m_CurrentMedalIndex;

		// 外観変更前の変更状態
		private Sprite m_SpriteNewMedalBG;
		/// <summary>
		/// This and the background sprite above are filled by GetSpriteNewMedalBG and
		/// GetSpriteNewMedalIcon and applied by the OnSetupImage animation event.
		/// </summary>
		private Sprite m_SpriteNewMedalIcon;

		/// <summary>
		/// Costume number on entry, compared in OnBackButton and written back if the server rejects
		/// the change.
		/// </summary>
		private int m_OldCostumeNo;

		/// <summary>
		/// Builds a new filtered list on each read, holding this hero's medals for the currently
		/// selected costume, so a costume switch changes what every slot shows.
		/// </summary>
		private List<structure.HeroMedalInfo> CurrentHeroMedalInfos
		{
			get{ 
				return m_HeroMedalinfos.Where(i => i.heroId == m_HeroId && i.costumeNo == m_HeroInfo.costumeNo).ToList();
			}
		}

		// 保持中の缶詰
		private List<structure.HeroMedalInfo> m_HeroMedalinfos;
		/// <summary>
		/// The user's owned medals with counts; OnCloseMedalChangeDialog lowers the count of the
		/// spent entry locally.
		/// </summary>
		private List<structure.UserMedalInfo> m_UserMedalinfos;


		/// <summary>
		/// Redraws from m_HeroRecord and m_HeroInfo; called at the end of BeforeDisplay's setup and
		/// after each costume change.
		/// </summary>
		private void UpdateTop()
		{
			m_Profile.m_TextName.text = m_HeroRecord.Name;
			m_Profile.m_TextVariation.text = m_HeroRecord.VariationName( m_HeroInfo.costumeNo );

			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(m_HeroRecord.UiIcon()).Subscribe(
				_sprite => {
				m_Profile.m_TypeIcon.sprite = _sprite;
				});

			m_Variation.Items.ForEach((HeroVariationIcon item) => {
				bool isSelected = (item.CostumeNo == m_HeroInfo.costumeNo);
				item.m_Cursor.enabled = isSelected;
				item.m_Arrow.enabled = isSelected;
			});

			m_Medal.m_Items.ForEachIdx((HeroProfileView.Medal.Item item, int index) => {
				// Finds the medal whose medalIndex matches the slot position; without one,
				// GetRecord is asked for id 0 and the slot takes the empty branch.
				var info = CurrentHeroMedalInfos.FirstOrDefault(i => i.medalIndex == index);
				AcMasterDataHeroMedalRecord medalData = AcMasterDataHeroMedal.Instance.GetRecord((null != info) ? info.medalId : 0);
				if((null != info) && (null != medalData))
				{
					// The costume is captured at call time, and each load callback applies its
					// sprite only if that costume is still selected, so a slow load for a previous
					// costume does not overwrite the slot.
					System.Action<int, string, string> a = (int costumeNo, string bgPath, string iconPath) => {
						int _costumeNo = costumeNo;

						// BG
						item.m_ImageBG.enabled = false;
						LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(bgPath).Subscribe(
							_sprite => {
								if(_costumeNo == m_HeroInfo.costumeNo)
								{
									item.m_ImageBG.enabled = true;
									item.m_ImageBG.sprite = _sprite;
								}
							});

						// ICON
						item.m_ImageIcon.enabled = false;
						LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(iconPath).Subscribe(
							_sprite => {
								// Multi Object Call(Unload Callback)
								if(_costumeNo == m_HeroInfo.costumeNo)
								{
									item.m_ImageIcon.enabled = true;
									item.m_ImageIcon.sprite = _sprite;
								}
							});
					};
					a(m_HeroInfo.costumeNo, AcMasterDataHeroMedalRecord.GetFilePathColor(info.medalColor), medalData.FilePathIcon);

					item.m_ImageLevelBase.enabled = true;
					item.m_TextLevel.enabled = true;
					item.m_TextLevel.text = medalData.TextLevel;

					// Counts this costume's medals of the same color, this slot included; the link
					// animation object is active only with two or more.
					var totalCount = CurrentHeroMedalInfos.Count(i => i.medalColor == info.medalColor);
					item.m_AnimatorSameColor.gameObject.SetActive(totalCount > 1);
					// 同色の缶詰カウントが1の場合、アニメは再生しない
					item.m_AnimatorSameColor.Play("MedalLinkAni", 0, 0f);// 再生して置く
				}
				else
				{
					item.m_ImageBG.enabled = true;
					item.m_ImageBG.sprite = m_Reference.m_EmptyMedalBG;

					item.m_ImageIcon.enabled = false;
					item.m_ImageLevelBase.enabled = false;
					item.m_TextLevel.enabled = false;
					// 同色の缶詰カウントが1以下の場合、アニメキャンセル
					item.m_AnimatorSameColor.gameObject.SetActive(false);
				}
			});
		}


		CompositeDisposable disposables = new CompositeDisposable();
		/// <summary>
		/// Clear disposes the previous ChangeModel subscription before a new one is added, so only
		/// the latest costume request stays subscribed.
		/// </summary>
		void LoadHeroModel(int variationNo)
		{
			disposables.Clear();
			MainControl.Instance.HeroManager.ChangeModel(m_HeroId, variationNo).Subscribe(_=>{}).AddTo(disposables);
		}


		void OnDisable()
		{
		}

		protected override void Start()
		{
			base.Start();
			
			// Tween groups 0 and 2 wait transitionDuration so they start after the transition
			// effect.
			tweener[0].ForEach(tw => tw.delay = transitionDuration);
			tweener[2].ForEach(tw => tw.delay = transitionDuration);
			m_Medal.m_Items.ForEachIdx((item, index) => {
				item.Index = index;
			
				// A click stores the slot index and hands the dialog this costume's medals and the
				// user's medal list; the dialog result arrives in OnCloseMedalChangeDialog.
				item.m_Button.OnClickAsObservable().Subscribe ( _ => {
					m_CurrentMedalIndex = item.Index;
		
					MedalChangeDialog.Context context = new MedalChangeDialog.Context();
					context.heroId = m_HeroId;
					context.heroCostumeNo = m_HeroInfo.costumeNo;
					context.heroMedalIndex = m_CurrentMedalIndex;
					context.heroMedalInfos = CurrentHeroMedalInfos;
					context.userMedalInfos = m_UserMedalinfos;
					context.heroRecord = m_HeroRecord;
					WindowsManager.Instance.Show<MedalChangeDialog, MedalChangeDialog.Context, bool>(context, OnCloseMedalChangeDialog);
				});
			});
			
			BtnBack2BtnOther = true;

			m_Return.OnClickAsObservable().Subscribe ( _ => {
				MainControl.Instance.OnClickBackButton();
			});

			// AddTo(this) ends this subscription together with the component.
			this.OnViewGo.AsObservable().Subscribe(_ => {
				AcTutorialManager.Instance.PlayTutorialAsObservable((TutorialId)3008).Subscribe(__ => {});
			}).AddTo(this);
		}

		private const string CAMERA_MEDAL_TO_GACHA = "ch_cam_anim_menu_medal_to_gacha00";
		private const string CAMERA_GACHA_TO_MEDAL = "ch_cam_anim_menu_gacha_to_medal00";
		

		/// <summary>
		/// Drives the variation arrow visibility every frame.
		/// </summary>
		void Update()
		{
			m_Variation.Update();
		}

		/// <summary>
		/// 缶詰チェンジダイアログ
		/// </summary>
		/// <param name="isDecide">If set to <c>true</c> is decide.</param>
		private void OnCloseMedalChangeDialog(bool isDecide)
		{
			// A cancelled dialog leaves everything unchanged.
			if(!isDecide) return;
			
			UserMedalInfo useUserMedalInfo = null;
			// A medal whose medalType equals the hero id is preferred when its count is above
			// zero, then one of medalType 0; with neither, the not-enough message is shown.
			// Example: hero 12 with no type 12 medals and three of type 0 spends a type 0 medal.
			var heroTemplateMedal = m_UserMedalinfos.FirstOrDefault(i => i.medalType == m_HeroId);
			int heroMedalCount = heroTemplateMedal != null ? heroTemplateMedal.count : 0;
			if(heroMedalCount > 0)
			{
				useUserMedalInfo = heroTemplateMedal;
			}
			else
			{
				var UnknownTemplateMedal = m_UserMedalinfos.FirstOrDefault(i => i.medalType == 0);
				int UnknownMedalCount = UnknownTemplateMedal != null ? UnknownTemplateMedal.count : 0;
				if(UnknownMedalCount > 0)
				{
					useUserMedalInfo = UnknownTemplateMedal;
				}
			}

			if(useUserMedalInfo != null)
			{
				MainControl.Instance.ShowConfirmDialog(
						AcMasterDataText.GetText (TEXT_ID_MAIN.TX_MEDAL_CHANGE_TITLE),
						AcMasterDataText.GetText (TEXT_ID_MAIN.TX_MEDAL_CHANGE_TEXT),
						() => {
					message.ReqSetHeroMedal req = new message.ReqSetHeroMedal();
					req.heroId = m_HeroId;
					req.costumeNo = m_HeroInfo.costumeNo; 
					req.userMedalType = useUserMedalInfo.medalType;
					req.heroMedalIndex = m_CurrentMedalIndex;//ロビーで装着した

					// The response replaces the entry for the same hero, costume and slot in the
					// cached list, and the same slot in m_HeroInfo.medalList, so
					// CurrentHeroMedalInfos and UpdateTop see the new medal.
					ObservableSocket.Request(req).Subscribe(res => {
						HeroMedalInfo newHeroMedalInfo = res.setHeroMedalInfo;
	
						m_HeroMedalinfos.RemoveAll(i => i.heroId == newHeroMedalInfo.heroId
									&& i.costumeNo == newHeroMedalInfo.costumeNo
										&& i.medalIndex == newHeroMedalInfo.medalIndex);
						m_HeroMedalinfos.Add(newHeroMedalInfo);
	
						m_HeroInfo.medalList.RemoveAll(i => i.medalIndex == newHeroMedalInfo.medalIndex);
						m_HeroInfo.medalList.Add(newHeroMedalInfo);
	
						// The local decrement mirrors the spend without fetching the user medals
						// again.
						useUserMedalInfo.count -= 1;
						var mItem = m_Medal.m_Items[m_CurrentMedalIndex];
	
						// Animation SE
						mItem.m_Animator.SetTrigger("Go To Play");
						AcAudioManager.PlaySe("se_ui_heromedal_effect00");
	
						// Sprites are fetched now so OnSetupImage can use them; a sprite not among
						// the preloaded ones is assigned only when its own load completes.
						GetSpriteNewMedalBG(newHeroMedalInfo.medalColor);
						GetSpriteNewMedalIcon(newHeroMedalInfo.medalId);
						
						// ４色ランダム画像切り替え
						mItem.m_AnimationEvent.m_OnRandomImage = () => {
							// Called by the animation event during the effect, showing random
							// preloaded backgrounds and icons before the result appears.
							mItem.m_ImageBG.sprite = m_Reference.MedalBGs.Random();
							mItem.m_ImageIcon.enabled = true;
							mItem.m_ImageIcon.sprite = m_Reference.MedalIcons.Random();
						};

						// 演出終了時にモデル更新
						mItem.m_AnimationEvent.m_OnSetupImage = () => {
							// 新衣装に切り替え
							mItem.m_ImageBG.sprite = m_SpriteNewMedalBG;
							mItem.m_ImageIcon.enabled = true;
							mItem.m_ImageIcon.sprite = m_SpriteNewMedalIcon;
		
							// OnSetupImage runs at the end of the effect, showing the new medal's
							// images and level, playing the hero's LikeIt reaction only when the
							// model is in Idle00.
							var medalData = AcMasterDataHeroMedal.Instance.GetRecord(newHeroMedalInfo.medalId);
							mItem.m_ImageLevelBase.enabled = true;
							mItem.m_TextLevel.enabled = true;
							mItem.m_TextLevel.text = medalData.TextLevel;

							// 特殊モーション再生
							if(MainControl.Instance.HeroManager.Animator().IsStateName("Idle00"))
							{
								MainControl.Instance.HeroManager.Animator().TrgLikeIt();
								MainControl.Instance.HeroManager.SetReserveVoice("LikeIt", string.Empty, 96);
							}
	
							// 全て初期化
							m_Medal.m_Items.ForEachIdx((_item, index) => {
								// Every slot's link animation is refreshed because the new color
								// can change the same-color count of other slots.
								var info = CurrentHeroMedalInfos.FirstOrDefault(m => m.medalIndex == index);
								if((null != info) && (info.medalId != 0))
								{
									var totalCount = CurrentHeroMedalInfos.Count(i => i.medalColor == info.medalColor);
									_item.m_AnimatorSameColor.gameObject.SetActive(totalCount > 1);
									// 同色の缶詰カウントが1の場合、アニメは再生しない
									_item.m_AnimatorSameColor.Play("MedalLinkAni", 0, 0f);// 再生して置く
								}
							});

							//演出結果のSE
							string levelstr = (medalData.level - 1).ToString("00");
							// Example: level 1 gives the suffix "00" and level 3 gives "02".
							AcAudioManager.PlaySe("se_ui_heromedal_result" + levelstr);
	
							// 演出終了
							MainControl.Instance.SetBlocking(false);
						};

						// Input stays blocked from the response until OnSetupImage lifts it at the
						// end of the effect; the callbacks are assigned first.
						MainControl.Instance.SetBlocking(true);
					});
				});
			}
			else
			{
				// Without a usable medal, only the error message is shown, with an empty confirm
				// action.
				MainControl.Instance.ShowConfirmDialog(
						AcMasterDataText.GetText (TEXT_ID_MAIN.TX_MEDAL_CHANGE_TITLE),
						AcMasterDataText.GetText (TEXT_ID_MAIN.TX_MEDAL_CHANGE_ERROR_NOT_ENOUGH_TEXT),
						() => {
				});
			}
		}
		
		/// <summary>
		/// 新衣装に合わせたメダル背景画像の取得
		/// </summary>
		private void GetSpriteNewMedalBG(structure.HeroMedalInfo.Color color)
		{
			// Looks in the preloaded backgrounds by file name first, and only loads from the asset
			// bundle when no match is found.
			string fileName = AcMasterDataHeroMedalRecord.GetFileNameColor(color);
			Sprite fromMasterObj = m_Reference.MedalBGs.FirstOrDefault(i => i.name == fileName);
			if(fromMasterObj != null)
			{
				m_SpriteNewMedalBG = fromMasterObj;
			}
			else
			{
				string filePath = AcMasterDataHeroMedalRecord.GetFilePathColor(color);
				LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(filePath).Subscribe(
					_sprite => {
						m_SpriteNewMedalBG = _sprite;
					});
			}
		}

		private void GetSpriteNewMedalIcon(int id)
		{
			// Icon counterpart of GetSpriteNewMedalBG, taking the file name and path from the
			// medal's master record.
			var medalData = AcMasterDataHeroMedal.Instance.GetRecord(id);
			string fileName = medalData.FileNameIcon;
			Sprite fromMasterObj = m_Reference.MedalIcons.FirstOrDefault(i => i.name == fileName);
			if(fromMasterObj != null)
			{
				m_SpriteNewMedalIcon = fromMasterObj;
			}
			else
			{
				string filePath = medalData.FilePathIcon;
				LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(filePath).Subscribe(
					_sprite => {
						m_SpriteNewMedalIcon = _sprite;
					});
			}
		}

		/*
		 * override
		 */
		public override bool UseMainArgs() { return true; }
		
		public override IObservable<bool> BeforeDisplay(Main.Common.MainContentView preview)
		{
			return Observable.Create<bool>( obs => {
				
				// All loads run together, and setup continues only once every one of them has
				// finished.
				Observable.WhenAll(Main.CacheData.ObservableMasterData.Load<AcMasterDataHero>(),
					Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.MAIN),
					Main.CacheData.ObservableMasterData.LoadText(TEXT_GROUP_INDEX.HERO),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataHeroChallenge>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataHeroLevel>(),
					Main.CacheData.ObservableMasterData.Load<AcMasterDataCardSkill>(),// ステータス使用
					Main.CacheData.ObservableMasterData.Load<AcMasterDataHeroMedal>(),
					Main.CacheData.ObservableUserData.GetHero(true),
					Main.CacheData.ObservableUserData.GetUserMedal(true),
					Main.CacheData.ObservableUserData.GetHeroMedal(true),
					m_Reference.LoadMedalImage(),
					MainControl.Instance.HomeUtil.MainCameraAnimationLoadAsObservable(CAMERA_GACHA_TO_MEDAL)
				).Subscribe ( __ => {

					//--
					m_HeroId = MainControl.Instance.Args().ConfirmHeroId;
					m_HeroRecord = AcMasterDataHero.GetById(m_HeroId);
					m_HeroInfo = Main.CacheData.ObservableUserData.Hero.Get(m_HeroId);

					// 外観の変更があったとき比較用
					m_OldCostumeNo = m_HeroInfo.costumeNo;

					m_UserMedalinfos = Main.CacheData.ObservableUserData.UserMedalInfos.List();
					m_HeroMedalinfos = Main.CacheData.ObservableUserData.HeroMedalInfos.List();
					
					// Old icons are destroyed and the list cleared so entering the screen again
					// does not stack duplicates.
					m_Variation.Items.ForEach(item => {
						Destroy(item.gameObject);
					});
					m_Variation.Items.Clear();
					m_HeroRecord.VariationList.ForEach((int costumeNo) => {
						var obj = Instantiate(m_Variation.m_DefaultItem, m_Variation.m_ItemParent.transform) as GameObject;
						var item = obj.GetComponent<HeroVariationIcon>();
						item.CostumeNo = costumeNo;
						m_Variation.Items.Add(item);
					});
					m_Variation.Items.ForEach((HeroVariationIcon item) => {
						item.m_Button.OnClickAsObservable().Subscribe(_ => {
							// Clicking the costume already selected does nothing; otherwise the
							// model reloads and the view redraws.
							if(m_HeroInfo.costumeNo != item.CostumeNo)
							{
								m_HeroInfo.costumeNo = item.CostumeNo;
								LoadHeroModel(item.CostumeNo);
								UpdateTop();
							}
						});
						// 所持中のみ選択可能
						bool usable = m_HeroInfo.costumeList.Contains(item.CostumeNo);
						// Only costumes listed in costumeList can be clicked.
						item.m_Button.interactable = usable;
						
						LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(
							m_HeroRecord.UiGameDeck(item.CostumeNo)
						).Subscribe(
							_sprite => {
								item.m_FaceIcon.sprite = _sprite;
						});
					});
					UpdateTop();
	
					m_Variation.SetupScrollPosition(m_Variation.Items.Count, m_HeroInfo.costumeNo);
					
					//--
					Singleton<HomeTransitionEffect>.Instance.ShowAndWaitEffect(transitionDuration /* Color option */).SelectMany( _2 => {

						// The hero id is read from Args again after the transition to choose the
						// model to load.
						int currentConfirmHeroId = MainControl.Instance.Args().ConfirmHeroId ;
						var heroInfo = Main.CacheData.ObservableUserData.Hero.Get(currentConfirmHeroId);
	 
						return MainControl.Instance.HeroManager.ChangeModel(currentConfirmHeroId, heroInfo.costumeNo);
		
					}).Subscribe( _2 => {
						// After a 0.5 s pause the camera blends, the effect fades out and true is
						// emitted.
						Observable.Timer(System.TimeSpan.FromSeconds(0.5)).Subscribe(___/* Delay option */ => {	
							//--
							MainControl.Instance.HomeUtil.MainCameraAnimationLoadAndBlend(CAMERA_GACHA_TO_MEDAL);
							MainControl.Instance.HomeUtil.TrgSelected();
							// 画面フェードアウト
							Singleton<HomeTransitionEffect>.Instance.HideEffect(-1f);

							obs.OnNext(true);
							obs.OnCompleted();
						},
						e => {
							// Each failure path emits false and then completes, so the caller gets
							// a bool instead of an error.
							obs.OnNext(false);
							obs.OnCompleted();
						});
					},
					e => {
						obs.OnNext(false);
						obs.OnCompleted();
					});
				},
				e => {
					obs.OnNext(false);
					obs.OnCompleted();
				}
				);
				
				return Disposable.Create(() => {});
			});
		}
		
		public override IObservable<bool> OnBackButton(Main.Common.MainContentView preview)
		{
			return
				Singleton<HomeTransitionEffect>.Instance.ShowAndWaitEffect(transitionDuration)
					.SelectMany( _ => MainControl.Instance.HomeUtil.MainCameraAnimationLoadAsObservable(CAMERA_MEDAL_TO_GACHA) )
					.SelectMany( _unit => {
					
						// Stops any pending model change from a costume click.
						disposables.Clear();
						
						// The request is sent only when the costume changed or this hero is not
						// the main hero.
						bool isCostumeNoChange = m_OldCostumeNo != m_HeroInfo.costumeNo;
						bool isMainHeroChange = Main.CacheData.ObservableUserData.User.mainHeroId != m_HeroInfo.heroId;
						if( isCostumeNoChange || isMainHeroChange )
						{
							message.ReqSetHeroList req = new message.ReqSetHeroList();
							req.mainHeroId = m_HeroId;
							message.ReqSetHeroList.Variation variation = new message.ReqSetHeroList.Variation();
							variation.heroId = m_HeroId;
							variation.variationNo = m_HeroInfo.costumeNo;//装着する衣装
							req.variationlist.Add(variation);
		
							// The request is not awaited and true is returned regardless; success
							// updates the cached main hero and the confirm id, and failure puts
							// the old costume back into m_HeroInfo.
							ObservableSocket.Request(req).Subscribe(r => {
								Main.CacheData.ObservableUserData.User.mainHeroId = m_HeroInfo.heroId;
								MainControl.Instance.Args().ConfirmHeroId = m_HeroInfo.heroId;//ロビーでのコンファーム更新
							},
							e => {
								m_HeroInfo.costumeNo = m_OldCostumeNo;
							});
						}
		
						// The camera blends back while the effect still covers the screen, before
						// it fades out.
						MainControl.Instance.HomeUtil.MainCameraAnimationBlend(CAMERA_MEDAL_TO_GACHA);
						MainControl.Instance.HeroManager.ResetReserveVoice();
						
						Singleton<HomeTransitionEffect>.Instance.HideEffect(-1f);
			
						return Observable.Return( true );
					});
		}
		
		public override void BeforeDisplayOnBack(Main.Common.MainContentView preview)
		{
			base.BeforeDisplayOnBack(preview);
		}

	}
}
