/*
 * Reparents an object, resets its local position and scale, and tells NGUI its parent changed.
 */
using UnityEngine;

public class NguiSupport{
	public static void SetParent(GameObject obj,Transform t_parent){
		obj.transform.parent = t_parent;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localScale = Vector3.one;
		NGUITools.MarkParentAsChanged(obj);
	}
}
