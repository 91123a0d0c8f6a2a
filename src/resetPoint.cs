/*
 * Component that carries a single number, num, set in the editor.
 */
using UnityEngine;

public class resetPoint : MonoBehaviour {
	public int num;
}
