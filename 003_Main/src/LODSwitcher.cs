using UnityEngine;

/// <summary>
/// The model's level of detail by its size on screen: level i is the first whose
/// lodScreenSizes[i] is below the model's screen size (the main camera's, or subCamera's while a
/// cut-in camera is on); lodMeshes holds the mesh of each level. A fixed level overrides the
/// computation. (No renderer here: the level is kept, no mesh is swapped.)
/// </summary>
public class LODSwitcher : MonoBehaviour
{
	/// <summary>The camera that decides the level while set (the cut-in camera).</summary>
	public static Camera subCamera;

	public Mesh[] lodMeshes;
	public float[] lodScreenSizes;
	public float boundingRadius = 1f;

	private int m_level = -1;
	private int m_fixedLevel = -1;


	public void SetFixedLODLevel(int aLevel)
	{
		m_fixedLevel = aLevel;
	}

	public void ReleaseFixedLODLevel()
	{
		m_fixedLevel = -1;
	}

	public bool IsFixedLODLevel()
	{
		return m_fixedLevel >= 0;
	}

	/// <summary>Recomputes the level; aIsForce applies the mesh even if the level is unchanged.</summary>
	public void ComputeLODLevel(bool aIsForce)
	{
		int level = m_fixedLevel >= 0 ? m_fixedLevel : _computeLevel();
		if (level == m_level && !aIsForce)
		{
			return;
		}
		m_level = level;
	}

	private void Update()
	{
		ComputeLODLevel(false);
	}

	private int _computeLevel()
	{
		if (lodScreenSizes == null || lodScreenSizes.Length == 0)
		{
			return 0;
		}
		Camera cam = subCamera != null ? subCamera : Camera.main;
		if (cam == null)
		{
			return 0;
		}
		float distance = Vector3.Distance(cam.transform.position, transform.position);
		float screenSize = distance > 0f ? boundingRadius / (distance * Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad)) : float.MaxValue;
		for (int i = 0; i < lodScreenSizes.Length; i++)
		{
			if (screenSize >= lodScreenSizes[i])
			{
				return i;
			}
		}
		return lodScreenSizes.Length;
	}
}
