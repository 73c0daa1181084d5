/*
 * Asset that lists sound effects in named groups and music tracks, each entry mapping a name to a
 * file name; music entries also carry loopSTime and loopETime.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace TalsaRa
{
    [Serializable]
    public class SoundDefine : ScriptableObject
    {
        [Serializable]
        public class SE
        {
            public string name;
            public string fileName;
        }

        [Serializable]
        public class SEGroup
        {
            public string groupName;

            public List<SE> se;

            public SEGroup()
            {
                se = new List<SE>();
            }
        }

        [Serializable]
        public class BGM
        {
            public string name;

            public string fileName;

            public float loopSTime;

            public float loopETime;
        }

        public List<SEGroup> seGroup;

        public List<BGM> bgm;

        /// <summary>
        /// Makes sure both lists exist whenever the asset is enabled, so code reading the asset can
        /// iterate them without null checks.
        /// </summary>
        void OnEnable()
        {
            if(seGroup == null)
            {
                seGroup = new List<SEGroup>();
            }

            if(bgm == null)
            {
                bgm = new List<BGM>();
            }
        }
    }
}
