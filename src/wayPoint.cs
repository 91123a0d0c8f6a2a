/*
 * Checkpoint that shows its visual with either its pointer or, when finish is set, its flag. On an
 * active Player touch it hides itself and tells GameControl.gc to advance.
 */
using UnityEngine;

public class wayPoint : MonoBehaviour {
	public int num;
	public GameObject visual;
	public GameObject flag;
	public GameObject pointer;
	
	public bool isActive;
	public bool start;
	public bool finish;
	
	void Awake(){
		// Every waypoint starts hidden, and wpBlock later turns on the first one.
		turnOFF();
	}
	
	public void turnON(){
		isActive = true;
		visual.SetActive(true);
		pointer.SetActive(true);
		if(finish){
			flag.SetActive(true);
			pointer.SetActive(false);
		}
	}
	public void turnOFF(){
		isActive = false;
		visual.SetActive(false);
		flag.SetActive(false);
		pointer.SetActive(false);

	}
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "Player" && isActive){
			turnOFF();
			GameControl.gc.wpNext();
		}
		
	}
}
