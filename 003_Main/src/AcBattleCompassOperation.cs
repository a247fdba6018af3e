/*
 * Shows one of two input hint texts, dash or capture, by activating the child in m_TextList whose
 * index equals the TextID value, and replays the show tween. HideText deactivates the whole
 * object.
 */
using UnityEngine;
using uTools;

public class AcBattleCompassOperation : MonoBehaviour
{
	private enum TextID
	{
		Hide				= -1,
		Dash				= 0,
		Capture				= 1,
	}

	[SerializeField]
	private GameObject[] m_TextList = null;

	[SerializeField]
	private uTweener m_showTweener = null;

	private TextID m_curDispText	= TextID.Hide;

	public void ShowInputDashText()
	{
		// Asking for the text already shown does nothing, so the tween is not restarted every
		// frame.
		if ( m_curDispText == TextID.Dash ) {
			return ;
		}

		this.gameObject.SetActive( true );

		ChangeText( TextID.Dash );

		m_showTweener.RePlay( PlayDirection.Forward );
	}

	public void ShowInputCaptureText()
	{
		if ( m_curDispText == TextID.Capture ) {
			return ;
		}

		this.gameObject.SetActive( true );

		ChangeText( TextID.Capture );

		m_showTweener.RePlay( PlayDirection.Forward );
	}

	public void HideText()
	{
		m_curDispText = TextID.Hide;
		this.gameObject.SetActive( false );
	}
	
	private void ChangeText( TextID aId )
	{
		int max = m_TextList.Length;
		for ( int i = 0 ; i < max ; ++i ) {
			m_TextList[ i ].SetActive( i == ( int )aId );
		}

		m_curDispText	= aId;
	}
}
