/// <summary>
/// Skill state of a card skill (turns).
/// </summary>
public enum CARD_SKILL_STATE
{
	TURN10 = 10,
	TURN20 = 20,
	TURN30 = 30,
	TURN40 = 40,
}
