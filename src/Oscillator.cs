/*
 * Bobs the object vertically around its start height plus yOffset, keeping x and z at the start
 * position.
 */
using UnityEngine;

public class Oscillator : MonoBehaviour {
    [Range(0.0f, 500.0f)]
	public float speed; //speed of the movement
	[Range(-2.0f, 2.0f)]
    public float height;  //height to which it travels
	[Range(-2.0f, 2.0f)]
    public float yOffset;//distance between starting y and its starting point
	
	public Vector3 initialPosition;
  
    void Start () {
        initialPosition = transform.position;
    }
 
    void Update () {
    // PingPong sweeps 0 to 360 and back, so the cosine moves the object from +height to -height
    // and back again.
    transform.position = new Vector3(initialPosition.x, initialPosition.y+yOffset + Mathf.Cos(Mathf.PingPong(Time.time * speed, 360) * Mathf.Deg2Rad) * height, initialPosition.z);
    }
}
