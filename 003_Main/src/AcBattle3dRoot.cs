/*
 * Parents battle transforms or game objects under the singleton's TransformLink, and toggles the
 * root's active state.
 */
using UnityEngine;

//バトルで生成する3Dオブジェクトのルート
//先々で使いたくなるかもしれないので作る
public class AcBattle3dRoot : Singleton<AcBattle3dRoot>
{
	/// <summary>
	/// If aIsWorldPositionStays is true, the world pose is kept while reparenting. If it is false,
	/// the local values are kept relative to the new parent.
	/// </summary>
	public static void Regist(Transform aTrans, bool aIsWorldPositionStays)
	{//リンク
		if(IsValid == false) return;
		if(aTrans == null) return;
		aTrans.SetParent(TransformLink, aIsWorldPositionStays);
	}
	public static void Regist(GameObject aGo, bool aIsWorldPositionStays = true)
	{//リンク
		if(IsValid == false) return;
		if(aGo == null) return;
		aGo.transform.SetParent(TransformLink, aIsWorldPositionStays);
	}
	///<Summary>3dRootの有効／無効を切り替え</Summary>
	public static void Switch3dRoot(){
		Instance.gameObject.SetActive(!Instance.gameObject.activeSelf);
	}
}
