/*
 * Lets an object be carried by belt conveyors it touches. OnCollisionStay records each qualifying
 * conveyor once. FixedUpdate sums their scroll vectors, shortens the step with a raycast against
 * background layers, moves the object and clears the list. Unity runs collision callbacks after
 * FixedUpdate, so each FixedUpdate uses the conveyors gathered in the previous physics step. When
 * contact ends, the last step is applied once more and turned into a velocity change.
 */
using System.Collections.Generic;
using battle;
using UnityEngine;

public class AcConveyableObject : MonoBehaviour
{
    private int LAYER_MASK_BG;
    private AcBattleObject battleObjectCache;
    private Transform transformCache;
    private List<AcBeltConveyor> intersectedConveyors = new List<AcBeltConveyor>();
    private Rigidbody rigidBodyCache;
    /// <summary>
    /// Movement from the last step that had conveyors; replayed once after contact ends.
    /// </summary>
    private Vector3 previousPositionDelta;

    void Start()
    {
        LAYER_MASK_BG = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("StageCollider");

        battleObjectCache = GetComponentInParent<AcBattleObject>();
        transformCache = transform;
        rigidBodyCache = GetComponentInParent<Rigidbody>();
    }

    void OnCollisionStay(Collision collision)
    {
        GameObject obj = collision.gameObject;
        if(obj.CompareTag("BeltConveyor"))
        {
            AcBeltConveyor conveyor = obj.GetComponent<AcBeltConveyor>();
            if(conveyor != null)
            {
                // A conveyor already recorded this step is not added again, so its scroll vector
                // is summed once.
                if (intersectedConveyors.Contains(conveyor)) return;

                switch (conveyor.priority)
                {
                case PULL_PRIORITY.SKILL:
                case PULL_PRIORITY.HERO_ACTION:
                case PULL_PRIORITY.HERO_SKILL:
                    return;
                }

                // With no AcBattleObject in the parents, the group filter is skipped.
                if (battleObjectCache != null)
                {
                    if (!conveyor.IsTargetGroupId((EGroupId)battleObjectCache.GroupId))
                    {
                        return;
                    }
                }

                intersectedConveyors.Add(conveyor);
            }
        }
    }

    void FixedUpdate()
    {
        UpdateMove();

        intersectedConveyors.Clear();
    }

    void UpdateMove()
    {
        Vector3 vec = Vector3.zero;
        for (var i = 0; i < intersectedConveyors.Count; ++i)
        {
            AcBeltConveyor conveyor = intersectedConveyors[i];
            vec += conveyor.GetScrollVec(transformCache.position);
        }

        Vector3 start = transformCache.position;
        if (battleObjectCache != null)
        {
            start.y += battleObjectCache.Height * 0.5f;
        }

        Vector3 dir = vec * Time.fixedDeltaTime;
        float dist = dir.magnitude;
        dir.Normalize();

        RaycastHit hit = new RaycastHit();
        // The ray starts at half height and reaches the step length plus the radius. With radius
        // 0.5 and a hit at 0.8, the step shrinks to 0.3; a hit within the radius cancels the move.
        if (battleObjectCache != null && Physics.Raycast(start, dir, out hit, dist + battleObjectCache.Radius, LAYER_MASK_BG))
        {
            if (hit.distance > battleObjectCache.Radius - Mathf.Epsilon)
            {
                vec = dir * (hit.distance - battleObjectCache.Radius);
                // Turned back into a per-second rate because it is multiplied by the step time
                // again below.
                vec /= Time.fixedDeltaTime;
            }
            else
            {
                vec = Vector3.zero;
            }
        }

        vec *= Time.fixedDeltaTime;

        if (intersectedConveyors.Count == 0)
        {
            if (previousPositionDelta.sqrMagnitude > 0.0001f)
            {
                UpdatePosition(previousPositionDelta);

                // Dividing by the step time gives a velocity change; without a rigidbody this does
                // nothing.
                AddVelocity(previousPositionDelta / Time.fixedDeltaTime);

                previousPositionDelta = Vector3.zero;
            }
        }
        else
        {
            UpdatePosition(vec);

            previousPositionDelta = vec;
        }
    }

    void UpdatePosition(Vector3 delta)
    {
        if (rigidBodyCache != null)
        {
            rigidBodyCache.MovePosition(transformCache.position + delta);
        }
        else
        {
            transformCache.position += delta;
        }
    }

    void AddVelocity(Vector3 velocity)
    {
        if (rigidBodyCache != null)
        {
            rigidBodyCache.AddForce(velocity, ForceMode.VelocityChange);
        }
    }
}
