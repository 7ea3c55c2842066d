using System;

namespace LitJson
{
    /// <summary>When a JsonIgnore member is left out.</summary>
    [Flags]
    public enum JsonIgnoreWhen
    {
        Never = 0,
        Serializing = 1,
        Deserializing = 2,
    }
}
