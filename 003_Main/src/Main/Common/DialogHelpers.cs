using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using uTools;

namespace Main.Common
{
	/// <summary>
	/// The open and close tweens of a dialog: its uTweeners play forward when the dialog is
	/// enabled; HideStart plays them in reverse and hides the dialog when they have finished.
	/// </summary>
	public class DialogTween : MonoBehaviour
	{
		private uTweener[] m_tweeners;
		private bool m_hiding = false;

		private void Awake()
		{
			m_tweeners = GetComponentsInChildren<uTweener>(true);
		}

		private void OnEnable()
		{
			m_hiding = false;
			if (m_tweeners == null)
			{
				return;
			}
			foreach (var tw in m_tweeners)
			{
				tw.RePlayCustom(PlayDirection.Forward);
			}
		}

		/// <summary>Starts closing the dialog; a second call while closing does nothing.</summary>
		public void HideStart()
		{
			if (m_hiding || !gameObject.activeInHierarchy)
			{
				return;
			}
			m_hiding = true;
			if (m_tweeners == null || m_tweeners.Length == 0)
			{
				HideEnd();
				return;
			}
			foreach (var tw in m_tweeners)
			{
				tw.RePlayCustom(PlayDirection.Reverse);
			}
			StartCoroutine(WaitTweens());
		}

		private IEnumerator WaitTweens()
		{
			while (Array.Exists(m_tweeners, tw => tw.enabled))
			{
				yield return null;
			}
			HideEnd();
		}

		private void HideEnd()
		{
			m_hiding = false;
			var dialog = GetComponent<UIWidgets.Dialog>();
			if (dialog != null)
			{
				dialog.Hide();
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>The OK button of an information dialog: runs the OK action, then closes the dialog.</summary>
	public class InformationDialogHelper : MonoBehaviour
	{
		[SerializeField] Button okButton = null;
		[SerializeField] Text okText = null;

		Action okButtonDelegate;

		void Start()
		{
			okButton.OnClickAsObservable().Subscribe(_ =>
			{
				okButton.enabled = false;
				if (okButtonDelegate != null)
				{
					okButtonDelegate();
				}
				this.gameObject.GetComponent<DialogTween>().HideStart();
			});
		}

		/// <summary>Sets the OK label (default "OK" text) and the OK action, and enables the button again.</summary>
		public void Ready(Action okAction, string okName = null)
		{
			okText.text = (okName != null) ? okName : AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_OK);
			okButtonDelegate = okAction;
			okButton.enabled = true;
		}
	}

	/// <summary>A waiting dialog: its abort button (or MainControl closing it) runs the abort action once.</summary>
	public class WaitingDialogHelper : MonoBehaviour
	{
		[SerializeField] Button abortButton = null;
		[SerializeField] Text abortText = null;

		Action abortButtonDelegate;

		void Start()
		{
			abortButton.OnClickAsObservable().Subscribe(_ =>
			{
				Abort();
				this.gameObject.GetComponent<DialogTween>().HideStart();
			});
		}

		public void Ready(Action abortAction, string abortName = null)
		{
			abortText.text = (abortName != null) ? abortName : AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_COMMON_CANCEL);
			abortButtonDelegate = abortAction;
			abortButton.enabled = true;
		}

		/// <summary>Runs the abort action, once per Ready.</summary>
		public void Abort()
		{
			abortButton.enabled = false;
			var action = abortButtonDelegate;
			abortButtonDelegate = null;
			if (action != null)
			{
				action();
			}
		}
	}

	/// <summary>Replays (forward, from the start) every uTweener on this object and its children.</summary>
	public class PlayTweeners : MonoBehaviour
	{
		public void Play()
		{
			gameObject.SetActive(true);
			foreach (var tw in GetComponentsInChildren<uTweener>(true))
			{
				tw.RePlayCustom(PlayDirection.Forward);
			}
		}
	}

	/// <summary>
	/// A screen-wide input blocker: while blocking, its object (a raycast-catching image) is
	/// active. SetBlockByTween blocks for a time (game seconds), e.g. while a tween plays.
	/// </summary>
	public class BlockInput : MonoBehaviour
	{
		private bool m_block = false;
		private float m_blockTime = 0f;

		public void SetBlock(bool aBlock)
		{
			m_block = aBlock;
			Apply();
		}

		public void SetBlockByTween(float aBlockTime)
		{
			m_blockTime = Mathf.Max(m_blockTime, aBlockTime);
			Apply();
		}

		public bool IsBlocking()
		{
			return m_block || m_blockTime > 0f;
		}

		private void Update()
		{
			if (m_blockTime > 0f)
			{
				m_blockTime -= Time.deltaTime;
				if (m_blockTime <= 0f)
				{
					m_blockTime = 0f;
					Apply();
				}
			}
		}

		private void Apply()
		{
			gameObject.SetActive(IsBlocking());
		}
	}
}
