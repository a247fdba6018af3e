using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Boot
{
	/// <summary>
	/// The boot screen's card picker: every card of the card master. Tapping a card hands it, with
	/// its picture, to the boot screen (AcBootSceneManager.SetCard).
	/// </summary>
	public class CardList : Main.Common.FixedListPanel<CardListComponent, CardItem>
	{
		/// <summary>Fills the list from the card and skill masters (call once they are loaded).</summary>
		public void SetData()
		{
			var items = new List<CardItem>();
			foreach (var card in Singleton<AcMasterDataCard>.Instance.GetAllRecords())
			{
				var item = new CardItem();
				item.card = card;
				item.skill = Singleton<AcMasterDataCardSkill>.Instance.GetRecordById(card.skill_id);
				items.Add(item);
			}
			DataSource = items;
			UpdateItems();
		}
	}

	/// <summary>One card of the boot screen's card picker.</summary>
	public class CardListComponent : Main.Common.FixedListPanelComponent<CardItem>
	{
		[SerializeField] private Button m_button;
		[SerializeField] private Image m_image;
		[SerializeField] private Text m_name;

		protected override void Start()
		{
			base.Start();
			m_button.OnClickAsObservable().Subscribe(_ =>
			{
				FindObjectOfType<AcBootSceneManager>().SetCard(Item.card.id, m_image.sprite);
			}).AddTo(this);
		}

		public override void SetData(CardItem item)
		{
			Item = item;
			m_name.text = item.card.id.ToString();
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(item.card.DeckImage(), true).Subscribe(s => m_image.sprite = s);
		}
	}

	/// <summary>One hero costume of the boot screen's hero picker.</summary>
	public class HeroItem
	{
		public AcMasterDataHeroRecord hero;
		public int costumeNo;
	}

	/// <summary>
	/// The boot screen's hero picker: every hero of the hero master (first costume). Tapping one
	/// hands it, with its picture, to the boot screen (AcBootSceneManager.SetHero).
	/// </summary>
	public class HeroList : Main.Common.FixedListPanel<HeroListComponent, HeroItem>
	{
		/// <summary>Fills the list from the hero master (call once it is loaded).</summary>
		public void SetData()
		{
			var items = new List<HeroItem>();
			foreach (var hero in AcMasterDataHero.GetRecordList())
			{
				var item = new HeroItem();
				item.hero = hero;
				item.costumeNo = 0;
				items.Add(item);
			}
			DataSource = items;
			UpdateItems();
		}
	}

	/// <summary>One hero of the boot screen's hero picker.</summary>
	public class HeroListComponent : Main.Common.FixedListPanelComponent<HeroItem>
	{
		[SerializeField] private Button m_button;
		[SerializeField] private Image m_image;
		[SerializeField] private Text m_name;

		protected override void Start()
		{
			base.Start();
			m_button.OnClickAsObservable().Subscribe(_ =>
			{
				FindObjectOfType<AcBootSceneManager>().SetHero(Item.hero.id, Item.costumeNo, m_image.sprite);
			}).AddTo(this);
		}

		public override void SetData(HeroItem item)
		{
			Item = item;
			m_name.text = item.hero.id.ToString();
			LcAssetBundleLoaderEx.LoadAssetAsObservable<Sprite>(item.hero.UiGameDeck(item.costumeNo), true).Subscribe(s => m_image.sprite = s);
		}
	}
}
