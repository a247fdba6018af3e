/*
 * Static helpers the battle AI uses to query land points, area objects and heroes. Each one
 * forwards to AcBattleController or to its stage and area managers.
 */
using System.Collections.Generic;
using UnityEngine;

//関連クラスに対する窓口機能を追加
public class AcBattleAIController
{
	public static List<AcStageLand> GetLand(int aGroupId)
	{
		// A new list is built on each call. It is empty when the stage has no land point list or
		// when nothing matches aGroupId.
		List<AcStageLand>		ret = new List<AcStageLand>();
		List<AcStageLand>	landPointList = AcBattleController.StageManager.GetLandPointList();
		if(landPointList != null)
		{
			int landPointCount = landPointList.Count;
			for(int i = 0;i < landPointCount;i++)
			{
				// Exact group match: with land groups 1, 2, 1 and aGroupId 1, the first and third
				// land points are returned.
				if(landPointList[i].GroupId == aGroupId)
				{
					ret.Add(landPointList[i]);
				}
			}
		}
		return ret;
	}

	///<summary>指定ポジションにある同エリアのオブジェクトリストを返す</summary>
	public static List<AcBattleObject> GetAreaObjects(Vector3 aPos){
		return AcBattleController.AreaManger.GetAreaObjects(aPos);
	}
	///<summary>自分と隣接するエリアにあるオブジェクトを取得する</summary>
	public static List<AcBattleObject> GetAroundAreaObjects(Vector3 aPos){
		return AcBattleController.AreaManger.GetAroundAreaObjects(aPos);
	}

	///<summary>フィールド上に居るフレンドリーも含めて全プレイヤのリストを取得する</summary>
	public static List<AcBattleHeroControl> GetHeroList()
	{
		return AcBattleController.GetAllPlayer();
	}
	///<summary>フィールド上に出現している拠点ポイントのリストを取得する</summary>
	public static List<AcStageLand> GetLandList()
	{
		return AcBattleController.GetAllLandPoint();
	}
}
