using UnityEngine;

/// <summary>
/// The hero prefab's guard effect setting: which effect plays on the guard buff, on which bone and
/// with which offsets. Initialize finds the bone by name.
/// </summary>
public class AcBattleFxGuard : MonoBehaviour
{
	public string EffectName = string.Empty;
	public string BaseBoneName = string.Empty;
	public Transform BaseBone;
	public Vector3 PositionOffset = Vector3.zero;
	public Vector3 RotationOffset = Vector3.zero;
	public Vector3 ScaleOffset = Vector3.one;
	public float ParticleScale = 1f;
	public bool IsAttach = true;
	public HeroAttachType AttachType;

	public void Initialize()
	{
		if (BaseBone != null)
		{
			return;
		}
		Transform root = transform.root;
		BaseBone = string.IsNullOrEmpty(BaseBoneName) ? root : (_find(root, BaseBoneName) ?? root);
	}

	private static Transform _find(Transform aParent, string aName)
	{
		if (aParent.name == aName)
		{
			return aParent;
		}
		for (int i = 0; i < aParent.childCount; i++)
		{
			Transform found = _find(aParent.GetChild(i), aName);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}
}
