/*
 * When the transform's scale moves off one, takes its z scale as the camera's field of view,
 * resets the scale, and turns half a turn about local up.
 */
using UnityEngine;

public class AcMayaCamera : MonoBehaviour {

	private const float Epsilon = 1e-5f ;
	private Camera cameraCache ;
	private Transform transformCache ;
	
	void Awake () {
		cameraCache = GetComponent<Camera> ();
		transformCache = transform ;
	}
	
	void LateUpdate () {
		if(Mathf.Abs(transformCache.localScale.x - 1) > Epsilon ||
			Mathf.Abs(transformCache.localScale.y - 1) > Epsilon ||
			Mathf.Abs(transformCache.localScale.z - 1) > Epsilon){
			
			if (cameraCache != null) {
				cameraCache.fieldOfView = transformCache.localScale.z ;				
			}
				
			// Resetting to one makes the branch run once per scale change; e.g. scale (1,1,60)
			// sets a 60-degree FOV.
			transformCache.localScale = Vector3.one;
			transformCache.Rotate (Vector3.up, 180.0f);
		}
	}
}
