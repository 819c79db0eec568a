/*
 * Copies the alpha of color onto every child UIWidget, including inactive ones, but only in frames
 * where that alpha has changed since the last check.
 */
using UnityEngine;

// 子のウィジェットをまとめてフェードさせる（colorのアルファを反映）
public class NguiWidgetColorSetter : MonoBehaviour {

	public Color color = Color.white;

	private float nowAlpha;

	void Awake () {
		nowAlpha = color.a;
	}

	void LateUpdate () {
		if(nowAlpha == color.a){
			return;
		}
		nowAlpha = color.a;
		foreach(UIWidget widget in GetComponentsInChildren<UIWidget>(true)){
			widget.alpha = nowAlpha;
		}
	}
}
