// Stand-in for Unity's Android Java bridge, knowing only what the game calls:
// UnityPlayer.currentActivity, runOnUiThread (runs the runnable), and AlertDialog.Builder, whose
// `show` prints the dialog and whose buttons the host presses (`answer positive|negative`).
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
        /// <summary>Calls the proxy's C# method of that name, as Java would through the interface.</summary>
        public virtual object Invoke(string methodName, object[] args)
        {
            var m = GetType().GetMethod(methodName);
            return m == null ? null : m.Invoke(this, args);
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public readonly string className;
        readonly Dictionary<string, object> state = new Dictionary<string, object>();
        /// <summary>
        /// The constructor arguments are dropped, whereas Unity passes them to the Java
        /// constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }
        public T Call<T>(string methodName, params object[] args)
        {
            // The runnable runs at once on the calling thread, whereas Android queues it to run on
            // the UI thread.
            if (methodName == "runOnUiThread" && args.Length > 0 && args[0] is AndroidJavaRunnable run) { run(); return default(T); }
            if (className == "android.app.AlertDialog$Builder")
            {
                switch (methodName)
                {
                    case "setTitle": case "setMessage": case "setCancelable": state[methodName] = args[0]; return (T)(object)this;
                    case "setPositiveButton": case "setNegativeButton": state[methodName] = args; return (T)(object)this;
                    case "create": return (T)(object)new AndroidJavaObject("android.app.AlertDialog").With(state);
                }
            }
            if (className == "android.app.AlertDialog" && methodName == "show") { NativeDialog.Show(state); return default(T); }
            // Any other method is not run and gives default(T), whereas Unity would call it in
            // Java.
            return default(T);
        }
        AndroidJavaObject With(Dictionary<string, object> s) { foreach (var p in s) state[p.Key] = p.Value; return this; }
        public T Get<T>(string fieldName) { return default(T); }
        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject("android.app.Activity");
            return default(T);
        }
        public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
        public void CallStatic(string methodName, params object[] args) { }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace StandIn
{
    /// <summary>The native dialog on screen, for the host's `answer`.</summary>
    public static class NativeDialog
    {
        static Dictionary<string, object> open;
        public static bool IsOpen { get { return open != null; } }
        internal static void Show(Dictionary<string, object> dialog)
        {
            open = dialog;
            var pos = (object[])dialog["setPositiveButton"]; var neg = (object[])dialog["setNegativeButton"];
            Runtime.Log("[Dialog] " + dialog["setTitle"] + ": " + dialog["setMessage"] + " [" + pos[0] + "] [" + neg[0] + "]");
        }
        /// <summary>Presses the positive or negative button: its listener's onClick runs.</summary>
        public static bool Answer(bool positive)
        {
            if (open == null) return false;
            var button = (object[])open[positive ? "setPositiveButton" : "setNegativeButton"];
            open = null;
            ((UnityEngine.AndroidJavaProxy)button[1]).Invoke("onClick", new object[] { null, positive ? -1 : -2 });
            return true;
        }
        public static void Reset() { open = null; }
    }
}
