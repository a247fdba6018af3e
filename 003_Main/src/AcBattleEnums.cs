using System;

/// <summary>
/// Buff/debuff effects by their skill affect type (AcGlobalConstant.SKILL_AFFECT_TYPE_*): the
/// values follow AcBattleObjectBuffDebuff.GetPotencyType (attack, defence, speed, chant time) and
/// AcBattleObject's flags (30 stun, 40 silence, 320 flash).
/// </summary>
public enum EBuffDebuff
{
	Debuff_Stan = 30,
	Debuff_Silent = 40,
	Debuff_PW = 50,
	Debuff_PDF = 60,
	Debuff_SD = 70,
	Buff_DecreaseChantTime = 80,
	Debuff_PWNguess = 90,
	Debuff_PDFNguess = 100,
	Debuff_SDNguess = 110,
	Debuff_IncreaseChantTime = 120,
	Buff_AttackAllNguess = 230,
	Debuff_Flush = 320,
	Buff_AttackAll = 430,
	Buff_PDF = 440,
	Buff_SpeedUpMove = 450,
	Buff_DecreaseChantTimeAllenemy = 460,
	Debuff_AttackAllNguess = 470,
	Debuff_DefenceAllPercentage = 480,
	Debuff_SpeedUpMove = 490,
	Debuff_IncreaseChantTimeAllenemy = 500,
	Buff_AttackAllPercentage = 580,
	Buff_PercentageSlow = 650,
	Buff_AttackNearEnemy = 790,
	Buff_SpeedUpMoveOthers = 800,
	Debuff_PowerGuess = 810,
	Debuff_SpeedUpMoveOthers = 820,
	Buff_DefenceAllPercentage = 830,
	Debuff_DefenceAllNguess = 840,
}

/// <summary>What a buff/debuff acts on; combined as flags (e.g. Attack | Defence).</summary>
[Flags]
public enum EBuffDebuffPotencyType
{
	None = 0,
	Attack = 1 << 0,
	Defence = 1 << 1,
	Speed = 1 << 2,
	Clock = 1 << 3,
	Life = 1 << 4,
	SkillAttack = 1 << 5,
	SkillCoolDown = 1 << 6,
	AttrAttack = 1 << 7,
	Capture = 1 << 8,
	SkillSetTime = 1 << 9,
	AttackSpeed = 1 << 10,
	Etc = 1 << 11,
}

/// <summary>How a buff/debuff ends: after its time, never, while its area is enabled, or late.</summary>
public enum EBuffDebuffTimerType
{
	Time = 0,
	Infinity,
	AreaEnable,
	LateTime,
}

/// <summary>Single challenge rules (AcMasterDataSingleChallengeRecord.rule_id).</summary>
public enum EChallengeRule
{
	NoDamageOption = 1,
	TreasureBoxDrop,
	RecoverLimit,
	AbsoluteDefend,
	AbsoluteDefendShorter,
	AbsoluteDefendLong,
	HeavyHitting,
	RainOfArrow,
	RainOfArrow_deflection,
	SpMax,
	CampSpHeal,
	IronArmor,
	DoubleBlow,
	DoubleBlow_SpHeal,
	TimeOut,
	Headless,
	FamilyFame,
}

/// <summary>Who hears a voice (AcMasterDataSoundVoiceRecord.play_target, an int).</summary>
public static class V_PLAY_TARGET
{
	public const int ALL = 0;
	public const int ONLY_PLAYER = 1;
	public const int ONLY_PLAYER_GROUP_BUT_PLAYER = 2;
	public const int ONLY_ENEMY_GROUP = 3;
	public const int ONLY_REMOTE_PLAYER = 4;
}

/// <summary>AcMasterDataHeroRecord.AttackRangeType; 30 has no height limit.</summary>
public enum AttackRangeType
{
	LONG = 20,
}

/// <summary>The first value of a hero action's attack parameters: the hit reaction, a skill type of
/// AcBattleUtility.CalcPushParam (11: blown away along the attack by param2, the action's force).</summary>
public enum SkillResultType
{
	HIT_EFFECT_FLY_UP = 11,
}

/// <summary>Skill area shapes (AcMasterDataCardSkillRecord.area_shape) with a name.</summary>
public enum EAreaType
{
	FREEZE_WAVE = 170,
}

/// <summary>Skill targets (AcMasterDataCardSkillRecord.target); AcBattleConstant.ETARGET_MY is the user.</summary>
public enum ETarget
{
	ENEMY = 10,
	GROUP = 20,
	FRIEND = 30,
}

/// <summary>Sprite indexes of the result screen's switch images.</summary>
public enum EStateMap
{
	Pop = 0,
	PopInvert = 1,
}
