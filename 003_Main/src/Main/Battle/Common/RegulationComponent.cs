/*
 * Shows one battle rule row: its name, its formatted value, an enable toggle, and up/down buttons
 * that step through a fixed list of allowed values. Each change is written at once to the user's
 * battle regulation of the same type. currentIdx tracks where the selected value sits in values,
 * so the buttons know when an end is reached.
 */
using UnityEngine;
using UnityEngine.UI;

using Main.Common;
using UniRx;
using Main.Util;
using System;

namespace Main.Battle.Common
{
	[System.Serializable]
	public class RegulationItem
	{
		/// <summary>
		/// Key used to fetch the user's battle regulation that this row edits.
		/// </summary>
		public int type;
		public string name;
		public float selectedValue;
		/// <summary>
		/// Passed to string.Format with selectedValue as argument {0}.
		/// </summary>
		public string valueFormatter;
		/// <summary>
		/// Allowed values in stepping order; selectedValue is located in this list by exact
		/// comparison.
		/// </summary>
		public float[] values;
		public bool available;
		public bool editable;
		public bool hidden;
		public bool invalidCompe;
		public bool hiddenCompe;
	}

	public class RegulationComponent : Main.Common.FixedListPanelComponent<RegulationItem>
	{
		[SerializeField] protected Toggle tglAvailable;
		[SerializeField] protected Text txtName;
		[SerializeField] protected Button btnUp;
		[SerializeField] protected Button btnDown;
		[SerializeField] protected Text txtValue;
		/// <summary>
		/// Index into Item.values of the shown value; SetData changes it only when a match is
		/// found, otherwise it keeps the previous row's index.
		/// </summary>
		protected int currentIdx = 0;

		protected override void Start()
		{
			// 増加ボタン
			btnUp.OnClickAsObservable().Subscribe((_) =>
				{
					if ( Item.editable == false ) return;

					// Stops at the last entry: with values [1, 2, 3] and currentIdx 2, pressing up
					// does nothing.
					if (currentIdx + 1 < Item.values.Length)
					{
						currentIdx++;
						Item.selectedValue = Item.values[currentIdx];
						// The new value goes to user data at once rather than on a later
						// confirmation.
						CacheData.ObservableUserData.GetBattleRegulationByType(Item.type).SetValue(Item.selectedValue);
						txtValue.text = string.Format (Item.valueFormatter, Item.selectedValue);
						SetButtonInteractable();
					}
				});
			// 減少ボタン
			btnDown.OnClickAsObservable().Subscribe((_) =>
				{
					if ( Item.editable == false ) return;
					
					if (currentIdx > 0)
					{
						currentIdx--;
						Item.selectedValue = Item.values[currentIdx];
						CacheData.ObservableUserData.GetBattleRegulationByType(Item.type).SetValue(Item.selectedValue);
						txtValue.text = string.Format (Item.valueFormatter, Item.selectedValue);
						SetButtonInteractable();
					}
				});
		}

		/// <summary>
		/// データのセット
		/// </summary>
		/// <param name="item">Item.</param>
		public override void SetData(RegulationItem item)
		{
			Item = item;

			// Either hidden flag deactivates the row and skips all other setup, so its texts and
			// listeners keep whatever they had before.
			if(item.hidden || item.hiddenCompe)
			{
				if (this.gameObject.activeSelf)
					this.gameObject.SetActive (false);
			}
			else
			{
				if (!this.gameObject.activeSelf)
					this.gameObject.SetActive (true);

				// トグルボタンの登録情報初期化
				tglAvailable.onValueChanged.RemoveListener(OnChecked);

				// ルール名
				txtName.text = item.name;
				// 値
				txtValue.text = string.Format (item.valueFormatter, item.selectedValue);
				// Exact float comparison; if values contain duplicates, the last matching index
				// wins.
				item.values.ForEachIdx((f, i) =>
					{
						if (f == item.selectedValue)
						{
							currentIdx = i;
						}
					});
				// 有効フラグ
				tglAvailable.isOn = item.available;
				// 有効フラグの入力可、不可
				tglAvailable.interactable = item.editable;

				// ボタンの入力可、不可
				btnUp.interactable = item.editable;
				// A non-editable row keeps both buttons off; for an editable row,
				// SetButtonInteractable then refines them by availability and position.
				btnDown.interactable = item.editable;

				// ボタンの表示の初期化
				if ( item.editable ) SetButtonInteractable();
				// トグルボタンの登録情報初期化
				tglAvailable.onValueChanged.AddListener(OnChecked);
			}
		}

		/// <summary>
		/// 有効フラグのON.OFF設定
		/// </summary>
		/// <param name="ison">If set to <c>true</c> ison.</param>
		private void OnChecked(bool ison)
		{
			if ( Item.editable == false ) return;

			Item.available = ison;

			// The rule is enabled or disabled in user data; the buttons are re-evaluated
			// afterwards because they require the rule to be available.
			CacheData.ObservableUserData.GetBattleRegulationByType(Item.type).enabled = ison;

			if (ison)
			{
				Singleton<MainControl>.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_SYSEM_ON00);
			}
			else
			{
				Singleton<MainControl>.Instance.HomeUtil.PlaySe(SoundSeMain.SE_UI_SYSEM_OFF00);
			}

			SetButtonInteractable();
		}

		/// <summary>
		/// ボタンの表示状態
		/// </summary>
		private void SetButtonInteractable()
		{
			// Up needs a following value and down a preceding one; both stay off while the rule is
			// unavailable.
			btnUp.interactable = Item.available && currentIdx < Item.values.Length-1;
			btnDown.interactable = Item.available && currentIdx > 0;
		}
	}
}
