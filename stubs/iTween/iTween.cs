// Stand-in for iTween (the tweening library): shaking the cameras has no visible effect here.
// The game resets the positions itself after the shake time, so ShakePosition does nothing.
using System.Collections;
using UnityEngine;

public static class iTween {
	/// <summary>
	/// The real iTween shakes the target's position; this stub leaves it untouched.
	/// </summary>
	public static void ShakePosition(GameObject target, Hashtable args) {
	}
}
