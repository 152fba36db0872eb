// Stand-in for UnityEngine.Rect and Bounds: a plain rectangle value, and a box size.
namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

        public float xMin { get { return x; } }
        public float yMin { get { return y; } }
    }

    public struct Bounds
    {
        public Vector3 size;
    }
}
