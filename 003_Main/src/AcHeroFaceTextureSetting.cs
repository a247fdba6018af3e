using UnityEngine;

/// <summary>One blink step of a face: the face shown and how long (a random time between min and max).</summary>
[System.Serializable]
public class AcHeroFaceTextureBlinkElement
{
	public int FaceId;
	public float DurationMin;
	public float DurationMax;
}

/// <summary>A lip shape: the face shown for the voice's facial character Text[0].</summary>
[System.Serializable]
public class AcHeroFaceTextureLipSetting
{
	public string Text = string.Empty;
	public int FaceId;
}

/// <summary>
/// The face texture setting of one face material (found by its name's suffix): the blink
/// sequences outside and in battle, the damage faces and the lip shapes.
/// </summary>
[System.Serializable]
public class AcHeroFaceTextureSetting
{
	public string TargetMaterialSurfix = string.Empty;
	public AcHeroFaceTextureBlinkElement[] BlinkElementList = new AcHeroFaceTextureBlinkElement[0];
	public AcHeroFaceTextureBlinkElement[] BattleBlinkElementList = new AcHeroFaceTextureBlinkElement[0];
	public AcHeroFaceTextureDamage[] DamageFaceList = new AcHeroFaceTextureDamage[0];
	public AcHeroFaceTextureLipSetting[] LipSettingList = new AcHeroFaceTextureLipSetting[0];

	/// <summary>Copies this setting into aDst (the lists are shared).</summary>
	public void Copy(AcHeroFaceTextureSetting aDst)
	{
		aDst.TargetMaterialSurfix = TargetMaterialSurfix;
		aDst.BlinkElementList = BlinkElementList;
		aDst.BattleBlinkElementList = BattleBlinkElementList;
		aDst.DamageFaceList = DamageFaceList;
		aDst.LipSettingList = LipSettingList;
	}
}

/// <summary>Names of the face controller's faces (AcHeroFaceTextureController face index).</summary>
public static class HeroFaceTextureController
{
	public enum TAKE_NO
	{
		BATTLE = 0,
	}
}
