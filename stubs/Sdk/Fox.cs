// Stand-in for the Cyz F.O.X analytics SDK: trackEvent prints the event and its parameters.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace Cyz
{
    public class FoxEvent
    {
        public string eventName;
        public int ltvId;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public FoxEvent(string eventName) { this.eventName = eventName; }
        public FoxEvent(string eventName, int ltvId) { this.eventName = eventName; this.ltvId = ltvId; }
        public void addParam(string key, object value) { parameters[key] = value; }
    }

    public static class Fox
    {
        /// <summary>Every event sent, for the tests to read back.</summary>
        public static readonly List<FoxEvent> Sent = new List<FoxEvent>();
        public static void trackEvent(FoxEvent e)
        {
            Sent.Add(e);
            Runtime.Log("[Fox] " + e.eventName + (e.ltvId != 0 ? " ltv=" + e.ltvId : "") + string.Concat(e.parameters.Select(p => " " + p.Key + "=" + p.Value)));
        }
    }
}
