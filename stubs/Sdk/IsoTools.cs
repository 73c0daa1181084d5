// Stand-in for the IsoTools isometric toolkit's IsoObject: keeps an iso position.
using UnityEngine;

namespace IsoTools
{
    public class IsoObject : MonoBehaviour
    {
        public Vector3 position;
        public Vector3 size = Vector3.one;
        public Vector3 tilePosition { get { return new Vector3(Mathf.Round(position.x), Mathf.Round(position.y), Mathf.Round(position.z)); } }
    }
}
