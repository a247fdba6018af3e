/*
 * Shows the battle controller's rule text in a UI label at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class AcBattleGutStartAnnounce : LcMonoBehaviour
{
	[SerializeField]
	private Text			m_txt;

	public AcBattleGutStartAnnounce()	{	}

	protected override void _onStart()
	{
		base._onStart();

		// Null or empty rule text leaves the label's existing text unchanged.
		if (string.IsNullOrEmpty(AcBattleController.RuleText) == false)
			m_txt.text = AcBattleController.RuleText;
	}
}
