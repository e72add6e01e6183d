using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>
    /// Helpers that make objects the way the editor's scene and prefab files hold them.
    /// </summary>
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go;
        }

        public static GameObject UI(string name, Transform parent, float width = 100, float height = 100, float x = 0, float y = 0)
        {
            var go = new GameObject(name, typeof(RectTransform));
            var rect = (RectTransform)go.transform;
            rect.SetParent(parent, false);
            rect.sizeDelta = new Vector2(width, height);
            rect.localPosition = new Vector3(x, y, 0);
            return go;
        }

        public static T With<T>(this GameObject go, Action<T> set = null) where T : Component
        {
            var c = go.AddComponent<T>();
            set?.Invoke(c);
            return c;
        }

        public static Text Text(string name, Transform parent, string text = "", float y = 0) =>
            UI(name, parent, 600, 80, 0, y).With<Text>(t => t.text = text);

        public static Image Image(string name, Transform parent, float width = 100, float height = 100, float x = 0, float y = 0) =>
            UI(name, parent, width, height, x, y).With<Image>();

        /// <summary>A button with an optional label, wired to a public method as the scene file would.</summary>
        public static Button Button(string name, Transform parent, Object target = null, string method = null, string label = null, float x = 0, float y = 0)
        {
            var go = UI(name, parent, 200, 100, x, y);
            go.With<Image>();
            var button = go.With<Button>();
            if (target != null) button.onClick.AddPersistentListener(target, method);
            if (label != null) Text("Label", go.transform, label);
            return button;
        }

        /// <summary>A full-screen overlay canvas: screen pixels are world units, its centre at the middle of a 1080x1920 screen.</summary>
        public static Canvas Canvas(string name = "Canvas")
        {
            var go = UI(name, null, 1080, 1920, 540, 960);
            var canvas = go.With<Canvas>();
            go.With<GraphicRaycaster>();
            go.With<AndroidRippleCanvas>();
            return canvas;
        }

        public static ParticleController Particles(string name, Transform parent)
        {
            var go = UI(name, parent);
            go.With<ParticleSystem>();
            return go.With<ParticleController>(p => { p.Speed = 1; p.Emission = 30; });
        }

        /// <summary>The objects every scene starts with: the camera and the config loader.</summary>
        public static void SceneBasics()
        {
            Obj("Main Camera").With<Camera>();
            Obj("LoadConfig").With<LoadConfig>();
        }

        public static T Command<T>(Transform commandCenter, Action<T> set = null) where T : Component =>
            Obj(typeof(T).Name, commandCenter).With(set);
    }
}
