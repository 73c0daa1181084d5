// The scene table: for each scene the objects that the scripts look up or that carry scripts, with
// the inspector references a scene would set. Scenes themselves are not part of the game's files;
// this stands in for them. Each scene's list is in its own file (Scenes.<Name>.cs).
using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        public static void Build(string name)
        {
            made = new System.Collections.Generic.List<GameObject>();
            switch (name)
            {
                case "Start": StartScene(); break;
                case "Tutorial": TutorialScene(); break;
                case "Main": MainScene(); break;
                case "TownList": TownListScene(); break;
                case "Setting": SettingScene(); break;
                default: Debug.LogError("Scene '" + name + "' is not in the scene table"); break;
            }
            made = null;
        }

        /// <summary>The object at path, made with any missing parents.</summary>
        public static GameObject Obj(string path)
        {
            Transform parent = null;
            GameObject go = null;
            foreach (var part in path.Split('/'))
            {
                Transform found = parent == null ? made.Where(r => r.name == part).Select(r => r.transform).FirstOrDefault() : parent.Find(part);
                go = found != null ? found.gameObject : new GameObject(part);
                if (found == null && parent != null) go.transform.SetParent(parent, false);
                else if (found == null) made.Add(go);
                parent = go.transform;
            }
            return go;
        }

        /// <summary>The roots made by the scene being built.</summary>
        static System.Collections.Generic.List<GameObject> made;

        /// <summary>Adds a script to the object at path.</summary>
        public static T Add<T>(string path) where T : Component { return Obj(path).AddComponent<T>(); }

        /// <summary>Sets a script's field, public or [SerializeField], as the inspector does.</summary>
        public static void Set(object script, string field, object value)
        {
            script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
        }

        /// <summary>An object at path that starts hidden.</summary>
        public static GameObject Off(string path) { var go = Obj(path); go.SetActive(false); return go; }

        /// <summary>A prefab reference set in the inspector: a blank object with the given tag and scripts.</summary>
        public static GameObject Prefab(string name, string tag = "Untagged", params Type[] scripts)
        {
            var go = Assets.Blank(name);
            go.tag = tag;
            foreach (var s in scripts) go.AddComponent(s);
            return go;
        }
    }
}
