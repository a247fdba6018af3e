using UniRx;
using UnityEngine;

/// <summary>
/// One tutorial window: header, message, optional picture and a "next" arrow. A tap on the window
/// (or its background button, while enabled) closes it; OnCloseAsObservable emits once closed.
/// </summary>
public class AcTutorialWindow : MonoBehaviour
{
	private readonly AsyncSubject<Unit> m_onClose = new AsyncSubject<Unit>();
	private bool m_isBackgroundButtonEnabled = true;
	private bool m_isClosed = false;

	public TutorialWindowType WindowType { get; private set; }

	public string Header { get; private set; }

	public string Message { get; private set; }

	public Sprite Picture { get; private set; }

	public bool IsArrowVisible { get; set; }

	public void Setup(TutorialWindowType aType, string aHeader, string aMessage, Sprite aSprite, bool aIsArrowVisible)
	{
		WindowType = aType;
		Header = aHeader;
		Message = aMessage;
		Picture = aSprite;
		IsArrowVisible = aIsArrowVisible;
	}

	public void SetBackgroundButtonEnabled(bool aIsEnabled)
	{
		m_isBackgroundButtonEnabled = aIsEnabled;
	}

	/// <summary>The player's tap on the window background.</summary>
	public void OnBackgroundButton()
	{
		if (m_isBackgroundButtonEnabled)
		{
			Close();
		}
	}

	public void Close()
	{
		if (m_isClosed)
		{
			return;
		}
		m_isClosed = true;
		Destroy(gameObject);
		m_onClose.OnNext(Unit.Default);
		m_onClose.OnCompleted();
	}

	/// <summary>Closes the window and emits once it is closed.</summary>
	public UniRx.IObservable<Unit> CloseAsObservable()
	{
		Close();
		return m_onClose;
	}

	/// <summary>Emits once the window has been closed.</summary>
	public UniRx.IObservable<Unit> OnCloseAsObservable()
	{
		return m_onClose;
	}
}
