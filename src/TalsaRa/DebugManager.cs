/*
 * Draws an on-screen debug overlay with four parts: up to eight timed message boxes, an optional
 * memory line, accumulated text, and a scrolling list of buttons that each send a named message to
 * a GameObject. Static methods write into the shared instance's slot array, text buffer and event
 * list. OnGUI reads and draws them on each GUI pass and frees expired message slots as it goes.
 * Messages and text are recorded only while playing and while IsDrawDebugInfo is on, which OnAwake
 * turns off.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

namespace TalsaRa
{
    public class DebugManager : MonoBehaviourSingleton<DebugManager>
    {

        /// <summary>
        /// Fixed number of message slots; it also sets how far down the free-layout area starts.
        /// </summary>
        private const int BOX_MAX = 8;
        public bool IsDrawMemory = false;
        public bool IsDrawDebugInfo = true;
        public int FontSize = 14;
        public Color FontColor = Color.white;

        /// <summary>
        /// Each slot pairs a message with the Time.time at which it expires; a null or empty key
        /// marks a free slot.
        /// </summary>
        private KeyValuePair<string, float>[] _debugMessageList;
        private StringBuilder _debugString;
        private StringBuilder _cacheString;

        List<EventData> _eventList;
        Vector2 _eventScrollPos;

        class EventData
        {
            public EventData(string title, GameObject target, string functionName, object obj)
            {
                this.title = title;
                this.target = target;
                this.functionName = functionName;
                this.obj = obj;
            }

            public string title { get; private set; }
            public GameObject target { get; private set; }
            public string functionName { get; private set; }
            public object obj { get; private set; }
        }

        protected override void OnAwake()
        {
            DontDestroyOnLoad(gameObject);

            _debugMessageList = new KeyValuePair<string,float>[BOX_MAX];
            _debugString = new StringBuilder();
            _cacheString = new StringBuilder();

            // Overrides any inspector value, so the overlay starts hidden until something sets
            // IsDrawDebugInfo.
            IsDrawDebugInfo = false;


            _eventList = new List<EventData>();
        }

        public static void AddEventButton(string title, GameObject target, string functionName)
        {
            Instance._AddEventButton(title, target, functionName, null);
        }

        public static void AddEventButton(string title, GameObject target, string functionName, object obj)
        {
            Instance._AddEventButton(title, target, functionName, obj);
        }

        void _AddEventButton(string title, GameObject target, string functionName, object obj)
        {
            // Duplicates are kept, so registering the same title twice shows two buttons.
            _eventList.Add(new EventData(title, target, functionName, obj));
        }


        public static void DrawDebugMessageBox(string msg, float interval)
        {
            if (!Application.isPlaying)
                return;

            if (Instance.IsDrawDebugInfo)
            {
                // Takes the first free slot. With slots 0 and 1 busy, a new message goes to slot 2
                // and expires at Time.time + interval. With all eight busy the message is dropped.
                // An empty msg leaves the slot looking free, so it is never drawn.
                int i = 0;
                for (; i < BOX_MAX; i++)
                {
                    if (string.IsNullOrEmpty(Instance._debugMessageList[i].Key))
                        break;
                }

                if (i >= BOX_MAX)
                    return;

                Instance._debugMessageList[i] = new KeyValuePair<string, float>(msg, Time.time + interval);
            }
        }

        public static void AddDebugText(string msg)
        {
            if (!Application.isPlaying)
                return;
            if (Instance.IsDrawDebugInfo)
            {
                Instance._debugString.AppendLine(msg);
            }
        }

        void Start()
        {

        }

        /// <summary>
        /// Draws the live messages as boxes (an expired one frees its slot), then the memory line,
        /// the text and a button per event, which sends its function to its target.
        /// </summary>
        void OnGUI()
        {
            if (!IsDrawDebugInfo)
                return;

            GUIStyle style = new GUIStyle(GUI.skin.label);
            style.fontSize = FontSize;
            style.normal.textColor = FontColor;

            // With FontSize 14 each box is 28 pixels tall and slot 3 sits at y = 84; boxes keep
            // their slot position, so gaps remain where slots are free.
            float boxHeight = FontSize * 2;
            for (int i = 0; i < BOX_MAX; i++)
            {
                if (string.IsNullOrEmpty(_debugMessageList[i].Key))
                    continue;

                if (_debugMessageList[i].Value < Time.time)
                {
                    _debugMessageList[i] = new KeyValuePair<string, float>();
                    continue;
                }

                GUI.Box(new Rect(0, boxHeight * i, Screen.width, boxHeight), _debugMessageList[i].Key, style);
            }

            // The layout area starts below all eight slots (224 pixels at FontSize 14) whether or
            // not they are in use.
            GUILayout.BeginArea(new Rect(0, boxHeight * BOX_MAX, Screen.width, Screen.height - boxHeight * BOX_MAX));

            if (IsDrawMemory)
            {
                _cacheString.Length = 0;
                _cacheString.Append("Memory : ").Append(System.GC.GetTotalMemory(false) / 1024).Append(" KB");
                GUILayout.Label(_cacheString.ToString(), style);
            }

            GUILayout.Label(_debugString.ToString(), style);

            _eventScrollPos = GUILayout.BeginScrollView(_eventScrollPos);
            foreach (var e in _eventList)
            {
                if (GUILayout.Button(e.title))
                {
                    e.target.SendMessage(e.functionName, e.obj);
                }
            }
            GUILayout.EndScrollView();

            GUILayout.EndArea();
        }

    }
}
