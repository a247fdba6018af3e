/*
 * Window that shows a list of rule items. On Start it registers with the window manager and hides
 * itself, and on each opening BeforeOpen hands the given list to its RulePanel.
 */
using System.Collections.Generic;
using Main.Battle.Custom;
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
    public class CustomRuleView : BaseWindow<List<RuleItem>>
    {
        [SerializeField] RulePanel panel;

        protected override void Start()
        {
            base.Start();
            Singleton<WindowsManager>.Instance.Add<CustomRuleView>(this);

            gameObject.SetActive(false);
        }
        protected override void BeforeOpen(List<RuleItem> item)
        {
            panel.SetData(item);
        }
    }
}
