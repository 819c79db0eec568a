/*
 * Moves a label leftward across a panel's view and cycles through a list of texts. Each text
 * enters at the right edge, and the next one starts once the label's right end has passed the left
 * edge.
 */
using System.Collections.Generic;

using UnityEngine;

// ヘルプバーなどの右から左へ流れるテキスト
public class UiLabelScroll : MonoBehaviour {

	public UILabel label;				//流すラベル（左端基準）
	public UIPanel panel;				//表示範囲
	public float scrollSpeed = 100f;	//1秒で流れる幅

	private List<string> textList = new List<string>();

	private int textIdx = 0;

	private float rightPos {
		// The view is treated as centred on zero, so each edge is half the view width away. A view
		// 800 wide gives edges at +400 and -400.
		get { return panel.GetViewSize().x * 0.5f; }
	}

	private float leftPos {
		get { return -panel.GetViewSize().x * 0.5f; }
	}

	//テキストIDの文章を流す
	public void SetText(int text_id){
		List<string> text_list = new List<string>();
		text_list.Add(AllCsvList.instance.GetText(text_id, 1));
		SetTextList(text_list);
	}

	//複数の文章を順番に流す
	public void SetTextList(List<string> text_list){
		// The caller's list is copied, so later changes to it do not affect the scrolling.
		textList = new List<string>(text_list);
		textIdx = 0;
		StartText();
	}

	//右端から流し始める
	private void StartText(){
		label.text = textList[textIdx];
		Vector3 pos = label.transform.localPosition;
		pos.x = rightPos;
		label.transform.localPosition = pos;
	}

	void Update () {
		if(textList.Count == 0){
			return;
		}
		Vector3 pos = label.transform.localPosition;
		pos.x -= scrollSpeed * Time.deltaTime;
		label.transform.localPosition = pos;

		//左端から抜けたら次の文章
		if(pos.x + label.width < leftPos){
			textIdx = (textIdx + 1) % textList.Count;
			StartText();
		}
	}
}
