/*
 * Static random helpers over Unity's global generator and System.Random. The bounded Range
 * overloads reseed UnityEngine.Random from four cryptographic bytes before each draw, which also
 * resets the sequence for other users of that generator; Bool and RandomByWeight draw without
 * reseeding.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;

public class CCRandom 
{
    public static bool Bool
    {
        get { return UnityEngine.Random.Range(0f, 2f) >= 1f; }
    }

    public static int Range(int min, int max)
    {
        UnityEngine.Random.seed = GetRandomSeed();
        return UnityEngine.Random.Range(min, max);
    }

    public static float Range(float min, float max)
    {
        UnityEngine.Random.seed = GetRandomSeed();
        return UnityEngine.Random.Range(min, max);
    }

    public static int Range()
    {
        var r = new System.Random(GetRandomSeed());
        return r.Next();
    }
    
    public static int GetRandomSeed()
    {
        byte[] bytes = new byte[4];
        System.Security.Cryptography.RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
        rng.GetBytes(bytes);
        return BitConverter.ToInt32(bytes, 0);
    }

    /// <summary>
    /// Builds running totals and returns the first index whose total exceeds a draw in [0, total).
    /// Weights {1,3} give totals {1,4}: a draw of 0 picks 0, and draws 1 to 3 pick 1. Zero weights
    /// are skipped, but an empty or all-zero list returns 0.
    /// </summary>
    public static int RandomByWeight(params int[] weightList)
    {
        var w_count = weightList.Length;
        var weight = new int[w_count];
        var total = 0;
        var res_index = 0;
        for (int i = 0; i < w_count; i++) {
            total += weightList[i];
            weight[i] = total;
        }
        
        var rand = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < w_count; i++) {
            if (rand < weight[i]) {
                res_index = i;
                break;
            }
        }
        return res_index;
    }
}
