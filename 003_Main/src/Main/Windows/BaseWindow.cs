/*
 * Generic window base that holds an item of type T, plays its uTweener animations forward on Open
 * and in reverse on Close, and keeps MainControl's input blocking and window mode in step. Callers
 * set the item and a close callback with Ready, then call Open: BeforeOpen(T) runs in Ready, and
 * the parameterless BeforeOpen runs in Open. The Tweening coroutine waits until every one-shot
 * tweener has disabled itself, then clears blocking, runs the close callback once and, after a
 * close, deactivates the object. BaseWindowCallback adds a one-shot submit callback that carries a
 * second result type.
 */
using UnityEngine;
using UnityEngine.UI;
using uTools;
using UniRx;
using System;
using Main.World;
using Main;
using System.Collections.Generic;
using Main.Common;

/// <summary>
/// ウインドウ基本クラス
/// </summary>
namespace Main.Windows {
    public class BaseWindow<T> : MonoBehaviour, IOpenClose {
        [SerializeField] protected Button btnClose;

        // true: ボトムメニューは非表示、 false: ボトムメニューは表示
        [SerializeField] protected bool hideBottomMenu = false;

        // true: Homeシーンの右側は非表示 false: Homeシーンの右側を表示のまま
        [SerializeField] protected bool hideCurrentView = false;

        [SerializeField] protected UnityEngine.Events.UnityEvent OnOpen;
        [SerializeField] protected UnityEngine.Events.UnityEvent OnClose;

        [SerializeField] protected List<uTweener> tweeners = null;

        [SerializeField] protected GameObject contentsRoot;

        protected T item;
        protected System.Action closeDelegate;

        private bool opening;
        private bool closing;

        protected virtual void Awake()
        {
            // When no tweeners are assigned in the inspector, every uTweener on this GameObject is
            // collected. All of them are then disabled, so none plays before Open.
            if (LcUtility.IsNullOrEmptyList(tweeners))
            {

                tweeners = new List<uTweener>();
                GetComponents(tweeners);
            }

			foreach(var t in tweeners)
			{
                t.enabled = false;
			}
        }

        protected virtual void Start()
        {
            if (contentsRoot != null)
                contentsRoot.SetActive(true);

            if (btnClose != null)
            {
                btnClose.OnClickAsObservable().Subscribe(_ =>
                {
                    Close();
                });
            }
        }

        public void Ready(System.Action closeDelegate = null)
        {
            this.closeDelegate = closeDelegate;
            this.item = default(T);
            this.BeforeOpen(this.item);
        }

        public void Ready(T item, System.Action closeDelegate = null)
        {
            this.closeDelegate = closeDelegate;
            this.item = item;
            this.BeforeOpen(this.item);
        }

        protected virtual void BeforeOpen(T item)
        {
        }

        protected virtual void BeforeOpen()
        {
        }

        public void Open()
        {
            if (opening)
            {
                return;
            }
			this.gameObject.SetActive(true);
			this.BeforeOpen();
            this.OnOpen.Invoke();

			tweeners.ForEach(t => t.RePlayCustom(PlayDirection.Forward));

            Singleton<MainControl>.Instance.SetBlocking(true);
            // The coroutine is started by its name as a string, so renaming Tweening breaks this
            // call without a compile error.
            this.StartCoroutine("Tweening", false);
            
            // ウインドウモードを切り替える
            Singleton<MainControl>.Instance.ShowWindowMode(true, hideBottomMenu, hideCurrentView);
        }

        public virtual void Close()
        {
            if (closing)
            {
                return;
            }
			
            this.OnClose.Invoke();

			tweeners.ForEach(t => t.RePlayCustom(PlayDirection.Reverse));

            Singleton<MainControl>.Instance.SetBlocking(true);
            this.StartCoroutine("Tweening", true);

            // ウインドウモードを切り替える
            Singleton<MainControl>.Instance.ShowWindowMode(false, hideBottomMenu, hideCurrentView);
        }

        /// <summary>
        /// ブロッキングやTweenerの余韻を待たずに強制的に終了する
        /// ※ 緊急時に利用
        /// </summary>
        public void CloseImmediate()
        {
            if (closing)
            {
                return;
            }

            this.OnClose.Invoke();

            this.gameObject.SetActive(false);
            Singleton<MainControl>.Instance.ShowWindowMode(false, hideBottomMenu, hideCurrentView);
        }

        public bool IsOpen() {
            return this.gameObject.activeSelf;
        }

        /// <summary>
        /// A Once-style tweener counts as finished when it disables itself; looping tweeners are
        /// not waited on. The opening and closing flags hold only while this runs and make repeated
        /// Open or Close calls return early.
        /// </summary>
        private System.Collections.IEnumerator Tweening(bool close = false)
        {
			opening = !close;
			closing = close;
            
			foreach(uTweener tweener in tweeners) {
				while(tweener.loopStyle == uTweener.LoopStyle.Once && tweener.enabled)
				{
					yield return null;
				}
			}

            // The close callback is cleared after one call, so a later Close with no new Ready
            // does not repeat it.
            if (close && this.closeDelegate != null)
            {
                this.closeDelegate();
                this.closeDelegate = null;
            }

            Singleton<MainControl>.Instance.SetBlocking(false);
            opening = false;
			closing = false;
			if(close) {
				this.gameObject.SetActive(false);
			}
        }
    }

    public class BaseWindowCallback<T1, T2> : BaseWindow<T1>
    {
        protected System.Action<T2> submitDelegate;

        /// <summary>
        /// Stores the submit callback, then runs the base Ready, which sets the item to default(T1)
        /// and calls BeforeOpen with it.
        /// </summary>
        public void Ready(System.Action<T2> submitDelegate, System.Action closeDelegate = null) {
            this.submitDelegate = submitDelegate;
            Ready(closeDelegate);
        }

        public void Ready(T1 item, System.Action<T2> submitDelegate, System.Action closeDelegate = null) {
            this.submitDelegate = submitDelegate;
            base.Ready(item, closeDelegate);
        }

        /// <summary>
        /// Runs the submit callback at most once per Ready, because it is nulled after use. Nothing
        /// happens if no callback was given.
        /// </summary>
        protected virtual void DoSubmitDelegate(T2 output) {
            if (this.submitDelegate != null)
            {
                this.submitDelegate(output);
                this.submitDelegate = null;
            }
        }
    }
}
