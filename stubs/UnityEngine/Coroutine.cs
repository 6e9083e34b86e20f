// Stand-in for the Unity engine: Coroutine, and how it waits on what it yields (null or any other
// value: one frame; WaitForSeconds; an AsyncOperation until done; a nested IEnumerator or Coroutine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        private float resumeTime;
        internal bool finished;

        internal Coroutine(IEnumerator routine)
        {
            stack.Push(routine);
        }

        private bool Waiting
        {
            get
            {
                if (waitingFor is WaitForSeconds) return Time.time < resumeTime;
                if (waitingFor is AsyncOperation operation) return !operation.isDone;
                if (waitingFor is Coroutine coroutine) return !coroutine.finished;
                return false;
            }
        }

        /// <summary>
        /// Runs the routine up to its next yield, unless what it waits on is not over yet.
        /// </summary>
        internal void Step()
        {
            if (Waiting) return;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                    more = false;
                    stack.Clear();
                }
                if (!more)
                {
                    if (stack.Count > 0) stack.Pop();
                    continue;
                }
                waitingFor = top.Current;
                if (waitingFor is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (waitingFor is WaitForSeconds wait) resumeTime = Time.time + wait.seconds;
                return;
            }
            finished = true;
        }
    }
}
