/// <summary>
/// Named values of master data columns. SkillType1 values are those the code notes beside them;
/// the others are not implied by the code and are plain values chosen here (the shipped master
/// data uses the same).
/// </summary>
public static class AcMasterDataDefineLabel
{
	/// <summary>Card skill filter types (skill_filter_type).</summary>
	public enum SkillFilterType
	{
		GUARD_RECEIVE_CARD = 100,
	}

	/// <summary>Kinds of the first skill effect (skill_type1).</summary>
	public enum SkillType1
	{
		REMOTE_MOVE = 760,
		BOARD_MOVE = 770,
		WIREFRAMING = 780,
	}

	/// <summary>Sound effect groups of a hero (the group part of AcMasterDataSoundSe's group_id).</summary>
	public enum SeGroupId
	{
		FOOTSTEP = 1,
	}
}
