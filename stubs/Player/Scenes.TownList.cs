// Scene TownList.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
        static void TownListScene()
        {
        }
    }
}
