/*
 * Holds player options and level progress in one object that survives scene loads and is reached
 * through the static gd. Start loads progress from a binary file in persistentDataPath, then reads
 * options from PlayerPrefs, treating a stored 0 as unset. Progress is written back on quit.
 */
using UnityEngine;
using System;
using System.IO;

public class DATA : MonoBehaviour {
	public int currLevel;
	public int[] lastLvlN;
	public bool optMusicOn;
	public int optSteerRate;
	public int optSteerReturn;
	public int optControlType;
	public int optSteerPos;
	public int sccount;
	
	public int Version = 25;
	
	[System.Serializable]
	class PlayerSave
	{
		public int[] lastLvlN;
	}
	
	//Level stuff
	public string levelToLoad = "a";
	public float menuAS = 1.0f;
	public float menuLC = 2.0f;
	
	
	//Level data
	public static DATA gd;
	public string lvlCar;
	public int lvlLocation;
	public string lvlGameMode;
	
	void Awake(){
	    DontDestroyOnLoad(transform.gameObject);
	    // Set in Awake so the Start methods of Car and the GUI scripts can read DATA.gd; the last
	    // instance to wake wins.
	    gd = this;
	}
	
	void Start ()
	{
		
		load();
		
		// A stored 0 means never saved, so the steer position defaults to 1.
		if(PlayerPrefs.GetInt("optSteerPos") == 0)
		{
			optSteerPos = 1;
		}
		else
		{
			optSteerPos = PlayerPrefs.GetInt("optSteerPos");
		}
		
		
		if(PlayerPrefs.GetInt("optSteerRate") == 0)
		{
			PlayerPrefs.SetInt("optSteerRate", 2);
			optSteerRate = 2;
			optControlType = 0;
			PlayerPrefs.SetInt("optControlType", 0);
		}
		else
		{
			optSteerRate =  PlayerPrefs.GetInt("optSteerRate");
		}
		if(PlayerPrefs.GetInt("optSteerReturn") == 0)
		{
			PlayerPrefs.SetInt("optSteerReturn", 2);
			optSteerReturn = 2;
		}
		else
		{
			optSteerReturn =  PlayerPrefs.GetInt("optSteerReturn");
		}
		// Stored inverted: 0, the default, means music on and any other value means off.
		if(PlayerPrefs.GetInt("optMusicOn") == 0)
		{
			optMusicOn = true;
		}
		else{
			optMusicOn = false;
		}
		if(PlayerPrefs.GetInt("optControlType") == 0)
		{
			optControlType = 0;
		}
		else
		{
			optControlType = 1;
		}
	}
	
	void screenShot()
	{
		Application.CaptureScreenshot("Screenshot"+sccount.ToString()+".png");
		sccount++;
	}
	
	void OnApplicationQuit(){
		save();
	}
	
	public void save()
	{
		FileStream file = File.Create (Application.persistentDataPath 
                              			+ Path.DirectorySeparatorChar + "plrData.dat");
		PlayerSave data = new PlayerSave();
		data.lastLvlN = lastLvlN;
		try {
			BinaryWriter bw = new BinaryWriter(file);
			if (data.lastLvlN == null) {
				// File layout is an Int32 count followed by that many Int32 values, and −1 marks a
				// null array.
				bw.Write(-1);
			} else {
				bw.Write(data.lastLvlN.Length);
				foreach (int n in data.lastLvlN)
					bw.Write(n);
			}
			bw.Flush();
		} finally {
			file.Close();
		}
	}
	
	public void load()
	{
		if(File.Exists (Application.persistentDataPath 
                        + Path.DirectorySeparatorChar + "plrData.dat")) {
			PlayerSave data = null;
			FileStream file = File.Open(Application.persistentDataPath 
                        + Path.DirectorySeparatorChar + "plrData.dat", FileMode.Open);
			try {
				BinaryReader br = new BinaryReader(file);
				int count = br.ReadInt32();
				data = new PlayerSave();
				if (count >= 0) {
					// Each entry takes 4 bytes, so a count of 3 needs 12 bytes left after the
					// header. A larger count is treated as damaged data.
					if (count > (file.Length - file.Position) / 4)
						throw new IOException("Save data is truncated.");
					data.lastLvlN = new int[count];
					for (int i = 0; i < count; i++)
						data.lastLvlN[i] = br.ReadInt32();
				}
			} catch(IOException e) {
				Console.WriteLine("Failed to deserialize. Reason: " + e.Message);
				// A damaged save starts over with no progress, so Start still loads the options.
				data = new PlayerSave();
				data.lastLvlN = new int[2];
			} finally {
				file.Close();
			}
			
			if (data != null) {
				lastLvlN = data.lastLvlN;
			}
		} else {
			// Without a save file, progress starts as two slots, the first taken from the
			// PlayerPrefs key lastLvlN.
			lastLvlN = new int[2];
			lastLvlN[0] = PlayerPrefs.GetInt("lastLvlN");
			print (lastLvlN[0]);
		}
	}
	
}
