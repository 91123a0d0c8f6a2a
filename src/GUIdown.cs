/*
 * Places a square button, an eighth of screen width across, in the bottom-left corner when
 * optSteerPos is 1 and bottom-right otherwise. Margins are width/80 on screens wider than 500
 * pixels, else 10.
 */
using UnityEngine;

public class GUIdown : MonoBehaviour {

	void Start () {
		if(DATA.gd.optSteerPos == 1){
			if(Screen.width > 500)
			{
			guiTexture.pixelInset = new Rect(Screen.width/80,Screen.width/80,Screen.width/8, Screen.width/8);
			}
			else{
			guiTexture.pixelInset = new Rect(10,10,Screen.width/8, Screen.width/8);
			}
		}
		else{
			if(Screen.width > 500)
			{
			guiTexture.pixelInset = new Rect(Screen.width - Screen.width/8 - Screen.width/80,Screen.width/80,Screen.width/8, Screen.width/8);
			}
			else{
			guiTexture.pixelInset = new Rect(Screen.width - 10 - Screen.width/8,10,Screen.width/8, Screen.width/8);
			}
		}
	}
}
