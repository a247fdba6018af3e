/*
 * Singleton UI component that shows matching progress by appending one localized character to a
 * Text on each AddProgress call. The character is fetched when the object is made visible, so
 * SetVisible(true) must come before AddProgress; Awake clears the text and hides it.
 */
using UnityEngine.UI;


public class AcMatchingProgress : Singleton<AcMatchingProgress>
{
	[UnityEngine.SerializeField]
	private Text	m_txtProgress;

	// single char
	private string	m_progressChar;
	
	//
	// Methods
	//
	public void SetVisible(bool aVisible)
	{
		this.gameObject.SetActive(aVisible);
		
		if (aVisible)
		{
			m_progressChar = AcMasterDataText.GetText(TEXT_ID_MAIN.TX_HOME_PROGRESS_CHAR);
		}
	}

	public void Clear()
	{
		m_txtProgress.text = string.Empty;
	}

	public void AddProgress()
	{
		m_txtProgress.text	+= m_progressChar;
	}
	// override

	protected override void Awake()
	{
		base.Awake();

		Clear();
		SetVisible(false);
	}
}
