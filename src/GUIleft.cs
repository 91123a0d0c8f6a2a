/*
 * Places a width/8 square button on the bottom row, hidden under tilt control (optControlType 1).
 * With optSteerPos 1 it sits second from the right; at 800 wide, x = 800 − 2 × (10 + 100) = 580.
 * Otherwise it sits at the left edge.
 */
using UnityEngine;

public class GUIleft : MonoBehaviour {

	void Start () {
		if(DATA.gd.optControlType == 1)
		{
		guiTexture.enabled = false;
		}
		if(DATA.gd.optSteerPos == 1){
			if(Screen.width > 500)
			{
			guiTexture.pixelInset = new Rect(Screen.width - (2*(Screen.width/80+Screen.width/8)),Screen.width/80,Screen.width/8, Screen.width/8);
			}
			else{
			guiTexture.pixelInset = new Rect(Screen.width - 20 - 2*Screen.width/8,10,Screen.width/8, Screen.width/8);
			}
		}
		else{
			if(Screen.width > 500)
			{
			guiTexture.pixelInset = new Rect(Screen.width/80,Screen.width/80,Screen.width/8, Screen.width/8);
			}
			else{
			guiTexture.pixelInset = new Rect(10,10,Screen.width/8, Screen.width/8);
			}
		}
	}
}
