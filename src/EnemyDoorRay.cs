using UnityEngine;
using UnityEngine.AI;

// Door-aware ray for the enemies: first toward a given working collider, then straight ahead, then
// toward the agent's current path corner, and finally a forward ray started slightly behind the origin.
public static class EnemyDoorRay
{
    public static bool Cast(Transform ray, NavMeshAgent agent, float distance, LayerMask layers,
        out RaycastHit hit, Collider working = null)
    {
        // The out parameter must be set before the early return.
        hit = default(RaycastHit);
        if (ray == null)
        {
            return false;
        }

        if (working != null && working.enabled && working.gameObject.activeInHierarchy)
        {
            Vector3 towards = working.ClosestPoint(ray.position) - ray.position;
            // ClosestPoint returns the origin itself when the origin is inside the collider, so
            // the bounds centre is used instead.
            if (towards.sqrMagnitude < 0.0001f)
            {
                towards = working.bounds.center - ray.position;
            }

            // This counts only if the working collider is the first thing hit. Otherwise hit is
            // overwritten below.
            if (towards.sqrMagnitude > 0.0001f && Physics.Raycast(ray.position, towards.normalized,
                    out hit, distance, layers) && hit.collider == working)
            {
                return true;
            }
        }

        bool forward = Physics.Raycast(ray.position, ray.forward, out hit, distance, layers);
        if (forward && IsDoor(hit.collider))
        {
            // A door straight ahead wins.
            return true;
        }

        // A door between the origin and the path corner the agent is heading to counts as well.
        if (agent != null && agent.enabled && agent.hasPath)
        {
            Vector3 towards = agent.steeringTarget - ray.position;
            // Flattened so a corner above or below the origin does not tilt the ray.
            towards.y = 0f;
            RaycastHit corner;
            if (towards.sqrMagnitude > 0.01f && Physics.Raycast(ray.position, towards.normalized,
                    out corner, distance, layers) && IsDoor(corner.collider))
            {
                hit = corner;
                return true;
            }
        }

        // A non-door hit ahead still returns true, but only after the corner ray had its chance to
        // find a door.
        if (forward)
        {
            return true;
        }

        // Retry the forward ray from slightly behind the origin, so something right at the origin is caught too.
        return Physics.Raycast(ray.position - ray.forward * 0.75f, ray.forward, out hit, distance + 0.75f, layers);
    }

    public static bool IsDoor(Collider c)
    {
        // Unity's bool conversion treats null or destroyed colliders as false.
        // GetComponentInParent also checks the collider's own object.
        return c
            && (c.GetComponentInParent<AnimatedStuff>()
                || c.GetComponentInParent<Sauna>()
                || c.GetComponentInParent<PrisondoorGranny>()
                || c.GetComponentInParent<AtticDoorManage>()
                || c.GetComponentInParent<BackdoorManage>());
    }
}
