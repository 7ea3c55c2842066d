/*
 * A Unity component whose Start and Update hooks do nothing.
 */
using UnityEngine;

public class GameLoadingControl : MonoBehaviour {




    void Start () {
        
	}
	
	
	void Update () {
		
	}
}
