/*
 * On Start, anchors this object's NGUI UIRect to its parent object using the four inspector-set
 * offsets.
 */
using UnityEngine;

public class NguiParentAnchor : MonoBehaviour {

	public int anchorLeft = 0;
	public int anchorRight = 0;
	public int anchorBottom = 0;
	public int anchorTop = 0;

	// Use this for initialization
	void Start () {
		UIRect uiRect = GetComponent<UIRect>();
		uiRect.SetAnchor(transform.parent.gameObject, anchorLeft, anchorRight, anchorBottom, anchorTop); 
	}
}
