/*
 * Turns this object to face targetObj's position on each UpdateLookAt call, but only while a
 * target is set and traceFlag is on.
 */
using UnityEngine;

public class AutoTargetting : MonoBehaviour {
	[HideInInspector]
	public GameObject targetObj;	// 向くオブジェクト

	[HideInInspector]
	public bool traceFlag;			// 追従OnOff

	public void UpdateLookAt() {
		if (targetObj && traceFlag) {// 追従
			transform.LookAt(targetObj.transform.position);
		}
	}
}
