// Stand-in for the Unity engine: AsyncOperation; its completed event is raised on the main thread
// during a frame, or at once when added after the operation completed.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private Action<AsyncOperation> completedHandlers;
        private bool raised;
        private volatile bool done;

        internal AsyncOperation()
        {
            Engine.operations.Add(this);
        }

        public bool isDone
        {
            get { return done; }
            internal set { done = value; }
        }

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (raised) value(this);
                else completedHandlers += value;
            }
            remove { completedHandlers -= value; }
        }

        internal void RaiseCompleted()
        {
            raised = true;
            completedHandlers?.Invoke(this);
        }
    }
}
