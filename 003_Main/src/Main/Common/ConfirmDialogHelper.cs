/*
 * Drives a two-button confirm dialog. Ready sets the button labels, falling back to system texts
 * when a label is null, stores the callbacks and re-enables both buttons. Each button disables
 * itself on click and runs its callback if one was given. Only OK then calls HideStart on this
 * object's DialogTween, so cancel leaves hiding to its callback or other code. Ready has to run
 * before each showing for the buttons to respond again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;

namespace Main.Common
{
    /// <summary>
    /// 汎用確認ダイヤログ.</summary>
    public class ConfirmDialogHelper : MonoBehaviour
    {
        #region serialize field
        [SerializeField]
        Button okButton = null;
        [SerializeField]
        Button cancelButton = null;
        [SerializeField]
        Text okText = null;
        [SerializeField]
        Text cancelText = null;
        #endregion serialize field

        Action okButtonDelegate;
        Action cancelButtonDelegate;

        void Start()
        {
            okButton.OnClickAsObservable().Subscribe(_ =>
            {
                // Disabling the button before the callback runs stops further clicks from running
                // it again until the next Ready.
                okButton.enabled = false;

                if (okButtonDelegate != null)
                {
                    okButtonDelegate();
                }

                // Requires a DialogTween on the same GameObject.
                this.gameObject.GetComponent<DialogTween>().HideStart();
            });

            cancelButton.OnClickAsObservable().Subscribe(_ =>
            {
                cancelButton.enabled = false;

                if (cancelButtonDelegate != null)
                {
                    cancelButtonDelegate();
                }
            });
        }

        /// <summary>
        /// ボタンの表示テキストをコールバック設定を行う
        /// </summary>
        /// <param name="okName">OKボタン表示テキスト</param>
        /// <param name="cancelName">キャンセルボタン表示テキスト</param>
        /// <param name="okAction">OKボタン起動</param>
        /// <param name="cancelAction">キャンセルボタン起動</param>
        public void Ready(Action okAction, string okName = null, string cancelName = null, Action cancelAction = null)
        {
            if (okName != null)
            {
                okText.text = okName;
            }
            else
            {
                okText.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON00);
            }

            if (cancelName != null)
            {
                cancelText.text = cancelName;
            }
            else
            {
                cancelText.text = SystemTextMaster.GetText(SystemTextMaster.SystemTextId.TX_HOME_SAVE_LINK_NO_LOGIN_BUTTON01);
            }

            okButtonDelegate = okAction;
            cancelButtonDelegate = cancelAction;

            okButton.enabled = true;
            cancelButton.enabled = true;
        }
    }
}
