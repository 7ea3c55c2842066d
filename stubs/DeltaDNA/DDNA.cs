// Stands in for the DeltaDNA analytics SDK (namespace DeltaDNA). Nothing is sent: each recorded event
// is printed and kept in Events, in order, for a test to read.
using System.Collections.Generic;
using UnityEngine;

namespace DeltaDNA
{
    public class DDNAEvent
    {
        public string Name;
        public Dictionary<string, object> Params;

        public override string ToString()
        {
            List<string> parts = new List<string>();
            if (Params != null) foreach (var kv in Params) parts.Add(kv.Key + "=" + kv.Value);
            return Name + "(" + string.Join(", ", parts) + ")";
        }
    }

    public class DDNA
    {
        private static DDNA _instance;
        public static DDNA Instance { get { return _instance ?? (_instance = new DDNA()); } }

        public static readonly List<DDNAEvent> Events = new List<DDNAEvent>();

        public void RecordEvent(string eventName, Dictionary<string, object> eventParams)
        {
            DDNAEvent e = new DDNAEvent { Name = eventName, Params = eventParams == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventParams) };
            Events.Add(e);
            Debug.Log("DeltaDNA: " + e);
        }
    }
}
