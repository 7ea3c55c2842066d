/*
 * Empty MonoBehaviour with no-op Start and Update hooks.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using TabTale;
using Game.Schedule;



	public class ScheduleModule : MonoBehaviour {
        
		void Start () {
	
		}
	
		void Update () {
	
		}
	}
