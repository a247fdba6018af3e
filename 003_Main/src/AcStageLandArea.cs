/*
 * Holds the land that this capsule trigger area belongs to, and reports the area's radius from the
 * CapsuleCollider on the same object, which Awake and Start both fetch.
 */
using UnityEngine;

public class AcStageLandArea : MonoBehaviour {
   
    [SerializeField]
    private AcStageLand m_land;
	private CapsuleCollider m_trigger;

    // ==============================================
    // properties...
    public AcStageLand Land { get { return m_land; } set { m_land = value; } }
    public float Radius { get { return m_trigger.radius; } }
    // ==============================================
    // unity events...
	void Awake() {
        m_trigger = gameObject.GetComponent<CapsuleCollider>();
	}


    private void Start() {
        m_trigger = gameObject.GetComponent<CapsuleCollider>();
    }




}
