/*
 * Drives the main menu, where setMenuPanel shows one panel at a time and keeps a stack of visited
 * panels for going back. Start sets the music, may show one interstitial from several ad providers
 * and sets a default car. Level buttons are locked or opened from PlayerPrefs and DATA.gd
 * progress. Choosing a level stores its scene in DATA.gd.levelToLoad and opens the car panel,
 * where carSpawn shows a frozen preview whose name becomes the chosen car before "levelload" is
 * loaded. Option buttons clamp each setting, save it and refresh the labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainMenu : MonoBehaviour {
	public GameObject[] uiPanels;
	public GameObject[] optRRGroup;
	
	public Text txtMusic;
	public Text txtControlType;
	public Text txtSteerPos;
	public Text txtSteerRate;
	public Text txtReturnRate;

	public GameObject[] btnLevel;
	public GameObject[] btnLevelN;
	public Sprite btnLocked;
	public Sprite btnOpen;
	
	public GameObject[] rrElements;
	
	// Advert Panel
	public GameObject pnlAdvert;
	
	// Other
	public GameObject btnAd1;
	public GameObject btnAd2;
	public GameObject btnB1;
	public GameObject btnB2;
	public GameObject btnB3;
	public GameObject btnB4;
	
	// Car selection
	public Stack<int> menuMap = new Stack<int>();
	public Transform carSpawnPoint;     
	public GameObject cmc;							
	
	/// <summary>
	/// Refilled from gameData.gd.carClassA on each carSpawn call. carSel indexes it and keeps its
	/// value between calls.
	/// </summary>
	private string[] cars;
	private int carSel = 0;
	
	//////////////////////////////////////////////                   
	/// END OF VARIABLES
	////////////////////////////////////////////// 
	
	void Start () {
		// Turn on only main menu panel
		setMenuPanel(0);
		
		// Start music
		if(DATA.gd.optMusicOn){
			audio.Play();
		} else {
			audio.Stop();
		}
		
		showBanner();
		
		if(!Application.isEditor){
			// Show interstitial ads
			DATA.gd.menuLC++;
			// Interstitials are tried only while the ratio of ads shown to menu loads stays under
			// 0.3.
			if(DATA.gd.menuAS/DATA.gd.menuLC<0.3){
				// Gives 0 to 100. Below 70 tries Unity Ads before myVG, 70 to 84 tries them in
				// reverse, and 85 to 100 tries AppLovin before Unity Ads.
				int num = Random.Range(0, 101);
				if(num < 70){
					if (Advertisement.IsReady()) {
						myUAds.instance.showInterstitial();
					} else if(myVG.instance.adPreloaded){
						myVG.instance.showVGInterstitial();
					} 
				} else if(num < 85) {
					if(myVG.instance.adPreloaded){
						myVG.instance.showVGInterstitial();
					} 
					else if (Advertisement.IsReady()) {
						myUAds.instance.showInterstitial();
					}
				} else {
					if (AppLovin.HasPreloadedInterstitial()) {
						AppLovin.ShowInterstitial();
						// A new AppLovin interstitial is requested right after one is shown.
						AppLovin.PreloadInterstitial();
					} else if (Advertisement.IsReady()) {
						myUAds.instance.showInterstitial();
					} 
				}
				
				// Counted whether or not a provider had an ad ready.
				DATA.gd.menuAS++;
			}
		}
		// This default car is replaced in loadGame by the chosen preview's name.
		DATA.gd.lvlCar = "RW1_1-5";
	
		// Unpause game
		Time.timeScale = 1;
	}
	
	//-------------------------------------------------------------------------------------
	// Menu buttons methods
	//-------------------------------------------------------------------------------------
	
	public void setMenuPanel(int num){
		// Get panel from queue if go back
		if(num<0){
			// menuMap's top is the panel now shown. A negative value goes back by popping the
			// current panel and showing the one below without pushing it again. With one entry
			// left, Peek on the empty stack throws InvalidOperationException.
			menuMap.Pop();
			num = menuMap.Peek();
		} else {
			menuMap.Push(num);
		}
		
		// Turn them all off
		foreach(GameObject o in uiPanels){
			o.SetActive(false);
		}
		// Turn on only selected panel
		uiPanels[num].SetActive(true);
		
		// Returning to the main panel resets the banner buttons.
		if(num == 0) showBanner();
	}
	
	//exit
	public void exitGame(){
		Application.Quit();
	}
	
	//Free roaming buttons
	public void loadFreeLvl(string ln){
		DATA.gd.levelToLoad = ln;
		Application.LoadLevel("levelload");
	}
	
	// Progress operations
	public void loadStageLvl(int n){
		// Levels up to one past lastLvl are open: with lastLvl 3, levels 1 to 4 load. A missing
		// key reads as 0, so level 1 is always open.
		if(n-1 <= PlayerPrefs.GetInt("lastLvl")){
			DATA.gd.levelToLoad = "level"+n;
			Application.LoadLevel("levelload");
		}
	}
	
	public void prepareLvlMenu(){
		int op = PlayerPrefs.GetInt("lastLvl");
		
		// Button index i is level i+1, matching loadStageLvl, so with lastLvl 3 indices 4 to 14
		// are locked. btnLevel needs at least 15 entries.
		for(int i=0;i<15;i++){
			if(i>op){
				btnLevel[i].GetComponentInChildren<Image>().sprite=btnLocked;
				btnLevel[i].GetComponentInChildren<Text>().text=string.Empty;
			}
		}
	}
	
	public void prepareLvlMenuN(){
		// Every button is hidden and disabled, so setLocationStages reactivates only as many as
		// levelsM1 has entries.
		foreach(GameObject o in btnLevelN){
			o.GetComponent<Button>().interactable = false;
			o.SetActive(false);
		}
	}
	
	// Set locations
	public void setLocationStages(int setLoc){
		Debug.Log("log---7:"+setLoc);
		// Location 1 plays a video ad first.
		if(setLoc == 1) AdsManager2.Instance.playVideoAds( this.gameObject,"",AdsManager2.VIDEO_TYPE_INDEX.VIDEO_INDEX0);
		prepareLvlMenuN();
		DATA.gd.lvlLocation = setLoc;
		
		// Level data is regenerated before listing, and levelsM1 gets one button per entry, so
		// btnLevelN must be at least that long.
		gameData.gd.genLevelData();
		int buttonIndex = 0;
		foreach(level l in gameData.gd.levelsM1){
				btnLevelN[buttonIndex].SetActive(true);
				// Buttons past the location's progress are locked: with lastLvlN 2, buttons 0 to 2
				// open and read 1 to 3.
				if(buttonIndex > DATA.gd.lastLvlN[setLoc]){
					btnLevelN[buttonIndex].GetComponentInChildren<Image>().sprite = btnLocked;
					btnLevelN[buttonIndex].GetComponentInChildren<Text>().text = string.Empty;
					btnLevelN[buttonIndex].GetComponent<Button>().interactable = false;
				} else {
					btnLevelN[buttonIndex].GetComponentInChildren<Image>().sprite = btnOpen;
					btnLevelN[buttonIndex].GetComponentInChildren<Text>().text = (buttonIndex+1).ToString();
					btnLevelN[buttonIndex].GetComponent<Button>().interactable = true;
				}
			
			buttonIndex++;
		}
	}
	
	public void selectLevelN(int n){
		Debug.Log("log---5:"+n);
		// A locked level leaves levelToLoad unchanged, yet the car panel still opens.
		if(n-1 <= DATA.gd.lastLvlN[DATA.gd.lvlLocation]){
			DATA.gd.currLevel = n;
			// n is 1-based, so levelsM1 is read at n-1.
			DATA.gd.levelToLoad = gameData.gd.levelsM1[n-1].sceneName;
		}
		loadCarMenu();
	}
	
	public void selectLevelFree(string ln){
		Debug.Log("log---6:"+ln);
		// This free-roam scene plays a video ad before the car panel opens.
		if("freeroamN2".Equals(ln))
		{
			AdsManager2.Instance.playVideoAds( this.gameObject,"",AdsManager2.VIDEO_TYPE_INDEX.VIDEO_INDEX1);
		}
		DATA.gd.levelToLoad = ln;
		loadCarMenu();
	}
	
	public void loadCarMenu ()
	{
		carSpawn(0);
		// Panel 9 is pushed on the stack, so going back returns to the panel shown before it.
		setMenuPanel(9);
	}

	public void cleanCarMenu ()
	{
		Destroy(cmc);
	}
	
	public void carSpawn(int step){
		Debug.Log("log---8:"+step);
		
		cars = gameData.gd.carClassA;
		// Clamping keeps the index in range. With three cars, stepping +1 from index 2 stays at 2
		// and respawns the same car.
		carSel = Mathf.Clamp(carSel+step, 0, cars.Length-1);
		
		// Steps 0, 1 and -1 each replace the preview the same way. Any other step moves carSel
		// without spawning a car.
		if(step==0){
			Destroy(cmc);
			
			// Destroying first keeps a single preview. The new one is made kinematic, gets its
			// carDriver disabled and gets a rotateMenuCar component.
			cmc = Instantiate(Resources.Load("Cars/"+cars[carSel], typeof(GameObject)), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
			// Instantiate appends "(Clone)" to the name, so it is reset to the resource name that
			// loadGame saves as the chosen car.
			cmc.name = cars[carSel];
			cmc.GetComponent<Rigidbody>().isKinematic = true;
			cmc.GetComponent<carDriver>().enabled = false;
			cmc.AddComponent<rotateMenuCar>();
			
			return;
		}
		
		if(step==1){
			Destroy(cmc);
			
			cmc = Instantiate(Resources.Load("Cars/"+cars[carSel], typeof(GameObject)), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
			cmc.name = cars[carSel];
			cmc.GetComponent<Rigidbody>().isKinematic = true;
			cmc.GetComponent<carDriver>().enabled = false;
			cmc.AddComponent<rotateMenuCar>();
			
			return;
		}
		
		if(step==-1){
			Destroy(cmc);
			
			cmc = Instantiate(Resources.Load("Cars/"+cars[carSel], typeof(GameObject)), carSpawnPoint.position, carSpawnPoint.rotation) as GameObject;
			cmc.name = cars[carSel];
			cmc.GetComponent<Rigidbody>().isKinematic = true;
			cmc.GetComponent<carDriver>().enabled = false;
			cmc.AddComponent<rotateMenuCar>();
			
			return;
		}
	}
	
	public void loadGame () {
		// The name is read before the preview is destroyed. levelToLoad must already be set by a
		// level selection.
		DATA.gd.lvlCar = cmc.gameObject.name;

		Destroy(cmc);
		Application.LoadLevel("levelload");
	}
	
	// Optinos
	public void prepareOptMenu(){
		// Remote rotation buttons
		if(DATA.gd.optControlType == 0){
			// Control type 0 shows these groups and any other value hides them.
			foreach(GameObject o in optRRGroup){
				o.SetActive(true);
			}
		} else {
			foreach(GameObject o in optRRGroup){
				o.SetActive(false);
			}
		}
		
		// Music check
		if(DATA.gd.optMusicOn){ txtMusic.text = "ON";} else { txtMusic.text = "OFF";}
		
		// Remote rotation button position
		if(DATA.gd.optSteerPos == 2){
			// Only 2 reads Left; any other value reads Right.
			txtSteerPos.text = "Left";
		} else {
			txtSteerPos.text = "Right";
		}
		
		// RR incr/decr rate
		if(DATA.gd.optSteerRate == 1){
			// 1 reads Low, 2 reads Normal and any other value reads High.
			txtSteerRate.text = "Low";
		} else if(DATA.gd.optSteerRate == 2){
			txtSteerRate.text = "Normal";
		} else {
			txtSteerRate.text = "High";
		}
		
		// RR return to zero rate
		if(DATA.gd.optSteerReturn == 1){
			// 1 reads Slow, 2 reads Normal and any other value reads Fast.
			txtReturnRate.text = "Slow";
		} else if(DATA.gd.optSteerReturn == 2){
			txtReturnRate.text = "Normal";
		} else {
			txtReturnRate.text = "Fast";
		}
		
		if(DATA.gd.optControlType == 0){
			txtControlType.text = "Touch";
			foreach(GameObject o in rrElements){
				o.SetActive(true);
			}
		} else {
			txtControlType.text = "Tilt";
			foreach(GameObject o in rrElements){
				o.SetActive(false);
			}
		}
	}
	
	public void setMusic(){
		if(DATA.gd.optMusicOn){
			DATA.gd.optMusicOn = false;
			audio.Stop();
			// The saved value is 1 when music is turned off and 0 when it is turned on.
			PlayerPrefs.SetInt("optMusicOn", 1);
			txtMusic.text = "OFF";
		} else {
			DATA.gd.optMusicOn = true;
			audio.Play();
			PlayerPrefs.SetInt("optMusicOn", 0);
			txtMusic.text = "ON";
		}
	}
	
	public void setControlType(int step){
		Debug.Log("log---10:"+step);	
		// Clamped to 0 or 1, so pressing past either end keeps the value and still saves it.
		DATA.gd.optControlType = Mathf.Clamp(DATA.gd.optControlType+step, 0, 1);
		PlayerPrefs.SetInt("optControlType", DATA.gd.optControlType);
		prepareOptMenu();
	}
	
	public void setSteerPos(int step){
		// Steer position clamps to 1–2 and both rates to 1–3, matching the labels prepareOptMenu
		// shows.
		DATA.gd.optSteerPos = Mathf.Clamp(DATA.gd.optSteerPos+step, 1, 2);
		PlayerPrefs.SetInt("optSteerPos", DATA.gd.optSteerPos);
		prepareOptMenu();
	}
	
	public void setSteerRate(int step){
		DATA.gd.optSteerRate = Mathf.Clamp(DATA.gd.optSteerRate+step, 1, 3);
		PlayerPrefs.SetInt("optSteerRate", DATA.gd.optSteerRate);
		prepareOptMenu();
	}
	
	public void setReturnRate(int step){
		DATA.gd.optSteerReturn = Mathf.Clamp(DATA.gd.optSteerReturn+step, 1, 3);
		PlayerPrefs.SetInt("optSteerReturn", DATA.gd.optSteerReturn);
		prepareOptMenu();
	}
	
	// ----- Other -----
	
	public void clickBanner(string url){}
	
	public void showBanner(){
		// Only the first banner button is shown.
		btnB1.SetActive(true);
		btnB2.SetActive(false);
		btnB3.SetActive(false);
		btnB4.SetActive(false);
	}
}
