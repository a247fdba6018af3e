/*
 * Confirmation dialog that shows a limit amount and reports true on submit or false on cancel,
 * closing in both cases.
 */
using Main.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Main.Windows
{
    public class ChargeCheckDialog : BaseWindowCallback<VoidItem, bool>
    {
        //-----------------------------------------------------------------------
        [SerializeField] Text       txtLimitAmount;
        [SerializeField] Button     btnSubmit, btnCancel;
        [SerializeField] string[]   limitAmount;
        //-----------------------------------------------------------------------

        protected override void Start()
        {
	        base.Start();
            Singleton<WindowsManager>.Instance.Add<ChargeCheckDialog>(this);
            
            btnSubmit.OnClickAsObservable().Subscribe(_ =>
            {
                DoSubmitDelegate(true);
				Close();
            });

            btnCancel.OnClickAsObservable().Subscribe(_ =>
            {
                DoSubmitDelegate(false);
				Close();
            });
            gameObject.SetActive(false);
        }
        protected override void BeforeOpen(VoidItem item)
        {
            // The saved home value for HomeChargeAgeIdx indexes the serialized limitAmount
            // strings, so it has to fall within that array's range.
            txtLimitAmount.text = limitAmount[AcSave.LoadHomeValue<int>(ESaveId.HomeChargeAgeIdx)];
        }
    }
}
