// Stand-in for UnityEngine.MonoBehaviour: coroutines (StartCoroutine/StopCoroutine/StopAllCoroutines) and
// Invoke, run by Player in game time.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutine.Start(this, routine, null); }

        // A parameterless IEnumerator method of this object, any access level; StopCoroutine(string) finds it by name.
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Player.FindMethod(GetType(), methodName, System.Type.EmptyTypes);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Coroutine.Start(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in Player.coroutines) if (co.owner == this && co.method == methodName) co.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Player.coroutines) if (co.owner == this && co.routine == routine) co.done = true;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.done = true;
        }

        public void StopAllCoroutines() { Coroutine.StopAll(this); }

        // Calls the parameterless method of that name after time seconds of game time.
        public void Invoke(string methodName, float time)
        {
            Player.invokes.Add(new Player.InvokeCall { owner = this, method = methodName, at = Time.now + time, frame = Time.frameCount });
        }
    }
}
