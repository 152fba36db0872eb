// Stand-in for Camera. Nothing is drawn: a screen point is read as the world x,y it lies over (one screen
// unit to one world unit), so ScreenPointToRay starts at (x, y, camera z) and looks down +z.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera tagged MainCamera, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera cam in Object.FindObjectsOfType<Camera>())
                {
                    if (!cam.enabled)
                        continue;
                    if (cam.CompareTag("MainCamera"))
                        return cam;
                    if (first == null)
                        first = cam;
                }
                return first;
            }
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            return new Ray(new Vector3(pos.x, pos.y, transform.position.z), new Vector3(0f, 0f, 1f));
        }
    }
}
