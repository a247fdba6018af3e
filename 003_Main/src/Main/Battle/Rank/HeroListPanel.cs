/*
 * Shows the master-data hero list so the player can pick a hero. HeroListView calls
 * HeroListPanel.SetData before it is displayed. That call remembers the user's main hero id, waits
 * for the hero master data to load, and rebuilds one item per record, marking the main hero as
 * selected. Each HeroListPanelComponent draws one item: name, info, asynchronously loaded sprites,
 * rounded stats with bars scaled by a master maximum, and a lock when the user does not own the
 * hero. The chosen hero id goes into MainControl's shared Args, both from SelectHero and from a
 * component's button click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Main.Common;
using Main.Battle.Sequence;

namespace Main.Battle.Rank
{
    public class HeroListPanel : CustomListView<HeroListPanelComponent, HeroListPanelItem>
    {
        /// <summary>
        /// Id of the hero marked selected; it starts as the user's main hero and changes through
        /// SelectHero.
        /// </summary>
        private int heroId;

        public override void Start()
        {
            base.Start();
        }

        public void SetData()
        {
            heroId = Main.CacheData.ObservableUserData.User.mainHeroId;
            // The list is rebuilt inside the subscription, so it runs only after the hero master
            // data has loaded, and each call starts again from an empty list.
            Main.CacheData.ObservableMasterData.Load<AcMasterDataHero>().Subscribe(h =>
                {
                    // The clear and all the adds sit between BeginUpdate and EndUpdate, and the
                    // view is redrawn once after the whole batch.
                    DataSource.BeginUpdate();
                    DataSource.Clear();
                    foreach (var record in AcMasterDataHero.GetRecordList())
                    {
                        HeroListPanelItem item = new HeroListPanelItem();
                        item.record = record;
                        item.interactable = true;
                        item.selected = item.record.Id == heroId;
                        DataSource.Add(item);
                    }
                    DataSource.EndUpdate();
                    UpdateView();
                });
        }

        /// <summary>
        /// Stores the choice both locally and in Args, flags only the matching item as selected and
        /// redraws; an id with no record leaves every item unselected.
        /// </summary>
        public void SelectHero(int heroId)
        {
            this.heroId = heroId;
            MainControl.Instance.Args().HeroId = heroId;
            foreach (HeroListPanelItem item in DataSource)
            {
                item.selected = item.record.Id == heroId;
            }
            UpdateItems();
        }

        protected override void SetData(HeroListPanelComponent component, HeroListPanelItem item)
        {
            component.SetData(item);
        }
    }

    [System.Serializable]
    public class HeroListPanelItem
    {
        public AcMasterDataHeroRecord record;
        public bool selected;
        public bool interactable;
    }

    public class HeroListPanelComponent : CustomListViewItem<HeroListPanelItem>
    {
        [SerializeField] private Text txtName;
        [SerializeField] private Text txtInfo;
        [SerializeField] private Button selectButton;
        [SerializeField] private Image imgHero;
        [SerializeField] private Image imgTypeIcon;
        [SerializeField] private Image selected;

        [SerializeField] private Text txtAttack;
        [SerializeField] private Text txtGuard;
        [SerializeField] private Text txtLife;
        [SerializeField] private Text txtSpeed;
        [SerializeField] private Image imgAttack;
        [SerializeField] private Image imgGuard;
        [SerializeField] private Image imgLife;
        [SerializeField] private Image imgSpeed;

        [SerializeField] private GameObject imgLocked;

        protected override void Start()
        {
            base.Start();

            // The click only writes the hero id to Args and does not call SelectHero, so the
            // selection marks are not redrawn by this handler.
            selectButton.OnClickAsObservable().Subscribe(x =>
            {
                MainControl.Instance.Args().HeroId = Item.record.Id;
            });
        }

        public override void SetData(HeroListPanelItem item)
        {
            Item = item;
            txtName.text = item.record.Name;
            txtInfo.text = item.record.Info;

            // Heroの画像
            string fileName = AcMasterDataHero.Instance.GetMenuListImageFileById(item.record.id);
            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(fileName, true)
                .Subscribe(obj =>
                {
                    imgHero.sprite = obj;
                });

            // Heroタイプマーク
            fileName = AcMasterDataHero.Instance.GetTypeFileByHeroType(item.record.id);
            LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(fileName, true)
                .Subscribe(obj =>
                {
                    imgTypeIcon.sprite = obj;
                });

            selectButton.interactable = item.interactable;
            selected.gameObject.SetActive(item.selected);

            // A null heroInfo means the user does not own this hero, which decides the lock and
            // the button state at the end.
            structure.HeroInfo heroInfo = CacheData.ObservableUserData.Hero.Get(item.record.id);
            AcMasterDataUtility.HeroParam param;
            if (heroInfo != null)
            {
                param = AcMasterDataUtility.GetHeroParam(item.record.id);
            }
            else
            {
                param = AcMasterDataUtility.GetHeroParam(item.record.id);
            }
            // Stats are rounded half away from zero before display, so 12.5 shows as 13 and -12.5
            // as -13.
            txtAttack.text = StringBufferTemporary.Sbt.ToString((int)Math.Round(param.Attack, MidpointRounding.AwayFromZero), -1);
            txtGuard.text = StringBufferTemporary.Sbt.ToString((int)Math.Round(param.Defence, MidpointRounding.AwayFromZero), -1);
            txtLife.text = StringBufferTemporary.Sbt.ToString((int)Math.Round(param.Life, MidpointRounding.AwayFromZero), -1);
            txtSpeed.text = StringBufferTemporary.Sbt.ToString((int)Math.Round(param.MoveSpeed, MidpointRounding.AwayFromZero), -1);
            // Each bar is the raw stat divided by its maximum in the HOME_HERO_PARAM_MAX record;
            // for example, attack 60 with param1 120 fills 0.5. Speed is divided by param5.
            imgAttack.fillAmount = param.Attack / AcMasterDataAll.GetById("HOME_HERO_PARAM_MAX").param1;
            imgGuard.fillAmount = param.Defence / AcMasterDataAll.GetById("HOME_HERO_PARAM_MAX").param2;
            imgLife.fillAmount = param.Life / AcMasterDataAll.GetById("HOME_HERO_PARAM_MAX").param3;
            imgSpeed.fillAmount = param.MoveSpeed / AcMasterDataAll.GetById("HOME_HERO_PARAM_MAX").param5;
            // The final button state depends on ownership and replaces the value set from
            // item.interactable above.
            selectButton.interactable = heroInfo != null;
            imgLocked.SetActive(heroInfo == null);
        }
    }

    public class HeroListView : MainContentView
    {
        [SerializeField] private HeroListPanel panel;

        /// <summary>
        /// The hero list is rebuilt every time before this view shows, so changes to ownership and
        /// the main hero appear.
        /// </summary>
        public override UniRx.IObservable<bool> BeforeDisplay(MainContentView preview)
        {
            panel.SetData();
            return base.BeforeDisplay(preview);
        }
    }

}
