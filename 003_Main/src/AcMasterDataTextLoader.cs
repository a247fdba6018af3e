/*
 * Ties one text group's lifetime to a scene object: when the flags are set, it requests the
 * group's load on Start and releases it on destroy, and it reports readiness from the shared text
 * cache.
 */
using UnityEngine;

public class AcMasterDataTextLoader : MonoBehaviour, LiIsReady
{
	[SerializeField]
	public bool isLoadOnStart = true;

	[SerializeField]
	public bool isReleaseOnDestroy = true;

	[SerializeField]
	private TEXT_GROUP_INDEX m_loadingTextGroup = TEXT_GROUP_INDEX.MAX;

	public void Load() {
		if( !IsReady() )
		{
			AcMasterDataText.RequestLoad( m_loadingTextGroup );
		}
	}

	void Start () {
		if(isLoadOnStart){
			AcMasterDataText.RequestLoad(m_loadingTextGroup);
		}
	} //Start()

	void OnDestroy () {
		if(isReleaseOnDestroy){
			AcMasterDataText.RequestRelease(m_loadingTextGroup);
		}
	} //OnDestroy()


	public bool IsReady()
	{
		return AcMasterDataText.IsTextReady(m_loadingTextGroup);
	}
}
