/*
 * Destroys its GameObject once the attached ParticleSystem stops being alive, checked every frame;
 * without a ParticleSystem nothing happens.
 */
using UnityEngine;

public class ParticleAutoDestory : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        if (gameObject.GetComponent<ParticleSystem>() == null)
            return;
        if (!gameObject.GetComponent<ParticleSystem>().IsAlive())
        {
            GameObject.Destroy(gameObject);
        }
	}
}
