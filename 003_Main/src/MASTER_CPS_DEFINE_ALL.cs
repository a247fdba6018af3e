/// <summary>
/// Flags and card ranks of the master data, from F (FLAG_OFF) up to S6.
/// Values are plain numbers in this order (the real ones live in the master data and are not known);
/// the shipped master data uses the same numbers.
/// </summary>
public enum MASTER_CPS_DEFINE_ALL
{
	FLAG_OFF = 0,
	FLAG_ON = 1,
	RANK_D = 2,
	RANK_C = 3,
	RANK_B = 4,
	RANK_A = 5,
	RANK_S1 = 6,
	RANK_S2 = 7,
	RANK_S3 = 8,
	RANK_S4 = 9,
	RANK_S5 = 10,
	RANK_S6 = 11,
}
