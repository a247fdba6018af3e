using UnityEngine;

/// <summary>
/// Instantiates the linked model prefab as a child of this object when it awakes;
/// InstancedGameObject is that instance (null until then, or when no model is linked).
/// </summary>
public class LcLinkModel : MonoBehaviour
{
	[SerializeField]
	private GameObject m_linkModel = null;

	private GameObject m_instancedGameObject;

	public GameObject InstancedGameObject { get { return m_instancedGameObject; } }

	private void Awake()
	{
		if (m_linkModel == null || m_instancedGameObject != null)
		{
			return;
		}
		m_instancedGameObject = (GameObject)Instantiate(m_linkModel, transform);
		m_instancedGameObject.transform.localPosition = Vector3.zero;
		m_instancedGameObject.transform.localRotation = Quaternion.identity;
	}
}
