/*
 * Drives the player car through wheel controllers. Each physics step reads input (keyboard in the
 * editor, otherwise the GameControl fields or tilt), averages wheel rpm, then sets torque, brakes
 * and steering, engine sound and taillights. Repeating invokes adjust tire grip by ground tag and
 * pull the camera in when its view is blocked. Update aims the HUD needles at the active waypoint.
 * GameControl's flags hold the car braked, IPW caps wheel rpm, and boost pads add torque and grip
 * for two seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class wheelObject {
	public WheelController wc;
	public bool steer;
	public bool power;
}

public class carDriver:MonoBehaviour
{
    public float torque;
    public float topSpeed;
    public float brakeTrq;
    /// <summary>
    /// The wheel rpm that matches topSpeed. Each power wheel's limit is this value times IPW.
    /// </summary>
    private float maxRPM;
    /// <summary>
    /// Sampled at rpm/maxRPM. Torque is scaled by one minus the curve value, so a curve rising to 1
    /// fades drive to zero at full rpm.
    /// </summary>
    public AnimationCurve powerCurve;
    public float fwFrictionBonus;
    public float swFrictionBonus;
    public Rigidbody RB;
    public Vector3 COM;
    public AudioSource sndEngine;
    public AudioSource sndThump;
    public LayerMask camCheckLM;
	
	[SerializeField]
	public List<wheelObject> wheels;

	
	//input values
	public float IF;
    public float IB;
    public float IR;
    public float IL;
    public float xAxis;
    public float yAxis;
	
	//car objects
	public MeshRenderer taillights;
	public Material mtlTLOn;
	public Material mtlTLOff;
	public GameObject tlHalo;
	
	//other objects
	public GameObject obj_headingNeedle;
	public GameObject obj_targetNeedle;
	public GameObject obj_targetH;
	public Transform indicator;
	
	//telemetry
	float rpm;
	float speed;
	
	//power up
	public bool isBoosting;
	public float boost;
	public float frBoost;
    public bool boostReady = true;

    void Awake() {
    }
	
	void Start()
	{
		//start-up coroutines
		InvokeRepeating("friction",1f,0.25f);
		InvokeRepeating("camCheck",1f,0.1f);
		
		//car start-up
		sndEngine.Play ();

        //setting up values
        maxRPM = (60f * topSpeed) / (3.14f * wheels[3].wc.radius * 2f);

        RB.centerOfMass = COM;
		
		// Found by name, replacing any inspector value. A missing object leaves null.
		obj_headingNeedle = GameObject.Find("Image_Heading");
		obj_targetNeedle = GameObject.Find("Image_Target");
		obj_targetH = GameObject.Find("Image_TargetH");
		
		setUpRimColliders ();

        if (GameControl.gc.lvlType == 0)
        {
            //keep it simple for free mode
            if (obj_targetNeedle) obj_targetNeedle.SetActive(false);
            if (obj_targetH) obj_targetH.SetActive(false);
            if (obj_headingNeedle) obj_headingNeedle.SetActive(false);
        }
    }

    void Update()
    {
        navi ();
    }
	
	void FixedUpdate()
	{
		//user input
		if (Application.isEditor) {
			xAxis = Input.GetAxis ("Horizontal");
			yAxis = Input.GetAxis ("Vertical");
		} else {
			// Throttle comes from the buttons and steering from tilt, with a ±0.1 dead zone. For
			// example, tilt 0.45 at steer rate 2 gives 0.45 / 1.8 × 2 = 0.5.
			if (!GameControl.gc.debug && DATA.gd.optControlType == 1) {
				//2 button control
				yAxis = GameControl.gc.IFW - GameControl.gc.IBW;
				if ((Input.acceleration.x > 0.1f) || (Input.acceleration.x < -0.1f)) {
					xAxis = Input.acceleration.x/1.8f * DATA.gd.optSteerRate;
					xAxis = Mathf.Clamp(xAxis, -1, 1);
				} else {
					xAxis = 0f;
				}
			} else {
				//4 button control, default
				xAxis = GameControl.gc.IR - GameControl.gc.IL;
				yAxis = GameControl.gc.IFW - GameControl.gc.IBW;
			}
		}
		//sending controls to car
		telemetry();
		control();
		sounds();
		lights();
	}
	
	private void lights() {
		//taillights
		if ((rpm > 0.1f) && (yAxis<-0.1f)) {
			taillights.material = mtlTLOn;
			tlHalo.SetActive(true);
		}else if ((rpm < -0.1f) && (yAxis>0.1f)) {
			taillights.material = mtlTLOn;
			tlHalo.SetActive(true);
		}else{
			taillights.material = mtlTLOff;
			tlHalo.SetActive(false);
		}
	}
	
	private void telemetry() {
		
		//calculate rpm
		float tempRPM = 0;
		foreach (wheelObject wo in wheels) {
			tempRPM += wo.wc.rpm;
		}
		// Averaging over four assumes exactly four wheels.
		rpm = tempRPM/4;
		
		//extract speed
		speed = rpm*2*wheels[3].wc.tireRadius*3.14f/60f;
	}
	
	private void control() {
		
	// While START, FINISH or PAUSE is set, every wheel is held straight, unpowered and braked.
	if (GameControl.gc.START || GameControl.gc.FINISH || GameControl.gc.PAUSE) {
		//pause
		foreach(wheelObject wo in wheels) {
			wo.wc.steerAngle = 0f;
			wo.wc.motorTorque = 0f;
			wo.wc.brakeTorque = brakeTrq;
		}
	}else{
		
		/* game controls */
		foreach(wheelObject wo in wheels) {
			
			//### basic engine position control
			
			//power
			if (wo.power) {
				//forward power
				if ((yAxis>0) && (wo.wc.rpm >= -1f)) {
					if (Mathf.Abs(wo.wc.rpm) < (maxRPM * GameControl.gc.IPW)) {
						// Example: torque 50, no boost, yAxis 1 and a curve value of 0.2 give 50 ×
						// 0.8 = 40.
						wo.wc.motorTorque = (torque + boost) * yAxis * (1-powerCurve.Evaluate(Mathf.Abs(wo.wc.rpm)/maxRPM));
						wo.wc.brakeTorque = 0;
					}else{
						//limit
						wo.wc.motorTorque = 0;
						wo.wc.brakeTorque = 1f;
					}
				}else if ((yAxis>0) && (wo.wc.rpm < -1f)) {
					//breaking
					if (Mathf.Abs(wo.wc.rpm) < (maxRPM * GameControl.gc.IPW)) {
						wo.wc.motorTorque = 0;
						wo.wc.brakeTorque = brakeTrq*2;
					}
				}else{
					//reverse power
					if ((yAxis<0) && (wo.wc.rpm <= 1f)) {
						if (Mathf.Abs(wo.wc.rpm) < (maxRPM * GameControl.gc.IPW)) {
							wo.wc.motorTorque = (torque + boost) * yAxis * (1-powerCurve.Evaluate(Mathf.Abs(wo.wc.rpm)/maxRPM));
							wo.wc.brakeTorque = 0;
						}else{
							//limit
							wo.wc.motorTorque = 0;
							wo.wc.brakeTorque = 1f;
						}
					}else if ((yAxis<0) && (wo.wc.rpm > 1f)) {
						//breaking
						if (Mathf.Abs(wo.wc.rpm) < (maxRPM * GameControl.gc.IPW)) {
							wo.wc.motorTorque = 0;
							wo.wc.brakeTorque = brakeTrq*2;
						}
					}
				}
				
				if ((yAxis == 0) && (wo.power)) {
					wo.wc.motorTorque = 0;
					wo.wc.brakeTorque = brakeTrq;
				}
			}else{
				// Unpowered wheels roll free under throttle and brake only when the throttle is
				// released.
				if (yAxis != 0) {
					//free wheel spin
					wo.wc.motorTorque = 0;
					wo.wc.brakeTorque = 0;
				}else{
					//full brake
					wo.wc.motorTorque = 0;
					wo.wc.brakeTorque = brakeTrq;
				}
			}
			
			//steering
			if (wo.steer) {
				wo.wc.steerAngle = 30f * xAxis;
			}
		}
	}
    }

    void sounds()
    {
        // Silent near standstill. Pitch rises from about 0.45 to 1.0 at 750 rpm, then holds at 1.
        if (Mathf.Abs(rpm) < 1f)
        {
            sndEngine.volume = 0f;
        }
        else if (Mathf.Abs(rpm) > 750)
        {
            sndEngine.volume = 0.05f;
            sndEngine.pitch = 1f;
        }
        else
        {
            sndEngine.volume = 0.05f;
            sndEngine.pitch = 0.00073333f * Mathf.Abs(rpm) + 0.45f;
        }
    }
	
	/// <summary>
	/// Runs from InvokeRepeating. G2 ground gives a forward coefficient of 1.5; G1 and every other
	/// tag give 1. Side grip is always 1.5 plus swFrictionBonus.
	/// </summary>
	private void friction() {
        int gr = 0;
		foreach(wheelObject wo in wheels) {
            WheelController.WheelHit whth;
            if (wo.wc.GetGroundHit(out whth)) {
				if (whth.collider.tag == "G1") {
					wo.wc.SelectFrictionPreset (wo.wc.forwardFriction, WheelController.FrictionPresets.TarmacDry);
					wo.wc.SelectFrictionPreset (wo.wc.sideFriction, WheelController.FrictionPresets.TarmacDry);
					wo.wc.forwardFriction.forceCoefficient = 1f + fwFrictionBonus + frBoost;
					wo.wc.sideFriction.forceCoefficient = 1.5f + swFrictionBonus;
				} else if (whth.collider.tag == "G2") {
					wo.wc.SelectFrictionPreset (wo.wc.forwardFriction, WheelController.FrictionPresets.TarmacDry);
					wo.wc.SelectFrictionPreset (wo.wc.sideFriction, WheelController.FrictionPresets.TarmacDry);
					wo.wc.forwardFriction.forceCoefficient = 1.5f + fwFrictionBonus + frBoost;
					wo.wc.sideFriction.forceCoefficient = 1.5f + swFrictionBonus;
				} else {
					wo.wc.SelectFrictionPreset (wo.wc.forwardFriction, WheelController.FrictionPresets.TarmacDry);
					wo.wc.SelectFrictionPreset (wo.wc.sideFriction, WheelController.FrictionPresets.TarmacDry);
					wo.wc.forwardFriction.forceCoefficient = 1f + fwFrictionBonus + frBoost;
					wo.wc.sideFriction.forceCoefficient = 1.5f + swFrictionBonus;
				}
			}
            // gr counts grounded wheels that have forward grip of at least 1. Until one counts,
            // throttle and steering torque the body directly.
            if ((wo.wc.forwardFriction.forceCoefficient >= 1f) && (wo.wc.isGrounded))
            {
                gr += 1;
            }
            if (gr == 0)
            {
                RB.AddRelativeTorque(-yAxis * 6f * torque, 0, xAxis * 1f * 2 * torque);
            }
        }
		//no friction if stopped (so ramps are easier)
		if ((RB.velocity.magnitude < 0.25f) && (yAxis == 0f) && (gr>=3)) {
            RB.drag = 5000f;
        } else {
            RB.drag = 0f;
        }
	}
	/// <summary>
	/// Clears all motion and places the car 1 unit above the waypoint, facing the same way.
	/// </summary>
	public void resetCar(Transform wpp) {
		RB.velocity = new Vector3(0,0,0);
		RB.angularVelocity = new Vector3(0,0,0);
		
		Vector3 temp = wpp.position;
		temp.y += 1.0f;
		
		gameObject.transform.position = temp;
		gameObject.transform.rotation = wpp.rotation;
	}
	
	IEnumerator dForce () {
		yield return new WaitForSeconds(0.5f);
		RB.AddForce(Vector3.up * -10f);
	}
	
	/// <summary>
	/// Keeps the car where it is but lifts it 1.5 units and zeroes the rotation's x and z
	/// components. dForce then pushes down after 0.5 s.
	/// </summary>
	public void flipCar() {
		RB.velocity = new Vector3(0,0,0);
		RB.angularVelocity = new Vector3(0,0,0);
		
		Quaternion temp = transform.rotation;
		Vector3 temp2 = transform.position;
		
		temp2.y += 1.5f;
		temp.x = 0f;
		temp.z = 0f;
		transform.position = temp2;
		transform.rotation = temp;

        StartCoroutine(dForce ());
	}

	private void camCheck() {
		
		//camera zoom out
		RaycastHit camCheck;
		// Anything on camCheckLM between the car and senScript raises the main camera from 0.75 to
		// 4.
		if (Physics.Linecast (transform.position, GameControl.gc.senScript.transform.position, out camCheck, camCheckLM)) {
			GameControl.gc.camScript.height = 4f;
			GameControl.gc.camScript.distance = 2f;
		}else{
			GameControl.gc.camScript.height = 0.75f;
			GameControl.gc.camScript.distance = 2f;
		}
		//camera flip
		if (speed > 0.1f) {
			GameControl.gc.camScript.adjust = 0f;
			GameControl.gc.senScript.adjust = 0f;
		}else if (speed < -0.1f) {
			GameControl.gc.camScript.adjust = 180f;
			GameControl.gc.senScript.adjust = 180f;
		}
	}
	/// <summary>
	/// Only lvlType 1 has a target. The needle angle is 360 minus the bearing plus the car's yaw,
	/// so bearing 90 and yaw 30 give 300.
	/// </summary>
	private void navi() {
		Transform target = null;
		if (GameControl.gc.lvlType == 1) {
			target = GameControl.gc.waypoints [GameControl.gc.activeWP].transform;
		}else{
			target = null;
		}
		if (target != null) {
			//track waypoint
			indicator.LookAt (target);
			obj_targetNeedle.transform.rotation = Quaternion.Euler(0,0,360f-indicator.rotation.eulerAngles.y + transform.rotation.eulerAngles.y);
			
			//hight
			if (((target.position.y - gameObject.transform.position.y) > -2) && ((target.position.y - gameObject.transform.position.y) < 2)) {
				obj_targetH.SetActive(false);
			}else{
				obj_targetH.SetActive(true);
				if (target.position.y > gameObject.transform.position.y) {
					obj_targetH.transform.rotation = Quaternion.Euler(0,0,0);
				}else{
					obj_targetH.transform.rotation = Quaternion.Euler(0,0,180);
				}
			}
		}
	}
	
	/// <summary>
	/// Gives the rim capsules a zero-friction, zero-bounce material with Minimum combine, so the
	/// capsules add no grip or bounce.
	/// </summary>
	private void setUpRimColliders() {
		//setting up wheel collider physics materials
		PhysicMaterial pmr = new PhysicMaterial();
		pmr.dynamicFriction = 0;
		pmr.staticFriction = 0;
		pmr.bounciness = 0;
		pmr.frictionCombine = PhysicMaterialCombine.Minimum;
		pmr.bounceCombine = PhysicMaterialCombine.Minimum;
		
		foreach(wheelObject wo in wheels) {
			wo.wc.gameObject.GetComponentInChildren<CapsuleCollider>().material = pmr;
		}
	}
	
	
	/// <summary>
	/// Touching a pad during a boost neither restarts nor extends it.
	/// </summary>
	public void enableBoost() {
		if (isBoosting == false) {
			StartCoroutine (yldBoost());
		}
	}
	
	/// <summary>
	/// For two seconds, boost adds 100 to torque in control, and frBoost adds 1 to forward grip at
	/// friction's next run.
	/// </summary>
	IEnumerator yldBoost() {
		isBoosting = true;
		boost = 100;
		frBoost = 1;
		yield return new WaitForSeconds(2f);
		boost = 0;
		frBoost = 0;
		isBoosting = false;
    }
}
