/*
 * Destroys its own GameObject once GetChildren reports no children left.
 */
using UnityEngine;

public class AcDestroyAllChildDead : MonoBehaviour
{
    void Update()
    {
        if( LcExtensionComponent.GetChildren( this, false ).Length <= 0 )
        {
            Destroy( gameObject );
        }
    }
}
