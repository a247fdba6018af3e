/*
 * Marks a live-camera anchor in a stage with a serialized block of view and distance limits, a
 * cached transform and an axis gizmo for editing. Awake disables any Camera on the same object and
 * caches the transform that OnDrawGizmos and the trans property rely on. ExecuteInEditMode makes
 * Awake run in the editor too, so the gizmo has a transform there.
 */
using UnityEngine;

[System.Serializable]
public class LiveCameraSetting {
	public int priority = 100;
	public float limitRotY = 70.0f;
	public float limitRotX = 70.0f;
	public float default_fov = 65.0f;
	public float min_fov = 30.0f;
	public float max_fov = 90.0f;
	public float max_dist = 20.0f; 
	public float min_dist = 6.0f;
}

[ExecuteInEditMode()]
public class AcStageLiveCameraSetting : MonoBehaviour {
	[SerializeField]
	private LiveCameraSetting m_setting;
	private Transform m_trans;

	public Transform trans{
		get{ return m_trans;}
	}

	public LiveCameraSetting setting{
		get{ return m_setting;}
	}

	void Awake() {
		m_trans = transform;
		Camera cam = GetComponent<Camera>();
		if(cam!=null){
			cam.enabled = false;
		}
	}

	void OnDrawGizmos() {
		Matrix4x4 originMat = Gizmos.matrix;
		Color originColor = Gizmos.color;

		Gizmos.matrix = Matrix4x4.TRS(m_trans.position, m_trans.rotation, Vector3.one);

		Gizmos.color = Color.red;
		Gizmos.DrawLine(Vector3.zero, Vector3.right);

		Gizmos.color = Color.green;
		Gizmos.DrawLine(Vector3.zero, Vector3.up);

		Gizmos.color = Color.blue;
		Gizmos.DrawLine(Vector3.zero, Vector3.forward);

		Gizmos.matrix = originMat;
		Gizmos.color = originColor;
	}
}
