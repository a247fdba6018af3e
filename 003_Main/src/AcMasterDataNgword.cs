/*
 * Keeps a banned-word list loaded by the base master-data loader and masks those words in text.
 * Loading starts from _onStart when isLoadOnStart is set. _onDataLoaded accepts only an
 * AcMasterDataNgwordList, _clear drops it, and CheckWord reads that list.
 */
using UnityEngine;

public class AcMasterDataNgword : AcMasterDataBase<AcMasterDataNgword>
{
	//	Private members

	private AcMasterDataNgwordList m_masterData = null;

	//	Public members

	[SerializeField]
	public bool isLoadOnStart = true;

	//	Public methods

	public bool CheckWord(ref string str)
	{
		if (string.IsNullOrEmpty(str))
		{
			return false;
		}

		// Half- and full-width spaces are removed before matching. So "ab c" with the word "bc"
		// becomes "a*" and returns false. Input made only of spaces also returns false, and str
		// becomes empty.
		bool isSafty = true;

		string work_str = str;
		work_str = work_str.Replace(" ", string.Empty);
		work_str = work_str.Replace("　", string.Empty);
		if (string.IsNullOrEmpty(work_str))
		{
			isSafty = false;
		}
		else
		{

			foreach (var ngword_record in m_masterData.recordList)
			{
				if (work_str.Contains(ngword_record.word))
				{
					work_str = work_str.Replace(ngword_record.word, "*");
					isSafty = false;
				}
			}
		}

		if (!isSafty)
		{
			str = work_str;
		}

		return isSafty;
	}




	//	Protected methods

	/** 開始時の処理 */

	protected override void _onStart()
	{
		if (isLoadOnStart)
		{
			StartLoadAsync();
		}
	}
	
	/** ダンプ */
	public void Dump()
	{
		if (m_masterData != null)
		{
			m_masterData.Dump();
		}
	}


	protected override string _getMasterDataName()
	{
		return "MasterData/cps_Param_Ngword";
	}

	protected override void _clear()
	{
		m_masterData = null;
		base._clear();
	}

	protected override bool _onDataLoaded(Object aObj)
	{
		m_masterData = aObj as AcMasterDataNgwordList;
		return (m_masterData != null);
	}

}
