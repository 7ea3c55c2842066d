using System;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>Two ends of a Vector3 range.</summary>
    [Serializable]
    public class CocoVector3Range
    {
        public Vector3 From;
        public Vector3 To;

        public CocoVector3Range()
        {
        }

        public CocoVector3Range(Vector3 from, Vector3 to)
        {
            From = from;
            To = to;
        }
    }

    /// <summary>A value that can be switched off: Used says whether it applies.</summary>
    [Serializable]
    public class CocoOptionalProperty<T>
    {
        public bool Used = true;
        public T Value = default(T);

        public CocoOptionalProperty()
        {
        }

        public CocoOptionalProperty(T value)
        {
            Value = value;
        }
    }

    /// <summary>A value that tells its listeners when it changes (set to a different value).</summary>
    public class CocoDetectableValue<T>
    {
        private T m_Value;

        public event Action<T> onValueChanged;

        public CocoDetectableValue(T value = default(T))
        {
            m_Value = value;
        }

        public T Value
        {
            get { return m_Value; }
            set
            {
                if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(m_Value, value)) return;
                m_Value = value;
                if (onValueChanged != null) onValueChanged(value);
            }
        }
    }

    /// <summary>The Tallenor name of CocoDetectableValue (an open generic can't be aliased).</summary>
    public class TallenorDetectableValue<T> : CocoDetectableValue<T>
    {
        public TallenorDetectableValue(T value = default(T)) : base(value)
        {
        }
    }

    /// <summary>
    /// Draws the ids 0..count-1 in a random order without repeats; once all are drawn it starts a new round.
    /// </summary>
    public class CocoRandomIdGenerator
    {
        private readonly int m_Count;
        private readonly System.Collections.Generic.List<int> m_Left = new System.Collections.Generic.List<int>();

        public CocoRandomIdGenerator(int count)
        {
            m_Count = count;
        }

        public int RandomId
        {
            get
            {
                if (m_Count <= 0) return 0;
                if (m_Left.Count == 0)
                {
                    for (int i = 0; i < m_Count; i++) m_Left.Add(i);
                }
                int index = UnityEngine.Random.Range(0, m_Left.Count);
                int id = m_Left[index];
                m_Left.RemoveAt(index);
                return id;
            }
        }
    }
}
