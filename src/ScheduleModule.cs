using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using TabTale;
using Game.Schedule;
using Game.Worldmap;
using Game.Menu;
using Game.MainProcess;



	public class ScheduleModule : MonoBehaviour {
        
		void Start () {
	
		}
	
		void Update () {
	
		}
	}
