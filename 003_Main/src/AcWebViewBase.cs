using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The in-app browser of the web page windows (HtmlWindow). Open shows a page; the page's
/// messages to the game come through OnJavaScript and load failures through OnError. There is no
/// browser in this build: the page is kept (Url) and nothing is drawn.
/// </summary>
public class AcWebViewBase : MonoBehaviour
{
	[System.Serializable]
	public class StringEvent : UnityEvent<string> { }

	public StringEvent OnJavaScript = new StringEvent();
	public StringEvent OnError = new StringEvent();

	public string Url { get; private set; }

	public bool IsOpen { get; private set; }

	public void Open(string aUrl)
	{
		Url = aUrl;
		IsOpen = true;
		if (string.IsNullOrEmpty(aUrl))
		{
			OnError.Invoke("no url");
		}
	}

	public void Close()
	{
		IsOpen = false;
	}
}
