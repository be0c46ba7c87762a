// A plain stand-in for the Unity engine's camera, sound, animation, UI text, input and saved values,
// not the engine: nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
    // Orthographic, centred on its position.
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public int pixelWidth, pixelHeight;

        // The first active camera of the scene.
        public static Camera main
        {
            get { return GameObject.scene.Find(o => o.activeInHierarchy && o.GetComponent<Camera>() != null)?.GetComponent<Camera>(); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float unitsPerPixel = 2 * orthographicSize / pixelHeight;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (point.x - pixelWidth / 2f) * unitsPerPixel,
                centre.y + (point.y - pixelHeight / 2f) * unitsPerPixel, centre.z + point.z);
        }
    }

    public class AudioSource : Component
    {
        // For the host: nothing is heard, so each Play is counted.
        public int plays;

        public void Play()
        {
            plays++;
        }
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        // A new dictionary each time, so that a copy made by Instantiate never shares its original's.
        public void SetBool(string name, bool value)
        {
            bools = new Dictionary<string, bool>(bools) { [name] = value };
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }
    }

    public static class Input
    {
        static bool touched, touching;
        public static Vector3 mousePosition;

        // True only in the frame of the touch.
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && touching;
        }

        // For the host: a touch at a pixel, y up from the bottom, in the next frame.
        public static void Touch(Vector3 position)
        {
            mousePosition = position;
            touched = true;
        }

        internal static void NextFrame()
        {
            touching = touched;
            touched = false;
        }
    }

    // Kept in memory while the program runs.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }

        public static int GetInt(string key) { return values.TryGetValue(key, out object value) ? (int)value : 0; }

        public static void SetInt(string key, int value) { values[key] = value; }

        public static string GetString(string key) { return values.TryGetValue(key, out object value) ? (string)value : ""; }

        public static void SetString(string key, string value) { values[key] = value; }

        public static void DeleteAll() { values.Clear(); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
