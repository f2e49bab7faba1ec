// Part of the stand-in for the Unity engine, not Unity's own API: the small driver the Host uses in
// place of Unity's player: register level builders, load a level, run frames, inject touch, keys and tilt.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Driver
    {
        internal static readonly List<string> openedUrls = new List<string>();
        internal static bool quitRequested;

        public static IList<string> OpenedUrls { get { return openedUrls; } }
        public static bool QuitRequested { get { return quitRequested; } }
        public static IList<Exception> Exceptions { get { return Engine.exceptions; } }
        public static IEnumerable<GameObject> Objects { get { return Engine.objects.ToArray(); } }

        /// <summary>Registers what builds a level's objects; Awake runs after the builder has wired them.</summary>
        public static void RegisterLevel(int level, Action build) { Engine.levels[level] = build; }

        /// <summary>Marks a built object as a prefab: an inactive template whose clones are active.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            go.activeSelf = false;
            return go;
        }

        public static void LoadLevel(int level)
        {
            Engine.pendingLevel = -1;
            Engine.LoadLevel(level);
        }

        public static void RunFrame(float seconds) { Engine.Frame(seconds); }

        /// <summary>Ends the run as Unity's player does when the application quits: the level's objects are destroyed.</summary>
        public static void Shutdown() { Engine.Unload(); }

        public static void TouchDown(Vector2 position)
        {
            Input.touchList.Clear();
            Input.touchList.Add(new Touch { fingerId = 0, position = position, phase = TouchPhase.Began });
        }

        public static void TouchMove(Vector2 delta)
        {
            if (Input.touchList.Count == 0) return;
            Touch t = Input.touchList[0];
            t.position = t.position + delta;
            t.deltaPosition = delta;
            t.phase = TouchPhase.Moved;
            Input.touchList[0] = t;
        }

        public static void TouchUp()
        {
            if (Input.touchList.Count == 0) return;
            Touch t = Input.touchList[0];
            t.phase = TouchPhase.Ended;
            Input.touchList[0] = t;
        }

        public static void Key(KeyCode key) { Input.keysDown.Add(key); }

        public static void Tilt(float x, float y)
        {
            Input.acceleration = new Vector3(x, y, -Mathf.Sqrt(Mathf.Max(0f, 1f - x * x - y * y)));
        }

        /// <summary>The screen point of an object as the camera that sees it would give it, or null.</summary>
        public static Vector2? ScreenPointOf(GameObject go)
        {
            Collider col = go.GetComponent<Collider>();
            Vector3 target = col != null ? col.bounds.center : go.transform.position;
            Camera[] cameras = Camera.allCameras;
            Array.Sort(cameras, (a, b) => b.depth.CompareTo(a.depth));
            foreach (Camera cam in cameras)
            {
                Vector3 s = cam.WorldToScreenPoint(target);
                if (!Camera.OnScreen(s)) continue;
                if (col == null || col.Raycast(cam.ScreenPointToRay(s), out RaycastHit hit, cam.farClipPlane)) return new Vector2(s.x, s.y);
            }
            return null;
        }

        /// <summary>Starts a new run in this process: saved preferences are read again from their file.</summary>
        public static void ReloadPrefs() { PlayerPrefs.Reload(); }
    }
}
