/*
 * Serializable, non-generic float form of CocoOptionalProperty, created empty or from a value.
 */
using UnityEngine;

namespace ZenmeNia
{
    [System.Serializable]
    public class CocoOptionalFloatProperty : CocoOptionalProperty<float>
    {
        public CocoOptionalFloatProperty()
        {
        }

        public CocoOptionalFloatProperty(float value) : base(value)
        {
        }
    }
}
