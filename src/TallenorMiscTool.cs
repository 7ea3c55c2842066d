/*
 * Builds an array of count slots all set to value; reference types share one instance.
 */
using UnityEngine;

public class TallenorMiscTool {

    public static T[] CreateArray<T>(int count,T value)
    {
        T[] array = new T[count];
        for (int i = 0; i < count; i++)
        {
            array[i] = value;
        }

        return array;
    }

}
