/*
 * Play restores Time.timeScale to 1 so game time runs again.
 */
using UnityEngine;

public class TestWeddingPLay : MonoBehaviour
{
    public void Play()
    {
        Time.timeScale = 1;
    }


}
