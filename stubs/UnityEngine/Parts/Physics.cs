// Stand-in for UnityEngine's Physics, Ray, RaycastHit, Collider and BoxCollider (the Unity engine is not available here).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;

        // Entry distance of a ray (origin, unit direction) into the collider grown by radius; negative when the origin is inside.
        internal virtual bool Cast(Vector3 origin, Vector3 direction, float radius, out float enter)
        {
            enter = 0f;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool Cast(Vector3 origin, Vector3 direction, float radius, out float enter)
        {
            enter = 0f;
            Transform t = transform;
            Quaternion rot = t.rotation;
            Vector3 scale = t.lossyScale;
            Quaternion inv = Quaternion.Inverse(rot);
            Vector3 o = inv * (origin - (t.position + rot * Vector3.Scale(center, scale)));
            Vector3 d = inv * direction;
            Vector3 s = Vector3.Scale(size, scale);
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                // Adding the radius to every half-extent tests against a box with square corners.
                // A sphere passing near an edge or corner can therefore count as a hit where
                // Unity's exact sphere cast misses.
                float h = Mathf.Abs(s[i]) * 0.5f + radius;
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (Mathf.Abs(o[i]) > h)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-h - o[i]) / d[i];
                float t2 = (h - o[i]) / d[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            enter = near;
            return far >= 0f;
        }
    }

    // Casts test the enabled BoxColliders of active objects; a sphere cast grows each box by the radius.
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Colliders(layerMask))
            {
                float enter;
                if (c.Cast(ray.origin, ray.direction, 0f, out enter) && enter >= 0f && enter <= maxDistance
                    && (!found || enter < hitInfo.distance))
                {
                    found = true;
                    hitInfo.collider = c;
                    hitInfo.distance = enter;
                    hitInfo.point = ray.GetPoint(enter);
                }
            }
            return found;
        }

        // A box already touching the sphere at the start gives distance 0 and point zero, as in Unity.
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders(layerMask))
            {
                float enter;
                if (c.Cast(origin, dir, radius, out enter) && enter <= maxDistance)
                {
                    RaycastHit hit = new RaycastHit();
                    hit.collider = c;
                    if (enter > 0f)
                    {
                        hit.distance = enter;
                        // This is the sphere's centre at first contact, not the point on the
                        // collider's surface that Unity reports for a sphere cast.
                        hit.point = origin + dir * enter;
                    }
                    hits.Add(hit);
                }
            }
            return hits.ToArray();
        }

        private static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (BoxCollider c in Object.FindObjectsOfType<BoxCollider>())
            {
                if (c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0)
                {
                    yield return c;
                }
            }
        }
    }
}
