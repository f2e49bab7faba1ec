// Level 0, the splash: a full-screen tap button that loads the hangar, and the exit popup the back
// key opens. Also the small shapes the menu builders share.
using UnityEngine;

namespace Host
{
    public static class Splash
    {
        public static void Build()
        {
            Camera cam = Gui.Camera();
            var splash = new GameObject("SplashScreen").AddComponent<SplashScreen>();
            var tap = Gui.Button<LoadLevelInput>("TapButton", null, new Vector3(0, 0, -300), cam, new Vector2(960, 640));
            tap.level = 1;
            Gui.Font("TapText", tap.transform, new Vector3(0, -200, -1), "TAP TO START");
            splash.tapButton = tap;
            splash.exitPopupPrefab = Gui.ExitPopup(cam);
        }
    }

    /// <summary>Shapes the menu levels share: the GUI camera, labels, buttons, panels, the exit popup.</summary>
    public static class Gui
    {
        public const float Z = -400;

        public static LocalizationContent Texts { get { return Resources.Load<LocalizationContent>("LocalizationContent"); } }

        /// <summary>The orthographic GUI camera: one unit a pixel, centre at the origin, in front of the 3D world.</summary>
        public static Camera Camera()
        {
            var go = new GameObject("GuiCamera");
            go.transform.position = new Vector3(0, 0, -500);
            var cam = go.AddComponent<Camera>();
            cam.orthographic = true;
            cam.orthographicSize = Screen.height / 2f;
            cam.depth = 1;
            return cam;
        }

        public static Vector3 At(float x, float y) { return new Vector3(x, y, Z); }

        public static GameObject Go(string name, Transform parent = null, Vector3 local = default(Vector3))
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = local;
            return go;
        }

        public static exSpriteFont Font(string name, Transform parent, Vector3 local, string text = "")
        {
            var font = Go(name, parent, local).AddComponent<exSpriteFont>();
            font.text = text;
            return font;
        }

        public static exSprite Sprite(string name, Transform parent, Vector3 local)
        {
            return Go(name, parent, local).AddComponent<exSprite>();
        }

        /// <summary>A button: collider, sprite, the input component seen through cam, and an optional label on it.</summary>
        public static T Button<T>(string name, Transform parent, Vector3 local, Camera cam, Vector2 size, string label = null) where T : IconInput
        {
            var go = Go(name, parent, local);
            go.AddComponent<BoxCollider>().size = new Vector3(size.x, size.y, 1);
            var sprite = go.AddComponent<exSprite>();
            var button = go.AddComponent<T>();
            button.cam = cam;
            button.sprite = sprite;
            if (label != null) go.AddComponent<exSpriteFont>().text = label;
            return button;
        }

        /// <summary>Places go at its shown or hidden viewport position (GUI camera at the origin) and gives it an IconShower.</summary>
        public static IconShower Shower(GameObject go, Camera cam, Vector2 show, Vector2 hide, bool shown)
        {
            var s = go.AddComponent<IconShower>();
            s.cam = cam;
            s.showPos = show;
            s.hidePos = hide;
            Vector2 v = shown ? show : hide;
            go.transform.position = new Vector3((v.x - 0.5f) * Screen.width, (v.y - 0.5f) * Screen.height, go.transform.position.z);
            return s;
        }

        /// <summary>The exit popup prefab: the question and Yes / No buttons.</summary>
        public static GameObject ExitPopup(Camera cam)
        {
            var go = new GameObject("ExitPopup");
            var popup = go.AddComponent<ExitPopup>();
            popup.localizationContent = Texts;
            popup.descriptionText = Font("ExitText", go.transform, new Vector3(0, 60, -1));
            popup.yesButton = Button<IconInput>("YesButton", go.transform, new Vector3(-120, -80, -1), cam, new Vector2(160, 60));
            popup.noButton = Button<IconInput>("NoButton", go.transform, new Vector3(120, -80, -1), cam, new Vector2(160, 60));
            popup.yesButtonText = popup.yesButton.gameObject.AddComponent<exSpriteFont>();
            popup.noButtonText = popup.noButton.gameObject.AddComponent<exSpriteFont>();
            return Driver.MakePrefab(go);
        }
    }
}
