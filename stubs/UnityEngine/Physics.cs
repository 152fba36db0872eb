// Stand-in for Physics.Raycast with Ray, RaycastHit, Collider and BoxCollider. Headless pick in 2D: the ray
// hits an enabled BoxCollider on an active object (FindObjectsOfType gives only those) whose world box (transform.position + center, size
// times the world scale) holds the ray origin's x,y; of several, the one nearest the camera (lowest z).
// Distance along z is not tested.
namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float bestZ = float.PositiveInfinity;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled)
                    continue;
                Vector3 scale = box.transform.lossyScale;
                Vector3 c = box.transform.position + Vector3.Scale(box.center, scale);
                float hx = System.Math.Abs(box.size.x * scale.x) / 2f, hy = System.Math.Abs(box.size.y * scale.y) / 2f;
                float front = c.z - System.Math.Abs(box.size.z * scale.z) / 2f;
                if (System.Math.Abs(ray.origin.x - c.x) > hx || System.Math.Abs(ray.origin.y - c.y) > hy || front >= bestZ)
                    continue;
                bestZ = front;
                hitInfo.collider = box;
            }
            return hitInfo.collider != null;
        }
    }
}
