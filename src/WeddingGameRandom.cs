/*
 * Picks one of three wedding scene names, using a random id generator created with the array's
 * length to choose the index.
 */
using UnityEngine;
using ZenmeNia;

public class WeddingGameRandom
{
    private string[] m_ConfigArray = null;
    private TallenorRandomIdGenerator m_RandomGenerator = null;

    public WeddingGameRandom()
    {
        m_ConfigArray = new string[]
        {
            "WeddingFlower",
            "WeddingGuessing",
            "WeddingPhoto",
        };
        m_RandomGenerator = new TallenorRandomIdGenerator(m_ConfigArray.Length);
    }

    public string GetSceneName()
    {
        return m_ConfigArray[m_RandomGenerator.RandomId];
    }
}
