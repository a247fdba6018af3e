/*
 * A button target that opens the transfer form by activating its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcConfigMenuTransferLink : LcMonoBehaviour
{
    [SerializeField]
    protected AcConfigMenuTransferForm mTransferForm;

    protected override void _onStart()
    {
        base._onStart();
    }

    public void OpenTransferCode()
    {
        mTransferForm.OpenTransferForm();
    }
}
