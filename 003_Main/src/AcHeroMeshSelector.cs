/*
 * Replaces the mesh array of a LODSwitcher with one of several named mesh sets, then recomputes
 * the LOD level. A set is chosen by name or by index. After a swap, set 0 makes the face texture
 * apply again, and any other set fixes the face texture id and tells the face controller to ignore
 * the face. Both components are fetched in Start, so calls made before Start change nothing.
 */
using UnityEngine;
using System;

/// <summary>
/// ヒーローメッシュ選択
/// </summary>
public class AcHeroMeshSelector : MonoBehaviour
{
	/// <summary>
	/// メッシュ設定.
	/// </summary>
	[Serializable]
	public class MeshSet
	{
		public string Name;
		public Mesh[] meshes;
	}

	public MeshSet[] meshSets;

	/// <summary>
	/// LODスイッチャー.
	/// </summary>
	LODSwitcher lodSwitcher;

	AcHeroFaceTextureController faceTextureController;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start ()
	{
		lodSwitcher = GetComponent<LODSwitcher> ();
		faceTextureController = GetComponent<AcHeroFaceTextureController>();
	}

	/// <summary>
	/// メッシュを変更 名前から
	/// </summary>
	/// <param name="name">Name.</param>
	public void ChangeMesh (string name)
	{
		if (meshSets != null) {
			for (int i=0; i<meshSets.Length; i++) {
				// The first set with a matching name wins; when no name matches, nothing happens.
				if (meshSets [i].Name == name) {
					ChangeMesh (i);
					return;
				}
			}
		}
	}

	/// <summary>
	/// メッシュを変更　番号から
	/// </summary>
	/// <param name="index">Index.</param>
	public void ChangeMesh (int index)
	{
		if (lodSwitcher != null && lodSwitcher.lodMeshes != null) {
			if (meshSets != null && meshSets.Length > index) {
				// A set is applied only if its mesh count equals the switcher's current LOD mesh
				// count; otherwise nothing changes, including the face texture.
				if (lodSwitcher.lodMeshes.Length == meshSets [index].meshes.Length) {
					lodSwitcher.lodMeshes = meshSets [index].meshes;
					lodSwitcher.ComputeLODLevel (true);

					// 顔テクスチャを切り替え
					{
						if (faceTextureController != null)
						{
							if (index == 0)
							{
								// 通常の衣装へ切り替える場合、顔テクスチャを反映させる
								faceTextureController.IsIgnoreFace = false;
							}
							else
							{
								// バトルテスト用の衣装へ切り替える場合、顔テクスチャ番号を固定し反映させる
								faceTextureController.SetId(1, 0);
								faceTextureController.IsIgnoreFace = true;
							}
						}
					}
				}
			}
		}
	}
}
