// Stand-in for the Unity engine: the player loop that Unity runs (scene loading, Awake/OnEnable,
// Start, FixedUpdate, Update, coroutines, LateUpdate, OnGUI, Destroy at the end of the frame).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly Stack<List<Component>> deferred = new Stack<List<Component>>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, GameObject> bundleObjects = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        internal static readonly List<Action> nextFrame = new List<Action>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static GameObject underPointer;
        internal static int buildingAssets;
        internal static int activeScene = -1;
        internal static int pendingScene = -1;
        internal static bool quit;

        internal static GameObject BuildAsset(Func<GameObject> build)
        {
            buildingAssets++;
            try
            {
                GameObject asset = build();
                asset.isAsset = true;
                return asset;
            }
            finally
            {
                buildingAssets--;
            }
        }

        /// <summary>
        /// Calls Awake (once) and then OnEnable on each behaviour that is active and enabled.
        /// </summary>
        internal static void Wake(List<Component> components)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>())
            {
                if (behaviour.destroyed || !behaviour.go.InScene || !behaviour.go.activeInHierarchy) continue;
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    behaviour.Send("Awake");
                }
                if (behaviour.enabled && !behaviour.enabledState && !behaviour.destroyed && behaviour.go.activeInHierarchy)
                {
                    behaviour.enabledState = true;
                    behaviour.Send("OnEnable");
                }
            }
        }

        internal static IEnumerable<MonoBehaviour> Behaviours(GameObject root, bool activeOnly)
        {
            return GameObject.Descendants(root, true)
                .Where(g => !activeOnly || g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
        }

        private static List<MonoBehaviour> Running(bool enabledOnly = true)
        {
            return roots.ToList().SelectMany(r => Behaviours(r, true))
                .Where(b => b.awoken && (b.enabled || !enabledOnly) && !b.destroyed).ToList();
        }

        private static void Each(List<MonoBehaviour> behaviours, string message)
        {
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.destroyed || !behaviour.enabled || !behaviour.go.activeInHierarchy) continue;
                behaviour.Send(message);
            }
        }

        internal static void RunFrame(float deltaTime)
        {
            if (pendingScene >= 0) LoadPendingScene();
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.NextFrame();
            List<Action> due = nextFrame.ToList();
            nextFrame.Clear();

            List<MonoBehaviour> running = Running();
            foreach (MonoBehaviour behaviour in running)
            {
                if (behaviour.started || behaviour.destroyed || !behaviour.go.activeInHierarchy) continue;
                behaviour.started = true;
                if (behaviour.Send("Start") is IEnumerator routine) behaviour.StartCoroutine(routine);
            }
            // Called once each frame; Unity runs FixedUpdate on its fixed time step, which can be
            // zero or several times per frame.
            Each(running, "FixedUpdate");
            Each(running, "Update");

            foreach (Action action in due) action();
            foreach (MonoBehaviour behaviour in Running(false))
            {
                foreach (Coroutine coroutine in behaviour.coroutines.ToList())
                {
                    if (!behaviour.coroutines.Contains(coroutine)) continue;
                    coroutine.Step();
                    if (coroutine.finished) behaviour.coroutines.Remove(coroutine);
                }
            }
            foreach (AsyncOperation operation in operations.ToList())
            {
                if (!operation.isDone) continue;
                operations.Remove(operation);
                operation.RaiseCompleted();
            }
            Each(running, "LateUpdate");
            // Called once per frame; Unity can call OnGUI several times a frame, once per GUI
            // event.
            Each(running, "OnGUI");
            DestroyQueued();
        }

        private static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                Object target = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                DestroyNow(target);
            }
        }

        private static void DestroyNow(Object target)
        {
            if (target.destroyed) return;
            if (target is GameObject go)
            {
                foreach (MonoBehaviour behaviour in Behaviours(go, false).ToList())
                {
                    DestroyNow(behaviour);
                }
                MarkDestroyed(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (target is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.Disable();
                    if (behaviour.awoken) behaviour.Send("OnDestroy");
                }
                component.go.components.Remove(component);
                component.destroyed = true;
            }
            else
            {
                target.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject root)
        {
            foreach (GameObject go in GameObject.Descendants(root, true).ToList())
            {
                go.destroyed = true;
                foreach (Component component in go.components) component.destroyed = true;
            }
        }

        private static void LoadPendingScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject root in roots.Where(r => !r.dontDestroyOnLoad).ToList()) DestroyNow(root);
            activeScene = index;
            Action build;
            // Throws after the old scene's objects are already gone; Unity logs an error and
            // leaves the current scene loaded.
            if (!scenes.TryGetValue(index, out build)) throw new ArgumentException("Scene with build index " + index + " is not registered");
            deferred.Push(new List<Component>());
            try
            {
                build();
            }
            finally
            {
                Wake(deferred.Pop());
            }
        }

        internal static void Reset()
        {
            foreach (GameObject root in roots.ToList())
            {
                MarkDestroyed(root);
            }
            roots.Clear();
            destroyQueue.Clear();
            deferred.Clear();
            scenes.Clear();
            prefabs.Clear();
            bundleObjects.Clear();
            nextFrame.Clear();
            operations.Clear();
            activeScene = pendingScene = -1;
            underPointer = null;
            quit = false;
            Time.time = Time.deltaTime = 0;
            Input.Reset();
        }
    }
}
