// The host's part: small factories that build scene objects in code, as the Unity editor's scenes hold them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace YatzyHost
{
    /// <summary>
    /// Factories used by the scene builders; each returns the new object or component so the caller
    /// can wire its fields.
    /// </summary>
    public static class Make
    {
        /// <summary>A UI object (RectTransform) under parent, with the given components.</summary>
        public static GameObject Go(string name, Transform parent, params Type[] components)
        {
            // The RectTransform is given at construction, so the object is a UI object from the
            // start.
            var go = new GameObject(name, typeof(RectTransform));
            // With worldPositionStays set to false, the local position, rotation and scale are
            // kept, so later placement is relative to the parent.
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>A scene object with a plain Transform.</summary>
        public static GameObject Plain(string name, Transform parent, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        /// <summary>
        /// Always builds a UI object, because it goes through Go.
        /// </summary>
        public static T Add<T>(string name, Transform parent) where T : Component
        {
            return Go(name, parent).AddComponent<T>();
        }

        public static Canvas Canvas(string name)
        {
            // Sized to the current screen in pixels, so the canvas rect is Screen.width by
            // Screen.height.
            var c = Add<Canvas>(name, null);
            ((RectTransform)c.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            return c;
        }

        public static Text Text(string name, Transform parent, string text = "")
        {
            var t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        public static Image Image(string name, Transform parent)
        {
            var i = Add<Image>(name, parent);
            // The sprite is loaded from Resources under the object's own name, so Image("Spinner")
            // gets the "Spinner" sprite; when none is found, the sprite is null.
            i.sprite = Sprite(name);
            return i;
        }

        public static Button Button(string name, Transform parent, string label = null, UnityAction onClick = null)
        {
            var b = Add<Button>(name, parent);
            // The Image gives the button a graphic. A label, when given, goes in a child named
            // "Text", which Host.Label reads.
            b.gameObject.AddComponent<Image>();
            if (label != null) Text("Text", b.transform, label);
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        public static InputField Input(string name, Transform parent, string text = "")
        {
            var f = Add<InputField>(name, parent);
            f.text = text;
            return f;
        }

        public static Dropdown Dropdown(string name, Transform parent)
        {
            var d = Add<Dropdown>(name, parent);
            // The caption is a child Text named "Label".
            d.captionText = Text("Label", d.transform);
            return d;
        }

        public static Sprite Sprite(string name) { return Resources.Load<Sprite>(name); }

        /// <summary>
        /// The clip is mono at 44100 samples per second, so the default second is 44100 samples; no
        /// sample data is written into it.
        /// </summary>
        public static AudioClip Clip(string name, float seconds = 1f) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

        public static AudioSource Audio(GameObject go, string clip)
        {
            var a = go.AddComponent<AudioSource>();
            a.clip = Clip(clip);
            return a;
        }

        /// <summary>A prefab: an asset tree that the game instantiates (registered in Resources under its name when asked).</summary>
        public static GameObject Prefab(string name, bool register = false, bool ui = true)
        {
            // UI prefabs get a RectTransform root, and the others a plain Transform.
            GameObject p = ui ? Engine.CreatePrefab(name, typeof(RectTransform)) : Engine.CreatePrefab(name);
            if (register) Resources.Register(name, p);
            return p;
        }
    }
}
