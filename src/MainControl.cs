/*
 * Runs one level session. A singleton holds the level number and type, and four static flags
 * (START, PAUSE, END, FAIL) gate a scaled timer and choose which dialog OnGUI draws beside the
 * reset button and time board. Finished compares the run time with PlayerPrefs records and sets
 * the end message. Each dialog exit writes a scene name to DATA.gd.levelToLoad and loads the
 * "levelload" scene. The game stays frozen at timeScale 0 until the start dialog's play button
 * sets it to 0.8.
 */
using UnityEngine;

public class MainControl : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Awake, so it is set before any Start method in the scene runs.
	/// </summary>
	public static MainControl mc;
	
	// Level
	public int level;
	public string levelType;
	
	// Player
	public Car carScript;
	
	// Textures
	public Texture messageBoard;
	public Texture timeBoard;
	public Texture boostBtn;
	public Texture playBtn;
	public Texture closeBtn;
	public Texture replayBtn;
	public Texture nextBtn;
	public Texture resetBtn;
	
	// Timer
	public float gameTime;
	int minutes = 0; 
	float seconds;
	string secondsDisp = "00.0";
	
	// Triggers
	public static bool START = true;
	public static bool PAUSE = false;
	public static bool END = false;
	public static bool FAIL = false;
	
	// Styles
	public GUIStyle msgBgStyle;
	public GUIStyle msgBtnStyle;
	public GUIStyle hudTime;
	public GUIStyle timeBoardSt;
	public GUIStyle textStyle;
	
	// End message
	public string endMsg = "Stage complete, good job";
	
	//checkpoint count
	public int rpCount = 0;
	
	//-------------------------------------------------------------------------------------
	// State methods
	//-------------------------------------------------------------------------------------
	
	void Awake () {
		mc = this;
	}

	void Start () {
		// Static flags keep the previous level's values across scene loads, so every new level
		// starts at the start dialog with a cleared timer and the default end message.
		START = true;
		PAUSE = false;
		END = false;
		FAIL = false;
		// Physics and Time.deltaTime stop until the play button in the start dialog sets timeScale
		// to 0.8.
		Time.timeScale = 0;
		
		gameTime = 0;
		minutes = 0;
		secondsDisp = "00.0";
		endMsg = "Stage complete, good job";
		
		rpCount = 0;
		// Font sizes follow screen width with integer division: at 1280 pixels wide they are 32
		// and 25.
		textStyle.fontSize = Screen.width/40;
		hudTime.fontSize = Screen.width/50;
	
		// rpCount ends as the number of objects tagged resetPoint in the scene.
		foreach(GameObject go in GameObject.FindGameObjectsWithTag("resetPoint"))
			{rpCount++;}
		
		// Start music
		if(DATA.gd.optMusicOn) audio.Play();
	}
	
	void Update(){
		// Pause game
		if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape pauses in any state, but the pause dialog is only drawn when neither START
			// nor END is set.
			PAUSE = true;
			Time.timeScale = 0;
			carScript.audioPause();
		}
		
		if(!PAUSE && !END && !START && !FAIL){
			// The clock only advances while no flag is set. It runs at 1.2 times Time.deltaTime,
			// which timeScale already scales.
			gameTime += Time.deltaTime*1.2f;
			// The cast applies before the division, so this gives whole minutes.
			minutes = (int) gameTime / 60;
			seconds = gameTime % 60;
			// Rounds to tenths: 125.37 gives 2 minutes and 5.4, shown as "05.4".
			seconds = Mathf.Round(seconds*10)/10;
			// Rounding can turn 59.96 into 60, which rolls into the next minute and then shows
			// "00.0".
			if(seconds >= 60){ seconds -= 60; minutes++; }
			secondsDisp = seconds.ToString();
			if(seconds < 10) secondsDisp = "0"+secondsDisp;
			// A whole number prints without a decimal, so 7 becomes "07" and then "07.0".
			if(seconds%1 == 0) secondsDisp = secondsDisp+".0";
		}
		
	}
	
	/// <summary>
	/// Saves results to PlayerPrefs. lastLvl is the highest level finished, and
	/// lvlTime&lt;level&gt; is a best time kept beside it. timeL&lt;level&gt; is the best time that
	/// also sets the end message. A missing key reads as 0, so the first finish of a new level both
	/// raises lastLvl and stores its time.
	/// </summary>
	public void Finished(){
		// If result is highest stage or first stage
		if(PlayerPrefs.GetInt("lastLvl") < level){
			//open next stage
			PlayerPrefs.SetInt("lastLvl", level);
			//store level record
			PlayerPrefs.SetFloat("lvlTime"+level, gameTime);
		} else if(gameTime < PlayerPrefs.GetFloat("lvlTime"+level)){
			// Set new level record
			PlayerPrefs.SetFloat("lvlTime"+level, gameTime);
		}
		
		// If result is fastest score for stage
		if(PlayerPrefs.GetFloat("timeL"+level) == 0){
			// A stored 0 means no record yet, so the first finish always reports a new stage
			// record. Otherwise endMsg keeps its default unless this time beats the stored one.
			PlayerPrefs.SetFloat("timeL"+level, gameTime);
			endMsg = "New stage record";
		} else if (PlayerPrefs.GetFloat("timeL"+level) > gameTime){
			PlayerPrefs.SetFloat("timeL"+level, gameTime);
			endMsg = "New stage record";
		}
		
		// Show ads
		
		if(!Application.isEditor && Random.Range(1,11) > 7 && AppLovin.HasPreloadedInterstitial()){
			// Random.Range with ints excludes the upper bound, so 8, 9 or 10 out of 1 to 10 gives
			// three chances in ten. An ad shows only outside the editor and when one is preloaded,
			// and menuAS counts each shown ad.
			AppLovin.ShowInterstitial();
			DATA.gd.menuAS++;
		}
	}
	
	//-------------------------------------------------------------------------------------
	// GUI
	//-------------------------------------------------------------------------------------
	void OnGUI()
	{
			// The button is drawn in every state but only resets the car during active play when
			// it has not crashed.
			if (GUI.Button(new Rect(40, 45, Screen.width/15, Screen.width/15), resetBtn,msgBtnStyle))
					   		{
								if(!PAUSE && !END && !START && !FAIL && !carScript.isCrashed){
									carScript.resetCar();
								}
							}

				// Free-roam levels have no timer, so the board and clock are skipped.
				if(levelType != "free"){
					//Time Board
					GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height/12));
		            GUILayout.BeginVertical();
		            GUILayout.FlexibleSpace();
		            GUILayout.BeginHorizontal();
		            
		            GUILayout.FlexibleSpace();
		            GUILayout.Box(timeBoard, timeBoardSt, GUILayout.Width(Screen.width/6));
		            GUILayout.FlexibleSpace();
		            
		            GUILayout.EndHorizontal();
		            GUILayout.FlexibleSpace();
		            GUILayout.EndVertical();
		            GUILayout.EndArea();
		            //Time
					GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height/16));
		            // This area is shorter than the board's (height/16 against height/12), so the
		            // centered time sits in the upper part of the board.
		            GUILayout.BeginVertical();
		            GUILayout.FlexibleSpace();
		            GUILayout.BeginHorizontal();
		            
		            GUILayout.FlexibleSpace();
		            GUILayout.Label(minutes.ToString()+":"+secondsDisp,hudTime);
		            GUILayout.FlexibleSpace();
		            
		            GUILayout.EndHorizontal();
		            GUILayout.FlexibleSpace();
		            GUILayout.EndVertical();
		            GUILayout.EndArea();
				}

			// Start dialog
			if(START){
				// The dialog is Screen.width/2.2 wide and starts at half the screen width minus
				// half that, so it is centered. At 1100 pixels wide it spans 300 to 800.
				GUILayout.BeginArea(new Rect(Screen.width/2-(Screen.width/4.4f), Screen.height/6, Screen.width/2.2f, Screen.width/3), msgBgStyle);
					GUILayout.FlexibleSpace();
					if(levelType == "soccer"){
						GUILayout.Box("把球推过障碍球场完成比赛", textStyle);
					} else if(levelType == "free"){
						GUILayout.Box("玩得开心", textStyle);
					} else {
						GUILayout.Box("尽快完成越野课程", textStyle);
					}
					GUILayout.FlexibleSpace();
					GUILayout.BeginHorizontal();
					GUILayout.Space(20);
						// Play clears START, which starts the clock, runs time at 0.8 and resumes
						// both car audio channels.
						if (GUILayout.Button(playBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12))){
							Time.timeScale = 0.8f;
							START = false;
							carScript.audioUnPause();
							carScript.audioUnPause2();
						};
						GUILayout.FlexibleSpace();
						if (GUILayout.Button(closeBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12)))
								   		{
											DATA.gd.levelToLoad = "menu";
											Application.LoadLevel("levelload");
										}
					GUILayout.Space(20);					
					GUILayout.EndHorizontal();
					GUILayout.Space(20);
		            GUILayout.EndArea();
			}
			
			// Pause dialog
			if(PAUSE && !START && !END){
				// The pause dialog is drawn only when START and END are clear, so Escape on those
				// dialogs does not draw a second dialog over them.
				GUILayout.BeginArea(new Rect(Screen.width/2-(Screen.width/4.4f), Screen.height/6, Screen.width/2.2f, Screen.width/3), msgBgStyle);
					GUILayout.FlexibleSpace();
					GUILayout.Box("游戏暂停", textStyle);
					GUILayout.FlexibleSpace();
					GUILayout.BeginHorizontal();
					GUILayout.Space(20);
						if (GUILayout.Button(playBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12))){
							// Resumes at the same 0.8 scale as the start button, but only the
							// first audio channel is resumed here.
							Time.timeScale = 0.8f;
							PAUSE = false;
							carScript.audioUnPause();
						};
						GUILayout.FlexibleSpace();
						if (GUILayout.Button(closeBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12)))
								   		{
											DATA.gd.levelToLoad = "menu";
											Application.LoadLevel("levelload");
										}
					GUILayout.Space(20);					
					GUILayout.EndHorizontal();
					GUILayout.Space(20);
		            GUILayout.EndArea();
			}
			
			// End dialog
			if(END){
				// Shows the default text unless Finished set a new-record message.
				GUILayout.BeginArea(new Rect(Screen.width/2-(Screen.width/4.4f), Screen.height/6, Screen.width/2.2f, Screen.width/3), msgBgStyle);
					GUILayout.FlexibleSpace();
					GUILayout.Box(endMsg, textStyle);
					GUILayout.FlexibleSpace();
					GUILayout.BeginHorizontal();
					GUILayout.Space(20);
						if (GUILayout.Button(replayBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12)))
								   		{
											DATA.gd.levelToLoad = "level"+level;
											Application.LoadLevel("levelload");
										}
						GUILayout.FlexibleSpace();
						// No next button is drawn for level 15 or higher.
						if(level<15){
							if (GUILayout.Button(nextBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12)))
									   		{
												DATA.gd.levelToLoad = "level"+(level+1);
												Application.LoadLevel("levelload");
											}
						}
						GUILayout.FlexibleSpace();
						if (GUILayout.Button(closeBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12)))
								   		{
											DATA.gd.levelToLoad = "menu";
											Application.LoadLevel("levelload");
										}
					GUILayout.Space(20);					
					GUILayout.EndHorizontal();
					GUILayout.Space(20);
		            GUILayout.EndArea();
			}
			
			//Fail dialog
			if(FAIL){
				GUILayout.BeginArea(new Rect(Screen.width/2-(Screen.width/4.4f), Screen.height/6, Screen.width/2.2f, Screen.width/3), msgBgStyle);
					GUILayout.FlexibleSpace();
					GUILayout.Box("你被撞毁了", textStyle);
					GUILayout.FlexibleSpace();
					GUILayout.BeginHorizontal();
					GUILayout.Space(20);
						if (GUILayout.Button(replayBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12)))
								   		{
											// Free levels reload under the "freeroam" prefix and
											// others under "level", both with the same number.
											if(levelType == "free"){
												DATA.gd.levelToLoad = "freeroam"+level;
												Application.LoadLevel("levelload");
											} else {
												DATA.gd.levelToLoad = "level"+level;
												Application.LoadLevel("levelload");
											}
										}
						GUILayout.FlexibleSpace();
						if (GUILayout.Button(closeBtn, msgBtnStyle, GUILayout.Width(Screen.width/12), GUILayout.Height(Screen.width/12)))
								   		{
											DATA.gd.levelToLoad = "menu";
											Application.LoadLevel("levelload");
										}
					GUILayout.Space(20);					
					GUILayout.EndHorizontal();
					GUILayout.Space(20);
		            GUILayout.EndArea();
			}
			
	}
}
