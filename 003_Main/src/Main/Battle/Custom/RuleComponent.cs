/*
 * Shows one custom battle rule as a row with an on/off toggle and a value chosen from a fixed list
 * of steps. In editable rows, the toggle and the up/down buttons change the item. Every change
 * goes through SetButtonInteractive, which writes the chosen value into the shared AcGameStatus
 * rule table at the rule type's index, or writes 0 when the rule is off. Read-only rows take their
 * on state and value from values[0] instead.
 */
using Main.Common;
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Custom
{
	[Serializable]
	public class RuleItem
	{
		public common.BattleRegulation.RegulationType rule;
		public string name;
		public float selectedValue;
		public string valueFormatter;
		public float[] values;
		public bool available;
		public AcMasterDataCustomRuleRecord record;
	}

	public class RuleComponent : FixedListPanelComponent<RuleItem>
	{
		[SerializeField] private bool editable;
		[SerializeField] private Toggle tglAvailable;
		[SerializeField] private Text txtName;
		[SerializeField] private Button btnUp;
		[SerializeField] private Button btnDown;
		[SerializeField] private Text txtValue;
		/// <summary>
		/// Index into Item.values of the value being shown; the up and down handlers keep it
		/// between 0 and values.Length - 1.
		/// </summary>
		private int currentIdx;

		protected override void Start()
		{
			if (editable)
			{
				// Toggling rewrites the shared table right away, so turning a rule off stores 0
				// for it.
				tglAvailable.OnValueChangedAsObservable().Subscribe(b =>
				{
					Item.available = b;
					SetButtonInteractive();
				});
				btnUp.OnClickAsObservable().Subscribe(_ =>
				{
					if (currentIdx + 1 < Item.values.Length)
					{
						this.currentIdx++;
						SetButtonInteractive();
					}
				});
				btnDown.OnClickAsObservable().Subscribe(_ =>
				{
					if (currentIdx > 0)
					{
						this.currentIdx--;
						SetButtonInteractive();
					}
				});
			}
		}

		public override void SetData(RuleItem item)
		{
			this.Item = item;
			txtName.text = item.name;
			txtValue.text = string.Format(item.valueFormatter, item.selectedValue);
			if (editable)
			{
				// Finds the index of selectedValue. With duplicate entries the last match wins,
				// and with no match currentIdx keeps its previous value.
				item.values.ForEachIdx((f, i) =>
				{
					if (f == item.selectedValue)
					{
						this.currentIdx = i;
					}
				});

				SetButtonInteractive();
				tglAvailable.isOn = item.available;
			}
			else
			{
				// A read-only row treats 0 as off, which matches the 0 written for disabled rules.
				if (item.values[0] == 0)
				{
					tglAvailable.isOn = false;
				}
				else
				{
					tglAvailable.isOn = true;
					txtValue.text = string.Format(item.valueFormatter, item.values[0]);
				}
			}
		}

		private void SetButtonInteractive()
		{
			this.Item.selectedValue = Item.values[currentIdx];
			txtValue.text = string.Format(Item.valueFormatter, Item.selectedValue);
			if (Item.available)
			{
				AcGameStatus.Instance.customRuleValue[(int)Item.rule] = Item.selectedValue;
			}
			else
			{
				AcGameStatus.Instance.customRuleValue[(int)Item.rule] = 0;
			}
			// The buttons follow the toggle's state, not Item.available; when the toggle is on,
			// each end of the range disables the button that would move past it.
			btnDown.interactable = tglAvailable.isOn;
			btnUp.interactable = tglAvailable.isOn;
			if (tglAvailable.isOn)
			{
				btnDown.interactable = true;
				btnUp.interactable = true;
				if (currentIdx == 0)
				{
					btnDown.interactable = false;
				}
				// Example: with values {1,2,3} and currentIdx 2, selectedValue is 3, so up is
				// disabled and down stays enabled.
				if (currentIdx == Item.values.Length - 1)
				{
					btnUp.interactable = false;
				}
			}
		}
	}
}
