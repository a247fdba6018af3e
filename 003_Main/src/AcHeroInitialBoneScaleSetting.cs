/*
 * A serializable bone name and scale pair; Copy writes both values into another instance.
 */
using UnityEngine;

[System.Serializable]
public class AcHeroInitialBoneScaleSetting
{
    public string BoneName;
    public Vector3 Scale;

    public void Copy(AcHeroInitialBoneScaleSetting aDst)
    {
        aDst.BoneName = BoneName;
        aDst.Scale = Scale;
    }
}
