/// <summary>
/// Debug config entry that exposes four parameterless handlers for card buttons.
/// </summary>
public class AcConfigMenuContentDebugCard : AcConfigMenuDebugContent
{
	public void OnButtonClickUnlockAllCard()
	{
	}

	public void OnButtonClickAddCardEnergy()
	{
	}

	public void OnButtonClickCardRankMax()
	{
	}

	public void OnButtonClickCardLevelMax()
	{
	}
}
