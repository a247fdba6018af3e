/*
 * One weighted damage face: its id, hold time and pick weight.
 */
using UnityEngine;

[System.Serializable]
public class AcHeroFaceTextureDamage
{
	public int		FaceId;
	public float	Duration;
	public float	Ratio;
}
