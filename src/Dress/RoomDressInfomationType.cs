/*
 * Shows one type value and its signed difference. Only one of the plus and minus labels keeps
 * text.
 */
using UnityEngine;

public class RoomDressInfomationType : MonoBehaviour {
	public UiLabelTextId paramLabel;
	public UiLabelTextId plusLabel;
	public UiLabelTextId minusLabel;
	public GameObject finishObj;

	//数値セット
	public void TypeSubParamCheck(int base_param,int sub_param,bool finish_flag = false) {
		if(finishObj != null) {
			finishObj.SetActive(finish_flag);
		}
		paramLabel.SetLabelText(base_param.ToString());
		plusLabel.SetLabelText("+" + sub_param.ToString());
		minusLabel.SetLabelText(sub_param.ToString());
		// Example: 3 shows "+3", -2 shows "-2" and 0 leaves both labels empty.
		if(sub_param >= 0) {
			minusLabel.SetLabelText(string.Empty);
		}
		if(sub_param <= 0) {
			plusLabel.SetLabelText(string.Empty);
		}
	}

}
