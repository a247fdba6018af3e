/// <summary>
/// The game timers: SYSTEM, then the regular timers; NUM counts them.
/// </summary>
public enum TIMER
{
	SYSTEM = 0,
	GAME = 1,
	UI = 2,
	OBJ = 3,
	NUM = 4,
}
