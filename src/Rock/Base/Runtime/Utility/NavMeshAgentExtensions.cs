/*
 * Adds NavMeshAgent helpers that read navigation areas, turn and step the agent each frame,
 * traverse off-mesh links, cast line-of-sight rays and test arrival. The frame steps scale the
 * agent's speeds by Time.deltaTime. FollowLink builds on RotateAndMoveTowards, which builds on
 * RotateTowards. LineOfSightCast and HasLineOfSight share one static hit buffer.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using Unity.AI.Navigation;

public static class NavMeshAgentExtensions
{
    /// <summary>
    /// Scratch buffer shared by every LineOfSightCast call; a cast reports at most 32 hits, and any
    /// beyond that are not returned.
    /// </summary>
    private static RaycastHit[] m_hits = new RaycastHit[32];

    public static int GetLinkArea(this NavMeshAgent agent)
    {
        // The current off-mesh link is checked first; navMeshOwner is the fallback, and -1 means
        // neither is a NavMeshLink component.
        if (agent.currentOffMeshLinkData.owner is NavMeshLink linkComponent)
        {
            return linkComponent.area;
        }

        if (agent.navMeshOwner is NavMeshLink meshLinkComponent)
        {
            return meshLinkComponent.area;
        }

        return -1;
    }

    public static int GetMeshArea(this NavMeshAgent agent)
    {
        // Samples at the agent's current position with all areas allowed and zero distance; the
        // hit's area bitmask is converted to an index by GetLog2Floor.
        agent.SamplePathPosition(-1, 0.0f, out NavMeshHit hit);

        return MathUtil.GetLog2Floor(hit.mask);
    }

    public static NavMeshQueryFilter GetFilter(this NavMeshAgent agent)
    {
        return new NavMeshQueryFilter
        {
            agentTypeID = agent.agentTypeID,
            areaMask = agent.areaMask
        };
    }

    public static float RotateTowards(this NavMeshAgent agent, Vector3 target, float angularSpeed)
    {
        var targetDirection = target - agent.transform.position;
        // Zeroing y makes both the turn and the returned angle horizontal only.
        targetDirection.y = 0;

        if (targetDirection != Vector3.zero)
        {
            var angle = Vector2.Angle(new Vector2(targetDirection.x, targetDirection.z), new Vector2(agent.transform.forward.x, agent.transform.forward.z));

            var maxAngle = angularSpeed * Time.deltaTime;

            var targetRotation = Quaternion.LookRotation(targetDirection, Vector3.up);
            agent.transform.rotation = Quaternion.RotateTowards(agent.transform.rotation, targetRotation, maxAngle);

            // Returns the yaw still left after this frame's step, using the angle measured before
            // turning: 90 degrees at 120 deg/s and deltaTime 0.5 gives a 60-degree step, so it
            // returns 30.
            return Mathf.Max(angle - maxAngle, 0.0f);
        }

        return 0.0f;
    }

    public static float RotateTowards(this NavMeshAgent agent, Vector3 target)
    {
        return RotateTowards(agent, target, agent.angularSpeed);
    }

    public static bool RotateAndMoveTowards(this NavMeshAgent agent, Vector3 target, bool updateRotation)
    {
        if (agent.nextPosition != target)
        {
            // Movement waits until the agent faces within 0.05 degrees of the target, unless
            // rotation updates are off; true means nextPosition now equals the target exactly.
            if (!updateRotation || agent.RotateTowards(target) < 0.05f)
            {
                return (agent.nextPosition = Vector3.MoveTowards(agent.nextPosition, target, agent.speed * Time.deltaTime)) == target;
            }
            
            return false;
        }

        return true;
    }

    public static bool FollowLink(this NavMeshAgent agent, bool updateRotation)
    {
        if (!agent.isOnOffMeshLink)
        {
            return true;
        }

        // A link that is not activated is completed at once instead of being traversed.
        if (!agent.currentOffMeshLinkData.activated)
        {
            agent.CompleteOffMeshLink();

            return true;
        }

        var moveSpeed = agent.speed * Time.deltaTime;
        var moveTarget = agent.currentOffMeshLinkData.endPos + (Vector3.up * agent.baseOffset);
        // The link also completes when within one frame's step of its end, e.g. speed 4 and
        // deltaTime 0.02 give 0.08 units, so small float gaps cannot stall it.
        if (agent.RotateAndMoveTowards(moveTarget, updateRotation) || (agent.nextPosition - moveTarget).sqrMagnitude < (moveSpeed * moveSpeed))
        {
            agent.CompleteOffMeshLink();

            return true;
        }

        return false;
    }

    public static float CalculateAngle(this NavMeshAgent agent, Vector3 target)
    {
        var targetDirection = target - agent.transform.position;
        targetDirection.y = 0;

        if (targetDirection != Vector3.zero)
        {
            // Same horizontal angle as RotateTowards measures, but without turning the agent.
            return Vector2.Angle(new Vector2(targetDirection.x, targetDirection.z), new Vector2(agent.transform.forward.x, agent.transform.forward.z));
        }

        return 0.0f;
    }

    public static Transform LineOfSightCast(this NavMeshAgent agent, Vector3 targetPoint, int layerMask, float castRadius, float agentEyeHeightRatio = 0.9f, Vector3? agentPosition = null)
    {
        // Eye height is agent.height times the ratio, e.g. 2 x 0.9 = 1.8 above the base.
        var origin = (agentPosition ?? agent.transform.position) + (Vector3.up * (agent.height * agentEyeHeightRatio));

        // The distance is taken before the origin shifts forward, so the cast ends agent.radius
        // past targetPoint.
        var distance = Vector3.Distance(origin, targetPoint);
        var direction = Vector3.Normalize(targetPoint - origin);

        // Prevent always seeing through cover
        origin += direction * agent.radius;

        var physicsScene = agent.gameObject.scene.GetPhysicsScene();

        int hitCount;
        // A zero radius uses a ray, and any other radius a sphere cast; triggers are ignored by
        // both.
        if (castRadius == 0)
        {
            hitCount = physicsScene.Raycast(origin, direction, m_hits, distance, layerMask, QueryTriggerInteraction.Ignore);
        }
        else
        {
            hitCount = physicsScene.SphereCast(origin, castRadius, direction, m_hits, distance, layerMask, QueryTriggerInteraction.Ignore);
        }

        var index = PhysicsExtensions.FilterClosest(m_hits, hitCount, agent.transform);
        var hitTransform = index >= 0 ? m_hits[index].collider.transform : null;

        // Clears the used entries so the shared buffer keeps no colliders from this cast.
        Array.Clear(m_hits, 0, hitCount);

        return hitTransform;
    }

    public static bool HasLineOfSight(this NavMeshAgent agent, GameObject target, Vector3 targetPoint, int layerMask, float castRadius, float agentEyeHeightRatio = 0.9f, Vector3? agentPosition = null)
    {
        var obstacleTransform = agent.LineOfSightCast(targetPoint, layerMask, castRadius, agentEyeHeightRatio, agentPosition);

        // Passes only when the closest hit is the target or its child, so a target with no
        // collider in layerMask is never seen.
        return obstacleTransform != null && obstacleTransform.IsChildOf(target.transform);
    }

    public static bool ReachedDestination(this NavMeshAgent agent)
    {
        if (agent.pathPending)
        {
            return false;
        }

        // An invalid path counts as arrived, so callers waiting on arrival do not wait forever.
        if (agent.pathStatus == NavMeshPathStatus.PathInvalid)
        {
            return true;
        }

        if (agent.remainingDistance > agent.stoppingDistance)
        {
            return false;
        }

        // Inside stopping distance the agent must also have fully stopped before this returns
        // true.
        if (agent.velocity.sqrMagnitude == 0.0f)
        {
            return true;
        }

        return false;
    }
}
