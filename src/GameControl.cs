/*
 * Runs one level. Awake takes the level number and spawns the player car from Resources, and Start
 * points both follow cameras at the car and sets up the start, timer and control panels from saved
 * options. Touch buttons and the power slider write the shared input fields that carDriver reads
 * every physics step. The START, PAUSE and FINISH flags gate the clock, pausing and resets.
 * startLevel clears START, and wpNext walks the waypoint array until the last waypoint sets FINISH
 * and calls finish to save the stage time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameControl : MonoBehaviour {

	/// <summary>
	/// Set in Awake so that buttons, the car and boost pads can reach this instance without a
	/// reference.
	/// </summary>
	public static GameControl gc;
	public bool START = true;
	public int level;
	public camFollow camScript, senScript;
	public int lvlType; //0 free, 1 timed race, 2 missions
	//bools
	public bool FINISH;
	public bool PAUSE;
	//inputs
	public float IFW, IBW, IL, IR, IPW;
	public Slider sldIPW;
	public GameObject[] btnUD;
	//UI Panels
	public GameObject pnlC1;
	public GameObject pnlC2;
	public GameObject pnlStart, pnlPause, pnlFinish, objTimer;
	public GameObject btnNextLvl;
	public Text txtTime, txtStart, txtFinish;   

	public AudioSource sndWP;
	//gameplay stuff
	public carDriver plrCar;
	public wayPoint[] waypoints;
	public int activeWP;
	public bool debug;
	
	float gameTime;
	int minutes;
	float seconds;
	string secondsDisp;

	void Awake() {
        // Without DATA.gd, debug mode uses fixed defaults in place of saved options and level data
        // everywhere below.
        if (DATA.gd == null) debug = true;
		gc = this; //THIS script
		START = true;
		
		if (debug == false) level = DATA.gd.currLevel;
		
		GameObject clone;
		//testing mode
		if (DATA.gd == null) {
			clone = Instantiate (Resources.Load ("Cars/RW1_1-5", typeof(GameObject))) as GameObject;
		} else {
			clone = Instantiate (Resources.Load ("Cars/"+DATA.gd.lvlCar, typeof(GameObject))) as GameObject;
		}
		//record car
		plrCar = clone.GetComponent<carDriver> ();
	}

	void Start() {
        // Read once at start so IPW is not 0 before the slider moves. A 0 IPW would make every
        // wheel's rpm cap 0 and cut all drive.
        setPower();

        camScript.target = plrCar.gameObject.transform;
		senScript.target = plrCar.gameObject.transform;

        gameTime = 0f;
		minutes = 0;
		secondsDisp = "00.0";
        pnlStart.SetActive (true);
        switch (lvlType) {
		case 0:
			txtStart.text = "Have Fun";
			objTimer.SetActive (false);
			break;
		default:
			txtStart.text = "Complete the obstacle course as quick as you can";
			break;
		}
		
		if (!gc.debug) {
			// Hides Next on the last level, since nextLevel indexes levelsM1[level].
			if (DATA.gd.currLevel >= gameData.gd.levelsM1.Length) btnNextLvl.SetActive(false);
		}
		
		//buttons
		//2 buttons
		if (!gc.debug) {
			if (DATA.gd.optControlType == 1) {
				foreach (GameObject tempObj in btnUD) {
					tempObj.SetActive(false);
				}
			}
		}
		
		//control panel
		if (gc.debug) {
			pnlC2.SetActive (false);
			pnlC1.SetActive (true);
		}else{
			if (DATA.gd.optSteerPos == 1) {
				pnlC2.SetActive (true);
				pnlC1.SetActive (false);
				//adjust the power slider position
				RectTransform temp = sldIPW.gameObject.GetComponent<RectTransform>();
				temp.localPosition += new Vector3(-64,0,0);
			}else{
				pnlC2.SetActive (false);
				pnlC1.SetActive (true);
			}
		}
	}
	
	void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			pause();
		}
		
		if (lvlType != 0) countTime();
	}
	
	public void setPower() {
		IPW = sldIPW.value;
	}
	
	public void startLevel() {
		Time.timeScale = 1;
		pnlStart.SetActive (false);
		START = false;
	}

    public void quitLevel() {
        DATA.gd.levelToLoad = "menu";
        Application.LoadLevel("levelload");
    }

	public void replayLevel() {
		Application.LoadLevel ("levelload");
	}

	public void nextLevel() {
        // Level numbers run one ahead of array indices. For example, level 2 loads levelsM1[2] and
        // becomes currLevel 3.
        DATA.gd.levelToLoad = gameData.gd.levelsM1 [level].sceneName;
		DATA.gd.currLevel = level + 1;
		Application.LoadLevel ("levelload");
	}

	public void pause() {
		// Acts as a toggle. It pauses only during play; any other call, even one made while START
		// or FINISH is set, resumes time and the engine sound.
		if (PAUSE == false && FINISH == false && START == false) {
			Time.timeScale = 0;
			pnlPause.SetActive (true);
			PAUSE = true;
			plrCar.sndEngine.Stop();
		}else{
			Time.timeScale = 1;
			pnlPause.SetActive(false);
			PAUSE = false;
			plrCar.sndEngine.Play();
		}
	}

	public void finish() {
		string timeKey = "lvlTimeN" + DATA.gd.lvlLocation.ToString () + level.ToString ();
		// lastLvlN holds the highest cleared level per location, so a higher level is a first
		// clear and its time is stored without a comparison.
		if (DATA.gd.lastLvlN [DATA.gd.lvlLocation] < level) {
			//first time this stage is completed
			DATA.gd.lastLvlN [DATA.gd.lvlLocation] = level;
			PlayerPrefs.SetFloat (timeKey, gameTime);
		}else{
			//check if new best time
			float bestTime = PlayerPrefs.GetFloat (timeKey);
			// A stored 0 counts as no record, since GetFloat returns 0 for a missing key.
			if (gameTime < bestTime || bestTime == 0f) {
				PlayerPrefs.SetFloat (timeKey, gameTime);
				txtFinish.text = "新阶段记录";
			}
		}

		//occasional interstitial on devices
		if (Application.isEditor == false && Random.Range (1, 11) > 7) {
			if (Advertisement.IsReady ()) {
				myUAds.instance.showInterstitial ();
				DATA.gd.menuAS += 1;
			} else if (myVG.instance.adPreloaded) {
				myVG.instance.showVGInterstitial ();
				DATA.gd.menuAS += 1;
			}
		}
    }

	public void wpNext() {
		if (activeWP != 0) sndWP.Play();
		
		// Starting from 0, an array of n waypoints needs n calls to finish.
		if (activeWP < waypoints.Length - 1) {
			activeWP += 1;
			waypoints[activeWP].turnON();
		}else{
			//end of array, finish the level
			FINISH = true;
			pnlFinish.SetActive(true);
			finish();
		}
	}

	public void flipCar() {
		if (START == false && PAUSE == false && FINISH == false) {
			if (lvlType == 0) {
				plrCar.flipCar();
			}else{
				resetCar();
			}
		}
	}
	public void resetCar() {
		if (START == false && PAUSE == false && FINISH == false) {
			// The car goes back to the last waypoint passed, or to the start while activeWP is 0.
			if (activeWP == 0) {
				plrCar.resetCar(waypoints[activeWP].transform);
			}else{
				plrCar.resetCar(waypoints[activeWP - 1].transform);
			}

            AdsManager2.Instance.playFullVideoAds(gameObject, "", 0);
        }
    }

    public void setCar() {
		plrCar.resetCar(waypoints[activeWP].transform);
	}

    private void countTime()
    {
        if (START == false && PAUSE == false && FINISH == false)
        {
            gameTime += Time.deltaTime;
            minutes = (int)gameTime / 60;
            seconds = gameTime % 60f;
            // Rounds to tenths. For example, 75.46 s gives minutes 1 and seconds 15.5.
            seconds = Mathf.Round(seconds * 10f) / 10f;
            // 59.97 s rounds up to a whole minute, 1:00.0.
            if (seconds >= 60f) { seconds -= 60f; minutes += 1; }
            secondsDisp = seconds.ToString();

            // Padding and the forced decimal make 65 s display as 1:05.0 rather than 1:5.
            if (seconds < 10f)
            {
                secondsDisp = "0" + secondsDisp;
            }
            if (seconds % 1.0 == 0.0)
            {
                secondsDisp += ".0";
            }
            txtTime.text = minutes.ToString() + ":" + secondsDisp;
        }
    }
}
