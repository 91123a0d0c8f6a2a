/*
 * Trigger pad: a Player entering it starts the car's boost and plays the pad sound.
 */
using UnityEngine;

public class newBoostPad : MonoBehaviour {

	public AudioSource sndBoost;
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			GameControl.gc.plrCar.enableBoost();
			sndBoost.Play();
		}
	}
}
