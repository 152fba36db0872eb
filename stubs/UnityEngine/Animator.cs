// Stand-in for Animator: no controller runs here, so parameters set on it drive nothing.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
        }
    }
}
