// Stand-in for Unity's coroutine machinery: Coroutine, YieldInstruction, WaitForSeconds (scaled game time),
// WaitForEndOfFrame, WaitForFixedUpdate and AsyncOperation. A yielded IEnumerator runs nested to its end.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Fixed }

        internal MonoBehaviour owner;
        internal string method;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Wait wait;
        internal object on;       // AsyncOperation or Coroutine waited for
        internal double until;
        internal int frame, fixedStep;
        internal bool done;

        Coroutine() { }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null || owner.destroyed) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, method = method, routine = routine };
            co.stack.Push(routine);
            Player.coroutines.Add(co);
            co.Advance();
            return co;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in Player.coroutines) if (co.owner == owner) co.done = true;
        }

        internal bool Ready(Wait phase)
        {
            if (done || phase != wait) return false;
            switch (wait)
            {
                case Wait.EndOfFrame: return true;
                case Wait.Fixed: return fixedStep < Time.fixedStep;
                case Wait.Seconds: return frame < Time.frameCount && Time.now + 1e-6 >= until;
                default:
                    if (on is AsyncOperation op && !op.isDone) return false;
                    if (on is Coroutine c && !c.done) return false;
                    return frame < Time.frameCount;
            }
        }

        // Runs to the next yield and records what it waits for.
        internal void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                on = y is AsyncOperation || y is Coroutine ? y : null;
                frame = Time.frameCount;
                fixedStep = Time.fixedStep;
                if (y is WaitForSeconds w) { wait = Wait.Seconds; until = Time.now + w.seconds; }
                else if (y is WaitForEndOfFrame) wait = Wait.EndOfFrame;
                else if (y is WaitForFixedUpdate) wait = Wait.Fixed;
                else wait = Wait.Frame;
                return;
            }
        }
    }
}
