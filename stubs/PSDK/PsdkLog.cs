// Stands in for the publisher SDK's (PSDK) own reporting: every call the game makes into the SDK
// stand-ins (analytics, consent, audience, ads, billing, notifications, social) is printed and kept
// here, in order, for a test to read.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TabTale.Plugins.PSDK
{
    public class PsdkCall
    {
        public string Service;
        public string Method;
        public object[] Args;

        public override string ToString()
        {
            return Service + "." + Method + "(" + string.Join(", ", Args.Select(a => a == null ? "null" : a.ToString())) + ")";
        }
    }

    public static class PsdkLog
    {
        public static readonly List<PsdkCall> Calls = new List<PsdkCall>();

        public static void Record(string service, string method, params object[] args)
        {
            PsdkCall call = new PsdkCall { Service = service, Method = method, Args = args ?? new object[0] };
            Calls.Add(call);
            Debug.Log("PSDK: " + call);
        }

        public static List<PsdkCall> Find(string service, string method = null)
        {
            return Calls.Where(c => c.Service == service && (method == null || c.Method == method)).ToList();
        }
    }
}
