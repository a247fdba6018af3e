/// <summary>
/// Where a tutorial window shows.
/// </summary>
public enum TutorialWindowType
{
	Full = 0,
	Top = 1,
}
