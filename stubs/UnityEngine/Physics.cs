// Stand-in for the Unity engine's ray casts: sphere colliders in the scene tested against a
// ray for real. Own code; there is no simulation.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        // Distance along the ray to the hit, or -1.
        internal virtual float Hit(Ray ray) { return -1f; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override float Hit(Ray ray)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
            Vector3 oc = ray.origin - transform.TransformPoint(center);
            float b = Vector3.Dot(oc, ray.direction), c = Vector3.Dot(oc, oc) - r * r;
            float disc = b * b - c;
            if (disc < 0) return -1f;
            float t = -b - Mathf.Sqrt(disc);
            // A ray that starts inside the sphere hits it at the far side here, while Unity's
            // Raycast does not report colliders that contain the ray's origin.
            if (t < 0) t = -b + Mathf.Sqrt(disc);
            return t;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
        {
            hit = new RaycastHit();
            hit.distance = float.MaxValue;
            foreach (GameObject go in EngineLoop.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (!c.enabled) continue;
                    float t = c.Hit(ray);
                    if (t >= 0 && t <= distance && t < hit.distance)
                    {
                        hit.collider = c;
                        hit.distance = t;
                        hit.point = ray.GetPoint(t);
                    }
                }
            }
            return hit.collider != null;
        }
    }
}
