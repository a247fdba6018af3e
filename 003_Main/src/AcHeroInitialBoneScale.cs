/*
 * Sets the local scale of named child bones of the hero once at start, then removes the component.
 * CopyParam gives another instance its own copies of the settings: each entry is copied into a new
 * setting object through Copy, not shared by reference.
 */
using UnityEngine;

/// <summary>
/// Heroに対してボーンスケールをスクリプト上から変更する
/// </summary>
public class AcHeroInitialBoneScale : LcMonoBehaviour {
	[SerializeField]
	public AcHeroInitialBoneScaleSetting[] BoneScaleSettingList = null;

	/// <summary>
	/// <para>パラメータコピー</para>
	/// </summary>
	/// <param name="aDst">コピー先クラス</param>
	public void CopyParam(AcHeroInitialBoneScale aDst)
	{
		if (aDst == null) {
			return;
		}
		// BoneScaleSettingList must be non-null here, because its Length is read directly to size
		// the destination array.
		aDst.BoneScaleSettingList = new AcHeroInitialBoneScaleSetting[BoneScaleSettingList.Length];
		for (int i = 0; i < aDst.BoneScaleSettingList.Length; i++) {
			AcHeroInitialBoneScaleSetting setting = new AcHeroInitialBoneScaleSetting();
			this.BoneScaleSettingList[i].Copy(setting);
			aDst.BoneScaleSettingList[i] = setting;
		}
	}

	protected override void _onStart ()
	{
		base._onStart ();
		// With no settings there is nothing to apply, so the component destroys itself at once.
		if (LcUtility.IsNullOrEmptyArray(BoneScaleSettingList)) {
			Destroy (this);
			return;
		}

		for (int i = 0; i < BoneScaleSettingList.Length; i++) {
			var setting = BoneScaleSettingList [i];
			// Entries without a bone name are skipped, and so are bones not found under this
			// transform. Neither stops the remaining entries.
			if( string.IsNullOrEmpty(setting.BoneName)) {
				continue;
			}
			var targetTransfrom = LcUtility.GetGameObjectTransform (base.transform, setting.BoneName);

			if (targetTransfrom == null) {
				continue;
			}
			targetTransfrom.localScale = setting.Scale;
		}

		// 価値なしとみなし、コンポーネントを削除
		Destroy(this);
	}
}
