// Stand-in for the native share sheet plug-in: Share prints what it was given.
using StandIn;

namespace SocialConnector
{
    public static class SocialConnector
    {
        public static string LastShared;
        public static void Share(string text, string url = null, string textureUrl = null)
        {
            LastShared = text + "|" + url + "|" + textureUrl;
            Runtime.Log("[Share] text=" + text + (url != null ? " url=" + url : "") + (textureUrl != null ? " image=" + textureUrl : ""));
        }
    }
}
