// Stand-in for the Unity engine: colliders and ray casts against boxes.
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static int NameToLayer(string layerName)
        {
            // Only these built-in names resolve, so a layer added in the project settings gives -1
            // here, whereas Unity reads the project's own layer list.
            return Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }, layerName);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        public bool isTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float distance;
            if (!Intersect(ray.origin, ray.direction, out distance) || distance > maxDistance)
            {
                return false;
            }
            hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = this };
            return true;
        }

        /// <summary>
        /// Only BoxCollider overrides this, so any other collider never reports a hit here, unlike
        /// Unity, where every collider shape can be hit.
        /// </summary>
        internal virtual bool Intersect(Vector3 origin, Vector3 direction, out float distance)
        {
            distance = 0f;
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool Intersect(Vector3 origin, Vector3 direction, out float distance)
        {
            // In the box's own space a world unit along the ray is still one step of the parameter.
            Vector3 o = transform.InverseTransformPoint(origin) - center;
            Vector3 d = transform.InverseTransformPoint(origin + direction) - center - o;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float half = Mathf.Abs(size[axis]) * 0.5f;
                if (Mathf.Abs(d[axis]) < 1e-9f)
                {
                    if (o[axis] < -half || o[axis] > half)
                    {
                        distance = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (-half - o[axis]) / d[axis];
                float t2 = (half - o[axis]) / d[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near >= 0f;
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default(RaycastHit);
            Ray ray = new Ray(origin, direction);
            bool any = false;
            foreach (GameObject go in Simulation.objects)
            {
                if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Collider collider && collider.enabled && collider.Raycast(ray, out RaycastHit hit, maxDistance)
                        && (!any || hit.distance < hitInfo.distance))
                    {
                        hitInfo = hit;
                        any = true;
                    }
                }
            }
            return any;
        }
    }
}
