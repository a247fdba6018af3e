/*
 * Serialized collider settings: a sphere with a radius, or a referenced BoxCollider, each with an
 * offset.
 */
using UnityEngine;

public class SpringCollider : MonoBehaviour
{
    public enum ColliderType
    {
        Sphere = 0,
        BoxCollider = 1,
    }
    public ColliderType m_ColliderType = ColliderType.Sphere;
    public Vector3 m_offset = Vector3.zero;
    public BoxCollider m_BoxCollider = null;

    public float radius = 0.5f;
}
