/*
 * Drives a four-wheel car from axis input, the FW/BW/TL/TR flags or device tilt. Update derives a
 * speed from the rear-left wheel's rpm, chooses motor and brake torque, steers the front wheels
 * and sets the engine sound. Trigger and collision handlers apply pickups, reset points, crashes
 * and retries. Every torque change goes through SetMotorTorque and SetBrakeTorque, so once
 * isCrashed is set it overrides later input. It shares static state with MainControl (FAIL, END,
 * PAUSE) and CameraSwingman (angleAdjust), and it reads steering options from DATA.gd.
 */
using UnityEngine;
using System.Collections;

public class Car : MonoBehaviour {
    
    //	Public refs

	public SoundEffects audioScript;
    public AudioSource audiosource;
    public GameObject explosion;
    public WheelCollider wfl;
    public WheelCollider wfr;
    public WheelCollider wrl;
    public WheelCollider wrr;
    public Transform centerOfMass;
    private float speed, speed2;
    
   // Wheel-friction settings
    public WheelFrictionCurve wfc = new WheelFrictionCurve();
    public WheelFrictionCurve wfc2 = new WheelFrictionCurve();
    
    /// <summary>
    /// These flags act alongside the Gas, Brake and Horizontal axes as drive and steer inputs.
    /// </summary>
    public bool FW;
    public bool BW;
    public bool TL;
    public bool TR;
    public bool BR;
    
   // Engine settings
	public int torque;
    public float maxSpeed;
    public bool boostReady;
    public bool isBoosting;
        
    public float extraSpeed;
    public int extraTorque;
    
    public bool boostCount;
        
    /// <summary>
    /// Indexed by resetCnt on every respawn.
    /// </summary>
    public Transform[] resetPoint;
    public int resetCnt;
    public bool brakesOn;
    public bool onIce;
    public bool isCrashed;
    
    //Level data
	public MainControl controlScript;
	public CameraSwingman camScript;
	public CameraSensor camSensScript;
	public int lastScore;
    
    void Start ()
    {
    	MainControl gens = GameObject.Find("GENERAL").GetComponent<MainControl>();
		camScript = GameObject.Find("Main Camera").GetComponent<CameraSwingman>();
		camSensScript = GameObject.Find("camCheck").GetComponent<CameraSensor>();
        // Adjust center of mass   
        rigidbody.centerOfMass = centerOfMass.localPosition;
        
        //Set wheel stifness
        wfc.extremumSlip = 1.0f;
        wfc.extremumValue = 1000.0f;
        wfc.asymptoteSlip = 2.0f;
        wfc.asymptoteValue = 500.0f;
        wfc.stiffness = 1.0f;
        
        wfc2.extremumSlip = 1.0f;
        wfc2.extremumValue = 1000.0f;
        wfc2.asymptoteSlip = 2.0f;
        wfc2.asymptoteValue = 500.0f;
        wfc2.stiffness = 0.7f;
        
        wfl.sidewaysFriction = wfc2;
        wfr.sidewaysFriction = wfc2;
        wrr.sidewaysFriction = wfc2;
        wrl.sidewaysFriction = wfc2;
        
        wfl.forwardFriction = wfc;
        wfr.forwardFriction = wfc;
        wrr.forwardFriction = wfc;
        wrl.forwardFriction = wfc;

        FW = false;
        BW = false;
        TR = false;
        TL = false;
        BR = false;
        
        // On ice, torque is ten times larger (300 against 30), while SetStifness divides grip by
        // ten.
        if(onIce){
       	 torque = 300;
       	 }
        else{
       	 torque = 30;
        }
        maxSpeed = 20.0f;
        boostReady = true;
    			
        extraSpeed = 0;
        
        extraTorque = 0;

        brakesOn = false;
        
        resetCnt = 0;
        
        isCrashed = false;
        lastScore = 0;
        
       }
    void Update ()
    {	
    
    	// Both values come from the rear-left wheel only: rpm × 0.188 × 3.14 × 60 / 1000, so 100
    	// rpm gives about 3.54. speed keeps its sign; speed2 is made positive below for the audio
    	// code.
    	speed = ((wrl.rpm * 0.188f) * 3.14f);
    	speed2 = ((wrl.rpm * 0.188f) * 3.14f);
		speed = (speed*60)/1000;
		speed2 = (speed2*60)/1000;
		
		//Kameran suund+
		if(speed < -5f)
		{
			// Reversing faster than 5 turns the camera around.
			CameraSwingman.angleAdjust = 180;
		}
		else
		{
			CameraSwingman.angleAdjust = 0;
		}
		
		//Käännä nopeus plussalle
		if(speed2 < 0f)
		{
			// speed2 equals speed here, so speed2 − 2 × speed is −speed; for example, −4 becomes
			// 4.
			speed2 = speed2 - (2*speed);
		}
		
		
		//Käännä rengasstifness:
		if(rigidbody.velocity.magnitude > 7f)
		{
			SetStifness(0.24f);
		}
		else if(rigidbody.velocity.magnitude > 1f)
		{
			SetStifness((-0.10857f*rigidbody.velocity.magnitude) + 1f);
		}
		else{
			SetStifness(1f); 
		}
       	
       	#region moottori
       	// After a fail or finish, the motor is cut every frame regardless of input.
       	if(MainControl.FAIL || MainControl.END){
       				SetMotorTorque(0f);
					brakesOn = true;
       	}
       	else{
       	// Branch order matters. Forward drive applies only while speed is between −1 and the cap
       	// maxSpeed + extraSpeed, and reverse drive only between −cap and 1. Gas while rolling back
       	// at −1 or faster, or brake while rolling forward at 1 or more, reaches the
       	// brake-torque-50 branches instead. Holding gas at the cap coasts through the final
       	// branch.
       	if((Input.GetAxis ("Gas") == 1 || FW) && speed < maxSpeed+extraSpeed && speed > -1f)
		{
			SetBrakeTorque(0.0f);
			brakesOn = false;
			SetMotorTorque(torque+extraTorque);
		}
		
		 
		//jarru
		else if((Input.GetAxis ("Brake") == 1 || BW) && speed > -maxSpeed-extraSpeed && speed < 1f)
		{
			SetBrakeTorque(0.0f);
			brakesOn = false;
			SetMotorTorque(-torque-extraTorque);
		}
		//jarru+vakio
		else if((Input.GetAxis ("Gas") == 1 || FW) && speed < 0)
		{
			SetBrakeTorque(50f);
			brakesOn = true;
		}
		//vakio+kaasu
		else if((Input.GetAxis ("Brake") == 1 || BW) && speed > 0)
		{
			SetBrakeTorque(50f);
			brakesOn = true;
		}
		//vakio
		else{ 
			// With no input, motor and brake torque are both zero, so the car rolls freely.
			SetMotorTorque(0.0f);
			SetBrakeTorque(0f);
			brakesOn = false;
		}
		}
		#endregion
		
		
		//Ratin liike
		#region Ratin liike
		if(DATA.gd.optControlType == 0)
		{
			// Fail, finish or pause hold the car with brake torque 30 and skip steering updates.
			if(MainControl.FAIL || MainControl.END || MainControl.PAUSE)
       		{
       			SetMotorTorque(0f);
				brakesOn = true;
				SetBrakeTorque(30f);
       		}
       		else if(Input.GetAxis ("Horizontal") == 1 || (TR && !TL))
			{
				if(wfl.steerAngle < 21)
				{
				wfl.steerAngle = wfl.steerAngle + DATA.gd.optSteerRate;
				// The right wheel always copies the left wheel's angle.
				wfr.steerAngle = wfl.steerAngle;
				}
			}
			else if(Input.GetAxis ("Horizontal") == -1 || (!TR && TL))
			{
				if(wfl.steerAngle > -21)
				{
				wfl.steerAngle = wfl.steerAngle - DATA.gd.optSteerRate;
				wfr.steerAngle = wfl.steerAngle;
				}
			}
			else if(Input.GetAxis ("Horizontal") == 0 || (!TR && !TL))
			{
				if(wfl.steerAngle < 3 && wfl.steerAngle > -3)
				{
				wfl.steerAngle = 0;
				wfr.steerAngle = 0;
				}
				else if(wfl.steerAngle > 0)
				{
				wfl.steerAngle = wfl.steerAngle - DATA.gd.optSteerReturn;
 				wfr.steerAngle = wfl.steerAngle;
				}
				else if(wfl.steerAngle < 0)
				{
				wfl.steerAngle = wfl.steerAngle + DATA.gd.optSteerReturn;
				wfr.steerAngle = wfl.steerAngle;
				}
			}
		}
		// Type 1 is tilt steering: acceleration.x × optSteerRate × 16, with a ±0.1 dead zone and a
		// clamp to ±21. An x of 0.5 with rate 2 gives 16.
		if(DATA.gd.optControlType == 1)
		{
			if(MainControl.FAIL || MainControl.END || MainControl.PAUSE)
       		{
       			SetMotorTorque(0f);
				brakesOn = true;
				SetBrakeTorque(30f);
       		}
       		else if(Input.acceleration.x > 0.1f || Input.acceleration.x < -0.1f)
			{
				if(((Input.acceleration.x*DATA.gd.optSteerRate)*16f) > 21f)
				{
					wfl.steerAngle = 21f;
					wfr.steerAngle = 21f;
				}
				else if(((Input.acceleration.x*DATA.gd.optSteerRate)*16f) < -21f)
				{
					wfl.steerAngle = -21f;
					wfr.steerAngle = -21f;
				}
				else
				{
				wfl.steerAngle = (Input.acceleration.x*DATA.gd.optSteerRate)*16f;
				wfr.steerAngle = (Input.acceleration.x*DATA.gd.optSteerRate)*16f;
				}
			}
			else
			{
			wfl.steerAngle = 0;
			wfr.steerAngle = 0;
			}
		}
		#endregion

		
		//Ääni
		#region Audio
		if(speed2 < 2)
		{
			audiosource.volume = 0f;
		}
		else{
			audiosource.volume = 0.3f;
		}
		if(speed2 < 1)
		{
			audiosource.pitch = 0.6f;
		}
		else if(speed2 > 1.0f && speed2 < 10)
		{
			// Maps speed2 from 1..10 linearly onto pitch 0.6..1.0 with slope 0.4/9, so 5.5 gives
			// 0.8. At exactly 1 or 10 no branch runs and pitch keeps its last value.
			audiosource.pitch = ((1.0f-0.6f)/(10-1.0f) * speed2)+(0.6f-((1.0f-0.6f)/(10-1.0f) * 1f));
		}
		else if(speed2 > 10)
		{
			audiosource.pitch = 1.0f;
		}
		#endregion
        
        //Reset
        if (Input.GetButton("reset"))
        {
        	rigidbody.velocity = Vector3.zero;
        	SetMotorTorque(0);
        	// Holding reset teleports the car to the latest reached reset point on every frame.
        	transform.position = resetPoint[resetCnt].transform.position;
        	transform.rotation = resetPoint[resetCnt].transform.rotation;
        }
        if(Input.GetButton("Jump") && !audio.isPlaying)
        {
        	audioUnPause();
        }
    }
    public void audioPause(){
    	audio.Pause();
    }
    public void audioUnPause(){
    	audio.Play();
    }
    public void audioUnPause2(){
    	StartCoroutine(aup2());
    }
    IEnumerator aup2(){
    	yield return new WaitForSeconds(0.5f);
    	audio.Play();
    }
    public void resetCar()
    {
    	// Performs the same respawn as the reset button, also restores CameraSensor's targets, and
    	// then calls playFullVideoAds on AdsManager2.Instance.
    	camSensScript.targetHeight = 0.3f;
			camSensScript.targetDistance = 1.0f;
        	rigidbody.velocity = Vector3.zero;
        	SetMotorTorque(0);
        	transform.position = resetPoint[resetCnt].transform.position;
        	transform.rotation = resetPoint[resetCnt].transform.rotation;
	AdsManager2.Instance.playFullVideoAds(this.gameObject, "", 1);
    }
    public void finishLevel()
    {
    	//Finish
    	SetMotorTorque(0.0f);
    	
    }
    void SetStifness(float stf)
    {
    	// On ice every stiffness is divided by 10. Sideways stiffness is always the forward value
    	// over 1.5, so 0.24 gives 0.16.
    	if(onIce)
       	 {
       	 	stf = stf/10;
       	 }
       	//kierto
        WheelFrictionCurve jee = wfl.forwardFriction;
        jee.stiffness = stf;
        wfl.forwardFriction = jee;
        wfr.forwardFriction = jee;
        wrl.forwardFriction = jee;
        wrr.forwardFriction = jee; 
       //sivusuunta
        jee = wfl.sidewaysFriction;
        jee.stiffness = stf/1.5f;
        wfl.sidewaysFriction = jee;
        wfr.sidewaysFriction = jee;
        wrl.sidewaysFriction = jee;
        wrr.sidewaysFriction = jee;
    }
    void SetStifnessDual(float stFW, float stSW)
    {
        WheelFrictionCurve jee = wfl.forwardFriction;
        jee.stiffness = stFW;
        wfl.forwardFriction = jee;
        wfr.forwardFriction = jee;
        wrl.forwardFriction = jee;
        wrr.forwardFriction = jee; 
        
        jee = wfl.sidewaysFriction;
        jee.stiffness = stSW;
        wfl.sidewaysFriction = jee;
        wfr.sidewaysFriction = jee;
        wrl.sidewaysFriction = jee;
        wrr.sidewaysFriction = jee;
    }
    void SetMotorTorque(float ldt)
    {
    	// A crashed car gets no drive torque, whatever the caller passes.
    	if(isCrashed)
    	{
    		wrl.motorTorque = 0.0f;
			wrr.motorTorque = 0.0f;
			wfl.motorTorque = 0.0f;
			wfr.motorTorque = 0.0f;
    	}
    	else
    	{
		wrl.motorTorque = ldt;
		wrr.motorTorque = ldt;
		wfl.motorTorque = ldt;
		wfr.motorTorque = ldt;
		}
    }
    
	void SetBrakeTorque(float lbt)
	{
					//	etu, takap
		if(isCrashed)
		{
			wfl.brakeTorque = 90.0f;
			wfr.brakeTorque = 90.0f;
			wrl.brakeTorque = 90.0f;
			wrr.brakeTorque = 90.0f;
		}
		else{
		wfl.brakeTorque = lbt;
		wfr.brakeTorque = lbt;
		wrl.brakeTorque = lbt;
		wrr.brakeTorque = lbt;
		}
	}
	
	void enableBoost()
	{
		StartCoroutine(yldBoost());
	}
	
	
	/// <summary>
	/// Scores rpPoints = 2000 / (rpCount − 1) for each reset point passed beyond the first. A time
	/// bonus adds rpPoints, shrinking to 0 as gameTime × 10 goes from 0 to 3600. With rpCount 5,
	/// resetCnt 3 and gameTime 100, integer math gives 500 × 2 + 500 − 500 × 1000 / 3600 = 1000 +
	/// 500 − 138 = 1362. It returns 0 before any reset point.
	/// </summary>
	int calcScore()
	{
		int returnScore = 0;
		float gt = controlScript.gameTime;
		int rpPoints;
		
		if(resetCnt != 0)
		{
			rpPoints = (2000)/(controlScript.rpCount-1);
			returnScore = rpPoints * (resetCnt-1);
			gt = gt*10;
			if(gt < 3600)
			return returnScore += rpPoints - (rpPoints*((int)gt))/3600;
			else return returnScore;
		}
		else
		return 0;
	}

	
	
	//Boost
		IEnumerator yldBoost(){
			// A boost triggered during another waits until the first ends, so boosts run one after
			// another instead of stacking.
			while(isBoosting)
			{
				yield return null;
			}
			isBoosting = true;
			int baseTorque = torque;
			// Integer math turns a base of 30 into 45 (300 into 450), and maxSpeed becomes 25.
			// After two seconds the saved base torque and 20 are restored.
			torque = baseTorque * 3 / 2;
			maxSpeed = 25;
			yield return new WaitForSeconds(2);
			torque = baseTorque;
			maxSpeed = 20;
			isBoosting = false;
		}

	void OnTriggerEnter(Collider other) {
		
		
		//Powerups
		if(other.gameObject.tag == "puBoost"){
			// puBoost, puSpeed and puTorque pickups are destroyed when taken. puSpeed adds 0.5 to
			// extraSpeed and puTorque adds 1 to extraTorque, and both accumulate across pickups.
			audioScript.playPickup();
			enableBoost();
			Destroy(other.gameObject);
		}
		else if(other.gameObject.tag == "puSpeed"){
			audioScript.playPickup();
			extraSpeed = extraSpeed + 0.5f; 
			Destroy(other.gameObject);
		}
		else if(other.gameObject.tag == "puTorque"){
			audioScript.playPickup();
			extraTorque = extraTorque + 1;
			Destroy(other.gameObject);
			
		}
		else if(other.gameObject.tag == "pdBoost"){
			// pdBoost starts a boost but is not destroyed, so it fires again on every pass.
			audioScript.playPickup();
			enableBoost();
		}

		
		//Normaali
		if(other.gameObject.tag == "FAIL" || other.gameObject.tag == "FAILF")
		{
			// isCrashed limits the crash sequence to one run: hide meshes, shadow and taillights,
			// stop the wheels, spawn the explosion and flag SoundEffects. Torque is set before
			// isCrashed flips, so brake 30 applies now and 90 on later calls.
			if(isCrashed == false)
			{
				MainControl.FAIL = true;
				 
	    	
	    		var arr2 =  GetComponentsInChildren<MeshRenderer>();
    			foreach (var rend in arr2)
    				rend.enabled = false;
    			GameObject go;
   			go = GameObject.Find("cshadow");
   			go.SetActive(false);
   				GameObject go2;
	   			go2 = GameObject.Find("taillights");
				go2.SetActive(false);
				SetMotorTorque(0.0f);
    			SetBrakeTorque(30f);
    			Instantiate(explosion, transform.position, transform.rotation);
    			isCrashed = true;
    			audioScript.isCrashed = true;
    		}
    		
		}
		
		
		//Retry
		if(other.gameObject.tag == "FAILR")
		{
			// FAILR respawns the car at the current reset point without counting as a crash.
			rigidbody.velocity = Vector3.zero;
        	SetMotorTorque(0);
        	transform.rotation = resetPoint[resetCnt].transform.rotation;
        	transform.position = resetPoint[resetCnt].transform.position;
		}
		
		//Resetpoints
		if(other.gameObject.tag == "resetPoint")
		{
			resetPoint resP = other.gameObject.GetComponent<resetPoint>();
			// Only a higher num advances resetCnt, so driving back through an earlier point does
			// not move the respawn backwards.
			if(resP.num > resetCnt)
			{
				resetCnt =resP.num;
			}
		}
		
	}
    void OnCollisionEnter (Collision collision) {
    	// Every collision plays the thump sound before the fail check; solid FAIL and FAILF
    	// objects run the same crash sequence as the trigger.
    	audioScript.playThump();
    	if(collision.gameObject.tag == "FAIL" || collision.gameObject.tag == "FAILF")
		{
			if(isCrashed == false)
			{
				MainControl.FAIL = true;
				 
	    	
	    		var arr2 =  GetComponentsInChildren<MeshRenderer>();
    			foreach (var rend in arr2)
    				rend.enabled = false;
    			GameObject go;
   			go = GameObject.Find("cshadow");
   			go.SetActive(false);
   				GameObject go2;
	   			go2 = GameObject.Find("taillights");
				go2.SetActive(false);
				SetMotorTorque(0.0f);
    			SetBrakeTorque(30f);
    			Instantiate(explosion, transform.position, transform.rotation);
    			isCrashed = true;
    			audioScript.isCrashed = true;
			}
		}
    }
}
