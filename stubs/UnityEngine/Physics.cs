// Engine stand-in: sphere colliders, ray casts and sphere overlaps, layer masks, rigidbodies.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCentre => transform.TransformPoint(center);

        internal float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// Only enabled, active sphere colliders are searched here, so box, capsule and mesh
        /// colliders, which Unity's queries also hit, are never found.
        /// </summary>
        static IEnumerable<SphereCollider> Colliders(int layerMask)
        {
            foreach (var c in Runtime.components)
                if (c is SphereCollider s && s.enabled && !s.destroyed && s.gameObject.activeInHierarchy && (layerMask & (1 << s.gameObject.layer)) != 0)
                    yield return s;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool hit = false;
            foreach (var s in Colliders(layerMask))
            {
                var toCentre = s.WorldCentre - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float r = s.WorldRadius;
                float gap = toCentre.sqrMagnitude - along * along;
                if (gap > r * r) continue;
                float distance = along - Mathf.Sqrt(r * r - gap);
                // If the origin is inside the sphere, the exit point is reported as a hit; Unity's
                // ray casts ignore a collider that contains the ray's origin.
                if (distance < 0) distance = along + Mathf.Sqrt(r * r - gap);
                if (distance < 0 || distance > maxDistance || (hit && distance >= hitInfo.distance)) continue;
                hit = true;
                hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = s };
            }
            return hit;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            var found = new List<Collider>();
            foreach (var s in Colliders(layerMask))
                if (Vector3.Distance(s.WorldCentre, position) <= radius + s.WorldRadius) found.Add(s);
            return found.ToArray();
        }
    }
}
