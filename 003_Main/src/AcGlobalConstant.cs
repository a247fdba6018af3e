/// <summary>
/// Game-wide constants: skill affect types (the master data's effect ids, named by their value),
/// skill ids that the battle code treats specially, and the id of an unnumbered buff/debuff.
/// </summary>
public static class AcGlobalConstant
{
	/// <summary>
	/// Equals the default value of an int, so a buff/debuff id field that was never assigned
	/// compares equal to this constant.
	/// </summary>
	public const int BUFFDEBUFF_ID_ZERO = 0;

	/// <summary>
	/// These are const, so their values are copied into the code that uses them at compile time,
	/// and code built separately keeps the old value until it is rebuilt. Each name repeats its own
	/// value, so a name and its value must change together.
	/// </summary>
	public const int SKILL_5030_ISUZULE_FLOOR_BL = 5030;
	public const int SKILL_6060_ALICIA_CATCH_BL = 6060;
	public const int SKILL_6140_NATALIA_ORDER_BL = 6140;
	public const int SKILL_6150_RIDDLE_CATCH_BL = 6150;
	public const int SKILL_7030_SEX_BATTLE_BL = 7030;

	/// <summary>
	/// Affect types run in steps of ten with gaps. A master-data value with no constant here, such
	/// as 130, is still a valid int but has no name in this class.
	/// </summary>
	public const int SKILL_AFFECT_TYPE_20 = 20;
	public const int SKILL_AFFECT_TYPE_30 = 30;
	public const int SKILL_AFFECT_TYPE_40 = 40;
	public const int SKILL_AFFECT_TYPE_50 = 50;
	public const int SKILL_AFFECT_TYPE_60 = 60;
	public const int SKILL_AFFECT_TYPE_70 = 70;
	public const int SKILL_AFFECT_TYPE_80 = 80;
	public const int SKILL_AFFECT_TYPE_90 = 90;
	public const int SKILL_AFFECT_TYPE_100 = 100;
	public const int SKILL_AFFECT_TYPE_110 = 110;
	public const int SKILL_AFFECT_TYPE_120 = 120;
	public const int SKILL_AFFECT_TYPE_210 = 210;
	public const int SKILL_AFFECT_TYPE_220 = 220;
	public const int SKILL_AFFECT_TYPE_230 = 230;
	public const int SKILL_AFFECT_TYPE_320 = 320;
	public const int SKILL_AFFECT_TYPE_340 = 340;
	public const int SKILL_AFFECT_TYPE_350 = 350;
	public const int SKILL_AFFECT_TYPE_360 = 360;
	public const int SKILL_AFFECT_TYPE_380 = 380;
	public const int SKILL_AFFECT_TYPE_390 = 390;
	public const int SKILL_AFFECT_TYPE_420 = 420;
	public const int SKILL_AFFECT_TYPE_430 = 430;
	public const int SKILL_AFFECT_TYPE_440 = 440;
	public const int SKILL_AFFECT_TYPE_450 = 450;
	public const int SKILL_AFFECT_TYPE_460 = 460;
	public const int SKILL_AFFECT_TYPE_470 = 470;
	public const int SKILL_AFFECT_TYPE_480 = 480;
	public const int SKILL_AFFECT_TYPE_490 = 490;
	public const int SKILL_AFFECT_TYPE_500 = 500;
	public const int SKILL_AFFECT_TYPE_510 = 510;
	public const int SKILL_AFFECT_TYPE_520 = 520;
	public const int SKILL_AFFECT_TYPE_530 = 530;
	public const int SKILL_AFFECT_TYPE_540 = 540;
	public const int SKILL_AFFECT_TYPE_550 = 550;
	public const int SKILL_AFFECT_TYPE_570 = 570;
	public const int SKILL_AFFECT_TYPE_580 = 580;
	public const int SKILL_AFFECT_TYPE_590 = 590;
	public const int SKILL_AFFECT_TYPE_610 = 610;
	public const int SKILL_AFFECT_TYPE_620 = 620;
	public const int SKILL_AFFECT_TYPE_630 = 630;
	public const int SKILL_AFFECT_TYPE_650 = 650;
	public const int SKILL_AFFECT_TYPE_710 = 710;
	public const int SKILL_AFFECT_TYPE_720 = 720;
	public const int SKILL_AFFECT_TYPE_740 = 740;
	public const int SKILL_AFFECT_TYPE_750 = 750;
	public const int SKILL_AFFECT_TYPE_790 = 790;
	public const int SKILL_AFFECT_TYPE_800 = 800;
	public const int SKILL_AFFECT_TYPE_810 = 810;
	public const int SKILL_AFFECT_TYPE_820 = 820;
	public const int SKILL_AFFECT_TYPE_830 = 830;
	public const int SKILL_AFFECT_TYPE_840 = 840;
	public const int SKILL_AFFECT_TYPE_890 = 890;
	public const int SKILL_AFFECT_TYPE_920 = 920;
	public const int SKILL_AFFECT_TYPE_930 = 930;
	/// <summary>
	/// The five-digit block starts at 10010. Because 10050, 10051 and 10052 differ by one, code
	/// comparing affect types has to compare exact values, not tens.
	/// </summary>
	public const int SKILL_AFFECT_TYPE_10010 = 10010;
	public const int SKILL_AFFECT_TYPE_10030 = 10030;
	public const int SKILL_AFFECT_TYPE_10040 = 10040;
	public const int SKILL_AFFECT_TYPE_10050 = 10050;
	public const int SKILL_AFFECT_TYPE_10051 = 10051;
	public const int SKILL_AFFECT_TYPE_10052 = 10052;
	public const int SKILL_AFFECT_TYPE_10060 = 10060;
	public const int SKILL_AFFECT_TYPE_10070 = 10070;
	public const int SKILL_AFFECT_TYPE_10120 = 10120;
	public const int SKILL_AFFECT_TYPE_10190 = 10190;
	public const int SKILL_AFFECT_TYPE_10200 = 10200;
	public const int SKILL_AFFECT_TYPE_10210 = 10210;
	/// <summary>
	/// Written without separators, 100100 is one hundred thousand one hundred, distinct from 10010
	/// in the block above.
	/// </summary>
	public const int SKILL_AFFECT_TYPE_100100 = 100100;
}
