// Level 4, the loader: it loads the level the previous screen put in AsyncLoader.level.
using UnityEngine;

namespace Host
{
    public static class Loader
    {
        public static void Build()
        {
            var cam = new GameObject("LoaderCam").AddComponent<Camera>();
            cam.orthographicSize = Screen.height / 2f;
            new GameObject("AsyncLoader").AddComponent<AsyncLoader>();
        }
    }
}
