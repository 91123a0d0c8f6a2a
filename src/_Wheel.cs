/*
 * Serializable settings for one wheel: its WheelController, whether it steers, and whether it is
 * driven.
 */
using UnityEngine;

[System.Serializable]
public class _Wheel {
	public WheelController wc;
	public bool steer;
	public bool power;
}
