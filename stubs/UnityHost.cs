// Stand-in for the Unity engine: the host's part, what Unity's player does from a built game. These
// members exist only in the stand-in; tests and the example drive the game through them.
using System;

namespace UnityEngine
{
    public static class UnityHost
    {
        /// <summary>
        /// Runs one frame: a pending scene load, Start, FixedUpdate, Update, coroutines, LateUpdate,
        /// OnGUI, then the objects destroyed during the frame go.
        /// </summary>
        public static void RunFrame(float deltaTime = 0.02f)
        {
            Engine.RunFrame(deltaTime);
        }

        /// <summary>True once Application.Quit was called.</summary>
        public static bool HasQuit
        {
            get { return Engine.quit; }
        }

        /// <summary>The key reads as pressed down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            Input.nextDown.Add(key);
        }

        public static void HoldKey(KeyCode key, bool held)
        {
            if (held) Input.held.Add(key);
            else Input.held.Remove(key);
        }

        /// <summary>The object under the mouse, which a ray from the camera hits; null for none.</summary>
        public static void PointAt(GameObject target)
        {
            Engine.underPointer = target;
        }

        public static void SetAxis(string axisName, float value)
        {
            Input.axes[axisName] = value;
        }

        public static void SetScreenSize(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetPaths(string dataPath, string streamingAssetsPath, string persistentDataPath)
        {
            Application.dataPath = dataPath;
            Application.streamingAssetsPath = streamingAssetsPath;
            Application.persistentDataPath = persistentDataPath;
        }

        /// <summary>
        /// What the built scene holds: build creates its objects, and their Awake and OnEnable run
        /// once all are made, as when Unity loads a scene.
        /// </summary>
        public static void RegisterScene(int buildIndex, Action build)
        {
            Engine.scenes[buildIndex] = build;
        }

        /// <summary>
        /// A prefab that Resources.Load finds at the path; build makes it outside the scene, so its
        /// scripts wake only in the clones.
        /// </summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            Engine.prefabs[path] = Engine.BuildAsset(build);
        }

        /// <summary>
        /// A built object that stands in place of the bundle's blank placeholder of that name.
        /// </summary>
        public static void RegisterBundleObject(string assetBundleName, string assetName, Func<GameObject> build)
        {
            Engine.bundleObjects[assetBundleName + "/" + assetName] = Engine.BuildAsset(build);
        }

        /// <summary>Drops every object, registration, input and the clock, for a fresh run.</summary>
        public static void Reset()
        {
            Engine.Reset();
        }
    }
}
