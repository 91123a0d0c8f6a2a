/*
 * While a Player stays in the trigger, spawns load[0] at sp with up to 0.05 of random x/z offset.
 * spawnLoad's flagDelay limits this to once per second.
 */
using UnityEngine;
using System.Collections;

public class loadSpawn : MonoBehaviour {

	public Transform sp;
	public Transform[] load;
	bool flagDelay;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerStay(Collider other) {
		if (other.tag == "Player") {
			if (flagDelay == false) {
				Vector3 temp;
				//random horizontal offset
				temp = sp.position;
				temp.x += Random.Range(-0.05f,0.05f);
				temp.z += Random.Range(-0.05f,0.05f);
				//create block
				Instantiate(load[0], temp, sp.rotation);
				StartCoroutine(spawnLoad());
			}
		}
	}
	
	IEnumerator spawnLoad() {
		flagDelay = true;
		yield return new WaitForSeconds(1.0f);
		flagDelay = false;
	}
}
