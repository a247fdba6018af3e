/*
 * Holds the loaded BGM master list in a singleton component and lets callers look up a record by
 * id. Loading starts from _onStart when isLoadOnStart is set, and _onDataLoaded keeps the loaded
 * object only when it is an AcMasterDataSoundBgmList.
 */
using System.Linq;
using UnityEngine;

public class AcMasterDataSoundBgm : AcMasterDataBase<AcMasterDataSoundBgm>
{
	private AcMasterDataSoundBgmList m_masterData = null;

	[SerializeField]
	public bool isLoadOnStart = true;
	

	protected override void _onStart()
	{
		if(isLoadOnStart){
			StartLoadAsync();
		}
	} //_onStart()


	public static AcMasterDataSoundBgmRecord GetById(int aId)
	{
		if( !Singleton<AcMasterDataSoundBgm>.IsValid ){
			return null;
		}

		// Linear search that returns the first record whose id matches, or null when none does.
		return Singleton<AcMasterDataSoundBgm>.Instance.m_masterData.recordList
			.Where(record => record.id == aId)
			.FirstOrDefault();
	} //GetById()


	public void Dump()
	{
		if( m_masterData != null ){
			m_masterData.Dump();
		}
	}


	//マスター名
	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Sound_Bgm";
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
		m_masterData = aObj as AcMasterDataSoundBgmList;

		// 取得データ有効確認
		if( m_masterData == null ) return false;

		return true;
	} //_onDataLoaded()
}
