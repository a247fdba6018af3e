/*
 * Exposes an Inspector-set list of land root GameObjects for other code to read.
 */
using System.Collections.Generic;
using UnityEngine;

public class AcStageMultiLandListHolder : MonoBehaviour
{
	[SerializeField]
	private List<GameObject> m_LandListRoots = new List<GameObject>();
	public List<GameObject> LandListRoots { get { return m_LandListRoots; } }
}
