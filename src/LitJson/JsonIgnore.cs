/*
 * Attribute that marks a field or property for LitJson to skip, in the directions given by Usage.
 */
using System;

namespace LitJson
{
    [AttributeUsage (AttributeTargets.Property |
                     AttributeTargets.Field)]

    public class JsonIgnore : Attribute
    {
        /// <summary>
        /// With no argument, both serializing and deserializing are skipped.
        /// </summary>
        public JsonIgnore()
            : this(
                JsonIgnoreWhen.Serializing | JsonIgnoreWhen.Deserializing)
        {
        }

        public JsonIgnore(JsonIgnoreWhen usage)
        {
            Usage = usage;
        }


        public JsonIgnoreWhen Usage { get; private set; }
    }
}
