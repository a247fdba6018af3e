using UnityEngine;

/// <summary>
/// A controller that updates all spring bones.
/// </summary>
public class SpringManager : MonoBehaviour
{
    public SpringBone[] springBones;

    /// <summary>
    /// Running in LateUpdate lets the springs follow bones that were already animated this frame.
    /// Springs update in array order.
    /// </summary>
    void LateUpdate()
    {
        for(int i=0; i < springBones.Length; ++i) {
            springBones[i].UpdateSpring();
        }
    }
}
