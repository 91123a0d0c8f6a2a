/*
 * Cargo that is destroyed three seconds after touching a G1 or G2 object, or is pushed upward and
 * destroyed one second after it enters the delivery zone.
 */
using UnityEngine;
using System.Collections;

public class tempCargo : MonoBehaviour {
	public Rigidbody rb;
	private bool flagFloat;
	
	// Update is called once per frame
	void Update () {
		if(flagFloat){
			// This is an upward force of 10 per unit of mass, applied every frame until deliver()
			// destroys the object.
			rb.AddForce(Vector3.up * rb.mass * 10.0f);
		}
	}
	
	void OnCollisionEnter(Collision collision){
		if (collision.gameObject.tag == "G1" || collision.gameObject.tag == "G2"){
			// Each touch starts another kill coroutine, and the first one to finish destroys the
			// object.
			StartCoroutine(kill());
        }
    }
	
	void OnTriggerEnter(Collider other){
		if(other.tag == "deliveryZone"){
			StartCoroutine(deliver());
			flagFloat = true;
		}
	}
	IEnumerator kill(){
			yield return new WaitForSeconds(3);
			Destroy(gameObject);
	}
	IEnumerator deliver(){
			yield return new WaitForSeconds(1);
			Destroy(gameObject);
			Debug.Log("cargo delivered");
	}
}
