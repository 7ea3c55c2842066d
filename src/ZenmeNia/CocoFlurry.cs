using System.Collections.Generic;

namespace ZenmeNia
{
    /// <summary>
    /// The framework's analytics front. LogEventDeltaDNA records a named event with its parameters
    /// through the DeltaDNA SDK.
    /// </summary>
    public static class CocoFlurry
    {
        public static void LogEventDeltaDNA(string eventName, Dictionary<string, object> parameters)
        {
            DeltaDNA.DDNA.Instance.RecordEvent(eventName, parameters);
        }
    }
}
