namespace edit
{
	/// <summary>Skill master names the battle code compares with.</summary>
	public static class SkillPrm
	{
		/// <summary>Skill record ids.</summary>
		public enum ID
		{
			HSR_1000000_6_3 = 100000063,
		}

		/// <summary>Skill types (AcMasterDataCardSkillRecord skill type: 590 acts on capture).</summary>
		public enum TYPE
		{
			CHANGE_AREA = 590,
		}
	}
}
