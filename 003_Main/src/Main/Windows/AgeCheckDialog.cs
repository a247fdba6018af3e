/*
 * Asks the player to pick one of three age brackets, stores the chosen index in home save data,
 * and reports a bool to whoever readied the dialog. It registers itself with WindowsManager and
 * hides itself in Start, so it appears later through Open.
 */
using UnityEngine;
using UnityEngine.UI;

using UniRx;
using System;
using Main.Common;

/// <summary>
/// AgeCheckDialog
/// </summary>
namespace Main.Windows
{
    public class AgeCheckDialog : BaseWindowCallback<VoidItem, bool>
    {
        [SerializeField]
        Button btnAge00;
        [SerializeField]
        Button btnAge01;
        [SerializeField]
        Button btnAge02;
        [SerializeField]
        Toggle tglNotShow;

        protected override void Start()
        {
            base.Start();
            Singleton<WindowsManager>.Instance.Add<AgeCheckDialog>(this);

            btnAge00.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    SaveChargeLimit(0);
                });

            btnAge01.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    SaveChargeLimit(1);
                });

            btnAge02.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    SaveChargeLimit(2);
                });

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Index 2 submits true, and 0 or 1 submit false. The submit delegate runs before Close, so
        /// the caller gets the result before the close tweens start.
        /// </summary>
        private void SaveChargeLimit(int ageIdx)
        {
            AcSave.SaveHomeValue<int>(ESaveId.HomeChargeAgeIdx, ageIdx);
            // 最年少区分の場合のみ「表示しない」設定を保存する
            if (ageIdx == 2)
            {
                if (tglNotShow.isOn)
                {
                    AcSave.SaveHomeValue<bool>(ESaveId.HomeChargeLimitNoCheck, true);
                }
                DoSubmitDelegate(true);
            }
            else
            {
                DoSubmitDelegate(false);
            }
            Close();
        }
    }
}
