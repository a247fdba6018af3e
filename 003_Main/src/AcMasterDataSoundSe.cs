/*
 * Picks a random sound-effect record for a hero and group, weighted by each record's weight.
 * AcMasterDataSoundSe holds the loaded AcMasterDataSoundSeList in a singleton. On the first
 * request for a hero, the list builds a cache that splits that hero's records into AcSeGroup
 * entries, and later requests reuse it. Group 40 is shared: it is always looked up under hero 1.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AcMasterDataSoundSeRecord
{
	//SoundSE
	public int    hero_id;			//hero_id
	public int    group_id;			//group_id
	public string file;				//file
	public float  weight;			//weight
	public float  data00;			//data00
	
	public AcMasterDataSoundSeRecord()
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
			file,
			weight.ToString(),
			data00.ToString()
			}
			, " : "
			);
	}
}


public class AcMasterDataSoundSeList : ScriptableObject 
{
	private class AcSeGroup{
		public int  GroupId = 0;
		public float TotalRatio = 0.0f;	
		public List<AcMasterDataSoundSeRecord> RecordList = new List<AcMasterDataSoundSeRecord>();

		public AcMasterDataSoundSeRecord GetRecordRandom()
		{
			if (LcUtility.IsNullOrEmptyList(RecordList)) return null;

			// Scales a 0..1 roll to the group's summed weight, then walks the records subtracting
			// each weight. With weights 1 and 3 (total 4) and a roll of 0.5, ratio 2 skips the
			// first record (2 is not below 1), drops to 1 and picks the second (1 is below 3).
			float ratio = UnityEngine.Random.value * TotalRatio;

			for (int i = 0; i < RecordList.Count; i++)
			{
				if ( ratio < RecordList[i].weight) return RecordList[i];
				ratio -= RecordList[i].weight;
			}

			// Reached when the ratio is never below a remaining weight, for example on a roll
			// equal to TotalRatio or when all weights are zero, so the last record is the
			// fallback.
			return RecordList[RecordList.Count - 1];
		}

	}

	private class AcSeHeroGroupList{
		public int HeroId = 0;
		public List<AcSeGroup> SeGroupList = new List<AcSeGroup>();

		public AcMasterDataSoundSeRecord GetRecordRandom(int aGroupId)
		{
			for (int i = 0; i < SeGroupList.Count; i++)
			{
				if ( SeGroupList[i].GroupId == aGroupId) return SeGroupList[i].GetRecordRandom();
			}

			return null;
		}
	}

	/// <summary>
	/// Per-hero caches are built lazily and never rebuilt. A hero with no records still gets an
	/// empty entry, so later lookups for that hero return null.
	/// </summary>
	private List<AcSeHeroGroupList> m_seHeroGroupList = new List<AcSeHeroGroupList>();

	public List<AcMasterDataSoundSeRecord> recordList = new List<AcMasterDataSoundSeRecord>();

	public void Clear()
	{
	}

	public AcMasterDataSoundSeRecord GetRecordRandom(int aHeroId, int aGroupId)
	{
		if (_isCommon(aGroupId)) aHeroId = 1;

		if( ! _hasSeHeroList(aHeroId) ) {
			_createSeHeroList(aHeroId);
		}

		// Cached group ids are the raw record group_id values, so a match needs records that store
		// hero*100+group; hero 3, group 5 looks for 305.
		int  seHeroGroupId = aHeroId * 100 + aGroupId;
		for (int i = 0; i < m_seHeroGroupList.Count; i++)
		{
			if ( m_seHeroGroupList[i].HeroId != aHeroId ) continue;
			return m_seHeroGroupList[i].GetRecordRandom(seHeroGroupId);
		}
		return null;
	}

	private bool _isCommon(int aGroupId)
	{
		return aGroupId == 40;
	}

	private bool _hasSeHeroList(int aHeroId)
	{
		for (int i = 0; i < m_seHeroGroupList.Count; i++)
		{
			if ( m_seHeroGroupList[i].HeroId == aHeroId ) return true;
		}
		return false;
	}

	private void _createSeHeroList(int aHeroId)
	{
		var seHeroGroupList = new AcSeHeroGroupList();
		seHeroGroupList.HeroId = aHeroId;
		AcSeGroup seGroup;
		int seGroupId = 0;

		seGroup = null;
		// Starts a new group whenever group_id changes, so one group's records must be adjacent. A
		// group_id that reappears later forms a second group that the lookup never reaches,
		// because it returns the first match.
		for (int i = 0; i < recordList.Count; i++)
		{
			AcMasterDataSoundSeRecord targetRecord = recordList[i];

			if ( targetRecord.hero_id != aHeroId ) continue;
			
			if( targetRecord.group_id != seGroupId ){
				if( seGroup != null ){
					seHeroGroupList.SeGroupList.Add(seGroup);
				}
				seGroupId = targetRecord.group_id;
				seGroup = new AcSeGroup();
				seGroup.GroupId = seGroupId;
			}
			seGroup.TotalRatio += targetRecord.weight;
			seGroup.RecordList.Add(targetRecord);
		}
		if( seGroup != null ){
			seHeroGroupList.SeGroupList.Add(seGroup);
		}
		
		m_seHeroGroupList.Add(seHeroGroupList);
	}

	public void Dump()
	{
	}

} // AcMasterDataSoundSeList

public class AcMasterDataSoundSe : AcMasterDataBase<AcMasterDataSoundSe>
{
	private AcMasterDataSoundSeList m_masterData = null;


	[SerializeField]
	public bool isLoadOnStart = true;

	public static AcMasterDataSoundSeRecord GetRecord(int aHeroId, int aGroupId)
	{
		if( ! Singleton<AcMasterDataSoundSe>.IsValid ){
			return null;
		}

		return Singleton<AcMasterDataSoundSe>.Instance.m_masterData.GetRecordRandom( aHeroId, aGroupId );
	}

	protected override void _onStart()
	{
		if(isLoadOnStart){
			StartLoadAsync();
		}
	} //_onStart()

	public void Dump()
	{
		if( m_masterData != null ){
			m_masterData.Dump();
		}
	}

	//マスター名
	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Sound_Se";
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
		m_masterData = aObj as AcMasterDataSoundSeList;

		if( m_masterData == null ) return false;

		return true;
	} //_onDataLoaded()

}
