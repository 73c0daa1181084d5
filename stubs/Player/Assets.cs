// The asset table: gives each Resources prefab its tag and scripts. Prefabs are blank objects
// whose missing children appear on first lookup, standing in for the prefab's own children.
using System.Linq;
using StandIn;
using UnityEngine;

namespace Player
{
    public static class Assets
    {
        /// <summary>A prefab object outside the scene, as a Resources prefab or an inspector reference.</summary>
        public static GameObject Blank(string name) { return Runtime.NewAsset(name); }

        /// <summary>Fills the prefab loaded from Resources at path; an unknown path stays missing.</summary>
        public static void Build(string path, GameObject prefab)
        {
            string code = path.Substring(path.LastIndexOf('/') + 1);
            if (path.StartsWith("Prefabs/Structure/"))
            {
                prefab.tag = code.EndsWith("_base") ? "Untagged" : IsRoad(code) ? "Road" : "Structures";
                prefab.AddComponent<IsoTools.IsoObject>();
                if (code.EndsWith("_base")) prefab.AddComponent<BaseTileController>();
            }
            else if (path.StartsWith("Prefabs/Pigg/"))
            {
                prefab.tag = "Pigg";
                prefab.AddComponent<IsoTools.IsoObject>();
                Scenes.Set(prefab.AddComponent<PiggController>(), "speed", 5);
            }
            else Object.DestroyImmediate(prefab);
        }

        /// <summary>Road tiles are the codes with "road" in their name.</summary>
        static bool IsRoad(string code) { return code.Split('_').Contains("road"); }
    }
}
