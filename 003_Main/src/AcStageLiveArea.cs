/*
 * Exposes, read-only, the live camera setting linked to this stage area in the Inspector.
 */
using UnityEngine;

public class AcStageLiveArea : MonoBehaviour {
	[SerializeField]
	private AcStageLiveCameraSetting m_linkSetting;
	
	public AcStageLiveCameraSetting LinkSetting {
		get{ return m_linkSetting;}
	}
}
