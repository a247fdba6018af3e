/*
 * Label/value rows for a list view: BattleRecordPanel hands each BattleRecordItem to a
 * BattleRecordComponent, which keeps it as Item and copies both strings into its two Text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Main.Common;
using uTools;

namespace Main.Account.Analyze {
  [System.Serializable]
  public class BattleRecordItem {
    public string label;
    public string value;
  }

  public class BattleRecordComponent : CustomListViewItem <BattleRecordItem> {
    [SerializeField]
    private Text txtLabel;

    [SerializeField]
    private Text txtValue;

    public override void SetData (BattleRecordItem item) {
      Item = item;
      txtLabel.text = item.label;
      txtValue.text = item.value;
    }
  }

  public class BattleRecordPanel : CustomListView <BattleRecordComponent, BattleRecordItem> {
    protected override void SetData (BattleRecordComponent component, BattleRecordItem item) {
      component.SetData (item);
    }
  }
}
