// The host's commands, shared by the Player and the tests: wait, call, click, touch, key, type,
// answer, show and quit, run against the stand-in engine's frame loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public class Host
    {
        readonly TextWriter output;
        public bool Quit { get { return quit || Runtime.QuitRequested; } }
        bool quit;

        public Host(TextWriter output) { this.output = output; }

        /// <summary>Starts the game at scene Start with its save data in dataDir.</summary>
        public void Start(string dataDir)
        {
            Runtime.Reset();
            NativeDialog.Reset();
            Runtime.Out = output;
            Runtime.DataPath = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(Runtime.DataPath);
            Runtime.SceneBuilder = Scenes.Build;
            Runtime.PrefabBuilder = Assets.Build;
            Runtime.LoadScene("Start");
            Runtime.Step();
        }

        /// <summary>Ends the run as the app would be closed: PlayerPrefs are written.</summary>
        public void Stop() { PlayerPrefs.Save(); }

        public void Execute(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            try { Run(words, line.Trim()); }
            catch (Exception e) { output.WriteLine("! " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
        }

        void Run(string[] w, string line)
        {
            switch (w[0])
            {
                case "wait": Runtime.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                case "call": Call(w[1], w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); Runtime.Step(); break;
                case "click": Click(w[1]); Runtime.Step(); break;
                case "touch":
                    if (w[1] == "end") Input.EndTouches();
                    else Input.SetTouches(Enumerable.Range(0, (w.Length - 1) / 2).Select(i => new Vector2(F(w[1 + 2 * i]), F(w[2 + 2 * i]))).ToArray());
                    Runtime.Step();
                    break;
                case "key": Input.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Runtime.Step(); break;
                case "type":
                    var field = Require(w[1]).GetComponent<InputField>();
                    field.text = line.Substring(line.IndexOf(w[1]) + w[1].Length).Trim();
                    field.onEndEdit.Invoke(field.text);
                    Runtime.Step();
                    break;
                case "answer":
                    if (!NativeDialog.Answer(w[1] == "positive")) output.WriteLine("! no dialog is open");
                    Runtime.Step();
                    break;
                case "show": output.Write(Show(w.Length > 1 ? w[1] : null)); break;
                case "quit": quit = true; break;
                default: output.WriteLine("! unknown command: " + w[0]); break;
            }
        }

        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>An object at a path, active or not (see Resolve).</summary>
        public static GameObject FindAny(string path) { return Resolve(path, false); }

        static GameObject Require(string path)
        {
            return Resolve(path, true) ?? throw new ArgumentException("no active object at " + path);
        }

        /// <summary>
        /// The object at path, only among active ones when asked: the first segment names a root or
        /// any object, and NAME[i] picks the i-th of several with that name.
        /// </summary>
        static GameObject Resolve(string path, bool active)
        {
            string[] parts = path.Trim('/').Split('/');
            foreach (var start in Pick(Runtime.AllObjects(), parts[0], active).ToList())
            {
                GameObject go = start;
                for (int i = 1; i < parts.Length && go != null; i++)
                    go = Pick(go.transform.Cast<Transform>().Select(t => t.gameObject), parts[i], active).FirstOrDefault();
                if (go != null) return go;
            }
            return null;
        }

        static IEnumerable<GameObject> Pick(IEnumerable<GameObject> objects, string part, bool active)
        {
            int open = part.IndexOf('[');
            string name = open < 0 ? part : part.Substring(0, open);
            var named = objects.Where(g => g.name == name && (!active || g.activeInHierarchy));
            return open < 0 ? named : named.Skip(int.Parse(part.Substring(open + 1).TrimEnd(']'))).Take(1);
        }

        /// <summary>Does what a button wired in the scene does: COMPONENT.METHOD with at most one argument.</summary>
        public static void Call(string path, string target, string arg)
        {
            var go = Require(path);
            string type = target.Substring(0, target.LastIndexOf('.')), method = target.Substring(target.LastIndexOf('.') + 1);
            var component = go.GetComponent(type) ?? throw new ArgumentException("no " + type + " on " + path);
            // Private methods are matched too, whereas a listener set in Unity's inspector can
            // only name public ones.
            var m = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1)).FirstOrDefault()
                ?? throw new ArgumentException("no " + target + (arg == null ? "()" : "(arg)"));
            object[] args = null;
            if (arg != null)
            {
                Type p = m.GetParameters()[0].ParameterType;
                args = new[] { p.IsEnum ? Enum.Parse(p, arg) : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture) };
            }
            var result = m.Invoke(m.IsStatic ? null : component, args);
            if (result is System.Collections.IEnumerator routine) ((MonoBehaviour)component).StartCoroutine(routine);
        }

        /// <summary>Presses the Button at path, or taps an object without one (OnMouseUpAsButton).</summary>
        public static void Click(string path)
        {
            var go = Require(path);
            var button = go.GetComponents<Button>().FirstOrDefault();
            // Without a Button, OnMouseUpAsButton is sent straight to the object's scripts. Unity
            // sends it only after a press and release over the object's collider, so here no
            // collider and no press are needed.
            if (button != null) { if (button.interactable) button.onClick.Invoke(); }
            else go.SendMessage("OnMouseUpAsButton");
        }

        /// <summary>The subtree at path (or every root): names, [off] flags, texts, sprites, iso positions.</summary>
        public static string Show(string path)
        {
            var sb = new StringBuilder();
            if (path == null) foreach (var r in Runtime.Roots) Print(r, 0, sb);
            else
            {
                var go = FindAny(path);
                if (go == null) sb.AppendLine("! nothing at " + path); else Print(go, 0, sb);
            }
            foreach (var drawn in GUI.Drawn) sb.AppendLine("[GUI] " + drawn);
            return sb.ToString();
        }

        static void Print(GameObject go, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            if (!go.activeSelf) sb.Append(" [off]");
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is Text t) sb.Append(" \"").Append(t.text.Replace("\n", "\\n")).Append('"');
                else if (c is Image i && i.sprite != null) sb.Append(" <").Append(i.sprite.name).Append('>');
                else if (c is InputField f) sb.Append(" [").Append(f.text).Append(']');
                else if (c is IsoTools.IsoObject iso) sb.Append(" @(").Append(iso.position.x).Append(", ").Append(iso.position.y).Append(')');
                else if (c is MonoBehaviour && !(c is Graphic) && !(c is Selectable) && c.GetType().Namespace == null) sb.Append(" {").Append(c.GetType().Name).Append('}');
            }
            sb.AppendLine();
            foreach (Transform child in go.transform) Print(child.gameObject, depth + 1, sb);
        }
    }
}
