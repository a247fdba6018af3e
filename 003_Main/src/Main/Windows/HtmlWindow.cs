/*
 * Base for windows that show a web page. Open loads a URL, plays the attached tweens forward and
 * blocks input until they finish. Close plays the tweens in reverse and then tears the page down.
 * Messages from page script go to the virtual FromJavaScript, which does nothing here, and web
 * view errors are shown in the error text.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using structure;
using Network.WebSocket;
using Stopwatch = System.Diagnostics.Stopwatch;
using uTools;
using Main.CacheData;

namespace Main.Windows
{
	public class HtmlWindow : MonoBehaviour
	{
		// 背景
		[SerializeField] protected Image imgBackground;
		[SerializeField] protected AcWebViewBase webView;
		[SerializeField] protected Text txtErrorRes;
		[SerializeField] protected Button btnClose;

		[SerializeField] protected UnityEngine.Events.UnityEvent		OnOpen;
		[SerializeField] protected UnityEngine.Events.UnityEvent		OnClose;
	
		protected List<uTweener> tweeners;

		// ------------------------------------------------------------
		// 起動時にTweenerを取得
		protected virtual void Awake()
		{
			// Every uTweener on this object is collected and disabled, so none of them plays
			// before Open replays it.
			tweeners = new List<uTweener>();
			base.GetComponents(tweeners);
			tweeners.ForEach(t => t.enabled = false);
		}

		protected virtual void Start()
		{
			btnClose.OnClickAsObservable()
				.Subscribe(_ =>
				{
					Close();
				});
			webView.OnJavaScript.AsObservable()
				.Subscribe(msg =>
				{
					FromJavaScript(msg);
				});
			webView.OnError.AsObservable()
				.Subscribe(msg =>
				{
					txtErrorRes.gameObject.SetActive(true);
					txtErrorRes.text = msg;
				});
			txtErrorRes.gameObject.SetActive(false);
		}

		// ---------------------------------------------------

		protected void Open(string url)
		{
		  	imgBackground.gameObject.SetActive(true);
		  	gameObject.SetActive(true);
	
		  	webView.Open(url);
	
			OnOpen.Invoke();
		  	tweeners.ForEach(t => t.RePlayCustom(PlayDirection.Forward));
		  	// Tweening is started by name with the close flag false, so it only releases blocking
		  	// once the open tweens end.
		  	base.StartCoroutine("Tweening", false);
		  	Singleton<MainControl>.Instance.SetBlocking(true);
		}

		// message from Html file
		protected virtual void FromJavaScript(string message)
		{
		}

		// Close
		public virtual void Close()
		{
			OnClose.Invoke();
			tweeners.ForEach(t => t.RePlayCustom(PlayDirection.Reverse));
			// The window stays visible until the reverse tweens finish; the hiding happens in
			// Tweening.
			base.StartCoroutine("Tweening", true);
			Singleton<MainControl>.Instance.SetBlocking(true);
		}

		// Tween終了待ち
		private IEnumerator Tweening(bool close = false)
		{
			// Wait for Tween to finish
		  	foreach (var tweener in tweeners)
		  	{
				while (tweener.loopStyle == LoopStyle.Once && tweener.enabled) yield return null;
		  	}
			// Reached once every tweener with LoopStyle.Once has disabled itself; looping tweeners
			// are not waited on.
			Singleton<MainControl>.Instance.SetBlocking(false);
			if (close)
			{
				webView.Close();
				txtErrorRes.text = string.Empty;
				txtErrorRes.gameObject.SetActive(false);
		  		gameObject.SetActive(false);
		  		imgBackground.gameObject.SetActive(false);
			}
		}
	}
}
