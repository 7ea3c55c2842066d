/*
 * Cycles a loading label through blank, one, two and three dots, each step lasting 0.2 seconds of
 * accumulated frame time, then restarts the count.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingTextGoing : MonoBehaviour {
	[SerializeField] private Text _loadingSpot;
	private float _time = 0.01f;
	private float timer = 0.2f;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		_time += Time.deltaTime; 


		if(_time < timer)
			_loadingSpot.text = string.Empty;
		else if(_time < 2 * timer)
			_loadingSpot.text = " .";
		else if (_time > 2 * timer && _time < 3 * timer)
			_loadingSpot.text = " . .";
		else if(_time > 3 * timer)
		{
			_loadingSpot.text = " . . .";
			_time = 0;
		}
	}
}
