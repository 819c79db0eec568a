/*
 * Separates a tap from a long press. OnPress starts a timer, Update fires pressedAction once the
 * hold reaches pressedTime, and the click that follows a long press is swallowed.
 */
using UnityEngine;

// 押した（クリック）と長押しを分けて受けるボタン
public class UiButtonPressed : MonoBehaviour {

	public System.Action clickAction;		//クリック
	public System.Action pressedAction;		//長押し

	public float pressedTime = 0.5f;		//長押しになるまでの秒数

	private bool isPress = false;

	private bool isPressed = false;			//長押しした

	private float pressTimer = 0f;

	void OnPress(bool is_down){
		isPress = is_down;
		if(is_down){
			// Resetting on each press-down lets every new hold fire pressedAction once. The flag
			// also blocks further firing for the rest of that hold.
			isPressed = false;
			pressTimer = 0f;
		}
	}

	void OnClick(){
		//長押しの後はクリックにしない
		if(isPressed){
			return;
		}
		if(clickAction != null){
			clickAction();
		}
	}

	void Update () {
		if(!isPress || isPressed){
			return;
		}
		pressTimer += Time.deltaTime;
		if(pressTimer >= pressedTime){
			isPressed = true;
			if(pressedAction != null){
				pressedAction();
			}
		}
	}
}
