/*
 * Hands its waypoint list to GameControl.gc, lights the first waypoint for checkpoint levels, then
 * places the car.
 */
using UnityEngine;

public class wpBlock : MonoBehaviour {
	public wayPoint[] WP;
	
	void Start () {
		GameControl.gc.waypoints = WP;
		if(GameControl.gc.lvlType == 1){ //checkpoint type
			WP[0].turnON();
		}
		GameControl.gc.setCar();
	}
}
