/*
 * Chooses voice records for a hero in three ways: a weighted random pick within a group, a lookup
 * by file name, or the whole group. AcMasterDataSoundVoice exposes static lookups on the
 * AcMasterDataSoundVoiceList loaded into its singleton. Every list lookup first builds, once per
 * hero, a cache that splits that hero's records into AcVoiceGroup entries, each carrying the
 * play_target of its first record. Unlike the SE list, no group is remapped to a shared hero.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AcMasterDataSoundVoiceRecord
{
	//SoundVoice
	public int    hero_id;			//hero_id
	public int    group_id;			//group_id
	public int    play_target;		//play_target
	public string file;				//file
	public float  weight;			//weight
	public string facial;			//facial
	
	public AcMasterDataSoundVoiceRecord()
	{
	}
	
	public void Clear()
	{
	}

	public string Plot()
	{
		return LcUtility.AppendStringList(
			new string[]{
			hero_id.ToString(),
			group_id.ToString(),
			play_target.ToString(),
			file,
			weight.ToString(), 
			facial
			}
			, " : "
			);
	}
}


public class AcMasterDataSoundVoiceList : ScriptableObject 
{
	public class AcVoiceGroup{
		public int  GroupId = 0;
		public float TotalRatio = 0.0f;	
		public List<AcMasterDataSoundVoiceRecord> RecordList = new List<AcMasterDataSoundVoiceRecord>();
		/// <summary>
		/// Overwritten with the play_target of the group's first record when the group is built;
		/// later records' play_target values are not checked.
		/// </summary>
		public int  PlayTarget = 10;

		public AcMasterDataSoundVoiceRecord GetRecordRandom()
		{
			if (LcUtility.IsNullOrEmptyList(RecordList)) return null;

			// Same weighted pick as the SE groups: the roll times TotalRatio is reduced by each
			// weight until it falls below one, and the last record is the fallback.
			float ratio = UnityEngine.Random.value * TotalRatio;

			for (int i = 0; i < RecordList.Count; i++)
			{
				if ( ratio < RecordList[i].weight) return RecordList[i];
				ratio -= RecordList[i].weight;
			}

			return RecordList[RecordList.Count - 1];
		}
	}

	public class AcVoiceHeroGroupList{
		public int HeroId = 0;
		public List<AcVoiceGroup> VoiceGroupList = new List<AcVoiceGroup>();

		public AcMasterDataSoundVoiceRecord GetRecordRandom(int aGroupId)
		{
			for (int i = 0; i < VoiceGroupList.Count; i++)
			{
				if ( VoiceGroupList[i].GroupId == aGroupId) return VoiceGroupList[i].GetRecordRandom();
			}

			return null;
		}

		/// <summary>
		/// Scans every group of the hero and returns the first record whose file equals the name
		/// exactly, or null.
		/// </summary>
		public AcMasterDataSoundVoiceRecord GetRecord(string aFileName)
		{
			for (int i = 0; i < VoiceGroupList.Count; i++)
			{
				for (int k = 0; k < VoiceGroupList[i].RecordList.Count; k++)
				{
					if ( VoiceGroupList[i].RecordList[k].file == aFileName) return VoiceGroupList[i].RecordList[k];
				}
			}

			return null;
		}

		/// <summary>
		/// Returns the cached group object itself, so callers share its RecordList and weights with
		/// later random picks.
		/// </summary>
		public AcMasterDataSoundVoiceList.AcVoiceGroup GetVoiceGroup(int aGroupId)
		{
			for (int i = 0; i < VoiceGroupList.Count; i++)
			{
				if ( VoiceGroupList[i].GroupId == aGroupId) return VoiceGroupList[i];
			}

			return null;
		}

	}


	/// <summary>
	/// Filled lazily per hero by _createVoiceHeroList and never rebuilt, so edits to recordList
	/// after a hero's first lookup are not seen.
	/// </summary>
	private List<AcVoiceHeroGroupList> m_voiceHeroGroupList = new List<AcVoiceHeroGroupList>();

	public List<AcMasterDataSoundVoiceRecord> recordList = new List<AcMasterDataSoundVoiceRecord>();

	public void Clear()
	{
	}

	public AcMasterDataSoundVoiceRecord GetRecordRandom(int aHeroId, int aGroupId)
	{
		if( ! _hasVoiceHeroList(aHeroId) ) {
			_createVoiceHeroList(aHeroId);
		}

		// As with SE, groups are matched by comparing hero*100+group against record group_id; hero
		// 2, group 14 looks for 214.
		int  voiceHeroGroupId = aHeroId * 100 + aGroupId;
		for (int i = 0; i < m_voiceHeroGroupList.Count; i++)
		{
			if ( m_voiceHeroGroupList[i].HeroId != aHeroId ) continue;
			return m_voiceHeroGroupList[i].GetRecordRandom(voiceHeroGroupId);
		}
		return null;
	}

	/// <summary>
	/// Searches by file name across all of the hero's groups, building the hero cache first if
	/// needed.
	/// </summary>
	public AcMasterDataSoundVoiceRecord GetRecord(int aHeroId, string aFileName)
	{
		if( ! _hasVoiceHeroList(aHeroId) ) {
			_createVoiceHeroList(aHeroId);
		}

		for (int i = 0; i < m_voiceHeroGroupList.Count; i++)
		{
			if ( m_voiceHeroGroupList[i].HeroId != aHeroId ) continue;
			return m_voiceHeroGroupList[i].GetRecord(aFileName);
		}
		return null;
	}

	public AcMasterDataSoundVoiceList.AcVoiceGroup GetVoiceGroup(int aHeroId, int aGroupId)
	{
		if( ! _hasVoiceHeroList(aHeroId) ) {
			_createVoiceHeroList(aHeroId);
		}

		int  voiceHeroGroupId = aHeroId * 100 + aGroupId;
		for (int i = 0; i < m_voiceHeroGroupList.Count; i++)
		{
			if ( m_voiceHeroGroupList[i].HeroId != aHeroId ) continue;
			return m_voiceHeroGroupList[i].GetVoiceGroup(voiceHeroGroupId);
		}
		return null;
	}


	private bool _hasVoiceHeroList(int aHeroId)
	{
		for (int i = 0; i < m_voiceHeroGroupList.Count; i++)
		{
			if ( m_voiceHeroGroupList[i].HeroId == aHeroId ) return true;
		}
		return false;
	}

	private void _createVoiceHeroList(int aHeroId)
	{
		var voiceHeroGroupList = new AcVoiceHeroGroupList();
		voiceHeroGroupList.HeroId = aHeroId;
		AcVoiceGroup voiceGroup;
		int voiceGroupId = 0;

		voiceGroup = null;
		for (int i = 0; i < recordList.Count; i++)
		{
			AcMasterDataSoundVoiceRecord targetRecord = recordList[i];

			if ( targetRecord.hero_id != aHeroId ) continue;
			
			// Group boundaries fall where group_id changes between consecutive records of this
			// hero, so records must be ordered by group. The pending group is added when the next
			// one begins, and once more after the loop.
			if( targetRecord.group_id != voiceGroupId ){
				if( voiceGroup != null ){
					voiceHeroGroupList.VoiceGroupList.Add(voiceGroup);
				}
				voiceGroupId = targetRecord.group_id;
				voiceGroup = new AcVoiceGroup();
				voiceGroup.GroupId = voiceGroupId;
				voiceGroup.PlayTarget = targetRecord.play_target;
			}
			voiceGroup.TotalRatio += targetRecord.weight;
			voiceGroup.RecordList.Add(targetRecord);
		}
		if( voiceGroup != null ){
			voiceHeroGroupList.VoiceGroupList.Add(voiceGroup);
		}
		
		m_voiceHeroGroupList.Add(voiceHeroGroupList);
	}

	public void Dump()
	{
	}

} // AcMasterDataSoundVoiceList

public class AcMasterDataSoundVoice : AcMasterDataBase<AcMasterDataSoundVoice>
{
	private AcMasterDataSoundVoiceList m_masterData = null;

	[SerializeField]
	public bool isLoadOnStart = true;

	protected override void _onStart()
	{
		if(isLoadOnStart){
			StartLoadAsync();
		}
	} //_onStart()

	public static AcMasterDataSoundVoiceRecord GetRecordRandom(int aHeroId, int aGroupId)
	{
		if( ! Singleton<AcMasterDataSoundVoice>.IsValid ){
			return null;
		}

		return Singleton<AcMasterDataSoundVoice>.Instance.m_masterData.GetRecordRandom( aHeroId, aGroupId );
	}

	public static AcMasterDataSoundVoiceRecord GetRecord(int aHeroId, string aFileName)
	{
		if( ! Singleton<AcMasterDataSoundVoice>.IsValid ){
			return null;
		}

		return Singleton<AcMasterDataSoundVoice>.Instance.m_masterData.GetRecord( aHeroId, aFileName );
	}

	public static AcMasterDataSoundVoiceList.AcVoiceGroup GetVoiceGroup(int aHeroId, int aGroupId)
	{
		if( ! Singleton<AcMasterDataSoundVoice>.IsValid ){
			return null;
		}

		return Singleton<AcMasterDataSoundVoice>.Instance.m_masterData.GetVoiceGroup( aHeroId, aGroupId );
	}

	public void Dump()
	{
		if( m_masterData != null ){
			m_masterData.Dump();
		}
	}

	//マスター名
	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Sound_Voice";
	} //_getMasterDataName()

	//Clear
	protected override void _clear()
	{
		m_masterData = null;
		base._clear();
	} //_clear()

	//Dataロード完了。
	protected override bool _onDataLoaded(Object aObj)
	{
		// The as cast yields null for any other asset type, and the method then returns false.
		m_masterData = aObj as AcMasterDataSoundVoiceList;

		if( m_masterData == null ) return false;

		return true;
	} //_onDataLoaded()

}
