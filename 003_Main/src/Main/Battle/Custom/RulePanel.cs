/*
 * Manages the list of custom rule rows. The editable list is built lazily from the custom rule
 * master records on the first SetData or GetRules call. SetDefaultRule and SetCompetitionRule
 * reset every row to a preset and redraw. The overload that takes a list builds read-only rows
 * whose single value is read back from the AcGameStatus rule table, so that table must already
 * hold the chosen values.
 */
using static common.BattleRegulation;
using Main.Common;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Battle.Custom
{
	public class RulePanel : NomalListPanel<RuleComponent, RuleItem>
	{
		//デフォルトのままだった時の処理
		public void SetData()
		{
			// Rows are built only once; later calls redraw the existing rows and keep their edits.
			if (DataSource.Count == 0)
			{
				MakeDataSource();
			}
			UpdateItems();
		}

		private void MakeDataSource()
		{
			Singleton<AcMasterDataCustomRule>.Instance.GetRecordList().ForEach(r =>
			{
				var item = new RuleItem();
				item.rule = (RegulationType)r.type;
				item.name = r.Label();
				item.selectedValue = r.DefaultValue();
				item.valueFormatter = r.formatter;
				item.values = r.ValueList().ToArray();
				item.record=r;
				DataSource.Add(item);
			});
		}

		/// <summary>
		/// Returns the live list, so callers see and change the same items the rows show.
		/// </summary>
		public List<RuleItem> GetRules()
		{
			if (DataSource.Count == 0)
			{
				MakeDataSource();
			}
			return DataSource;
		}

		public void SetDefaultRule()
		{
			DataSource.ForEach(item =>
			{
				item.selectedValue = item.record.DefaultValue();
				item.available = false;
			});
			UpdateItems();
			AcGameStatus.ResetHomeCustomRule();
		}

		public void SetCompetitionRule()
		{
			DataSource.ForEach(item =>
			{
				// A negative competition value marks a rule that is off in competition; its
				// selected value is left as it was.
				if (item.record.CompetitionValue() < 0)
				{
					item.available = false;
				}
				else
				{
					item.selectedValue = item.record.CompetitionValue();
					item.available = true;
				}
			});
			UpdateItems();
			//常設のAcGameStatusのcustomRuleValueをセットしないといけない。
			AcGameStatus.ResetHomeCustomRule();
			DataSource.ForEach(item =>
			{
				if (item.record.CompetitionValue() < 0)
				{
					// A disabled rule stores 0 in the table, which RuleComponent reads as off.
					AcGameStatus.Instance.customRuleValue[(int)item.rule] = 0;
				}
				else
				{
					AcGameStatus.Instance.customRuleValue[(int)item.rule] = item.record.CompetitionValue();
				}
			});
		}

		public void SetData(List<RuleItem> rules)
		{
			// Rows are copied only while the list is empty, so a later call with a different list
			// keeps the first rows and only refreshes their values.
			if (DataSource.Count == 0)
			{
				rules.ForEach(r =>
				{
					var item = new RuleItem();
					item.rule = r.rule;
					item.name = r.name;
					item.selectedValue = r.selectedValue;
					item.valueFormatter = r.valueFormatter;
					// A one-slot array, because the read-only row shows values[0], which is
					// refreshed from the table below.
					item.values = new float[1];
					DataSource.Add(item);
				});
			}
			DataSource.ForEach(item =>
			{
				item.values[0] = AcGameStatus.Instance.customRuleValue[(int)item.rule];
			});
			UpdateItems();
		}

		protected override void SetData(RuleComponent component, RuleItem item)
		{
			component.SetData(item);
		}
	}
}
