/// <summary>
/// How the player signed in to the platform account.
/// </summary>
public enum EHspLoginType
{
	None = 0,
	Guest = 1,
	Google = 2,
	Error = 3,
}
