/*
 * Fills the UILabel on the same object with text taken from AllCsvList by textId and textNo, and
 * can turn that text into a live time display. Callers either set the text with the SetText family
 * or edit it in place with the LabelReplace family, which loads the raw text first if nothing has
 * been written yet. LabelDateTime formats a number of seconds according to textMode. For the Auto
 * modes it first builds a template from a block of entries under the same textId, one per TimeZone
 * slot. Update ticks once per second, reloading the text and calling LabelDateTime with one second
 * less for the countdown modes.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class UiLabelTextId : MonoBehaviour {

	//テキスト取得のモード
	public enum TextMode {
		Normal,
		//上記以外はアプリ側での使用を禁止する
		DateTime,
		TimeSpan,
		TimeSpanCountDown,  //1秒事に自動で減らす
		AutoUpdate,  //1秒事に自動で更新する
		AutoTimeLimit,  //タイムリミット表示用の自動更新
		AutoTime,
		AutoDisplayTime,
	}

	/// <summary>
	/// Slots of textStr: LoadTimeText fills entry i from textNo i, so each value is both the list
	/// index and the text number. Max is 11, so textNo 0 to 10 are read. Digit holds how many units
	/// to show and the others hold text fragments.
	/// </summary>
	private enum TimeZone {
		Digit = 1,
		TextStart = 2,
		Year,
		Month,
		Day,
		Hour,
		Minutes,
		Seconds,
		TextEnd,
		TextTimeUp,
		Max
	}

	private const int SEC = 0;
	private const int MIN = 60;
	private const int HOUR = 3600;
	private const int DAY = 86400;
	/// <summary>
	/// Thirty days in seconds, the threshold at which the Month fragment is used.
	/// </summary>
	private const int MONTH = 2592000;

	private UILabel label;

	/// <summary>
	/// Becomes true once anything is written to the label. LabelReplace and LabelDateTime load the
	/// raw text only while it is false, so later replacements work on text that has already been
	/// replaced.
	/// </summary>
	private bool isSet = false;

	public int textId;

	public List<string> textStr = new List<string>();

	public int textNo = 1;

	public TextMode textMode = TextMode.Normal;

	/// <summary>
	/// Last clamped seconds value given to LabelDateTime; Update counts down from it.
	/// </summary>
	private int timeSpanCount = 0;

	private float autoUpdateCount = 0;

	/// <summary>
	/// Band of the last value seen by timeCheck: 1 under a minute, 2 under an hour, 3 under a day,
	/// 4 otherwise, and 0 before any check.
	/// </summary>
	private int timeCount = 0;

	/// <summary>
	/// Starts at 0, so the first check with a nonzero textId forces the template to load.
	/// </summary>
	private int textId_old;

	private string sourceStr = string.Empty;

	private string timeStr = string.Empty;

	private bool textLoadFlg = true;

	public bool debug_button = false;

	UILabel uiLabel {
		get {
			// Looks up the component once and caches it.
			if(label == null){
				label = GetComponent<UILabel>();
			}
			return label;
		}
	}

	//テキストの表示用
	public string GetTextString(){
		return AllCsvList.instance.GetText(textId,textNo);
	}

	//テキストの表示用
	public string GetTextString(int _textNo){
		return AllCsvList.instance.GetText(textId,_textNo);
	}

	public string GetTextString(int _textID, int _textNo){
		return AllCsvList.instance.GetText(_textID,_textNo);
	}

	public string GetLabelText(){
		return uiLabel.text;
	}

	public void SetLabelText(string text){
		uiLabel.text = text;
		isSet = true;
	}

	public void SetLabel(){
		SetLabelText(GetTextString());
	}

	public void SetSourceLabel(){
		SetLabelText(sourceStr);
	}

	public void SetTextMode(TextMode text_mode){
		textMode = text_mode;
	}

	public void SetTextId(int text_id){
		textId = text_id;
		SetLabel();
	}

	public void SetTextNo(int text_no){
		textNo = text_no;
		SetLabel();
	}

	public void SetText(int text_id){ SetTextId(text_id); }

	public void SetText(int text_id, int text_no){
		textId = text_id;
		textNo = text_no;
		SetLabel();
	}

	public void LabelReplaceP1ReWrite(int new_value){
		SetLabel();
		LabelReplace("@param1@", new_value.ToString());
	}

	public void LabelReplaceP1ReWrite(string new_value){
		SetLabel();
		LabelReplace("@param1@", new_value);
	}

	public void LabelReplaceP1(int new_value){
		LabelReplace("@param1@", new_value.ToString());
	}

	public void LabelReplaceP2(int new_value){
		LabelReplace("@param2@", new_value.ToString());
	}

	public void LabelReplaceP3(int new_value){
		LabelReplace("@param3@", new_value.ToString());
	}

	public void LabelReplaceP4(int new_value){
		LabelReplace("@param4@", new_value.ToString());
	}

	public void LabelReplaceP1(string new_value){
		LabelReplace("@param1@", new_value);
	}

	public void LabelReplaceP2(string new_value){
		LabelReplace("@param2@", new_value);
	}

	public void LabelReplaceP3(string new_value){
		LabelReplace("@param3@", new_value);
	}

	public void LabelReplaceP4(string new_value){
		LabelReplace("@param4@", new_value);
	}

	public void LabelReplace(string old_value, string new_value){
		if(!isSet){
			SetLabel();
		}
		// Replaces every occurrence in the current label text; once a placeholder has been
		// replaced, further calls find nothing.
		uiLabel.text = uiLabel.text.Replace(old_value, new_value);
		isSet = true;
	}

	public void LabelDateTime(int add_sec){
		// Negative input is clamped to 0 so the time-up text is used, and the clamped value goes
		// into timeSpanCount.
		if(add_sec < 0){
			add_sec = 0;
		}
		if(!isSet){
			SetLabel();
		}

		switch(textMode){
		case TextMode.DateTime:
			uiLabel.text = Brinotor.KotodamaCommon.GetDateTimeString(add_sec, uiLabel.text);
			break;

		case TextMode.TimeSpan:
		case TextMode.TimeSpanCountDown:
			uiLabel.text = Brinotor.KotodamaCommon.GetTimeSpanString(add_sec, uiLabel.text);
			break;

		case TextMode.AutoTimeLimit:
		case TextMode.AutoTime:
			// The template is rebuilt only on a new textId or a change of band; otherwise the last
			// sourceStr is reused.
			if(timeCheck(add_sec)){
				if(textLoadFlg){
					LoadTimeText();
					textLoadFlg = false;
				}

				if(textStr != null){
					// The Digit entry caps how many units appear; if it is non-numeric or zero,
					// timeStr keeps its previous contents.
					int numValue = GetTimeZoneDigit(textStr[(int)TimeZone.Digit]);
					if(numValue > 0){
						CreateTimeStr(add_sec, numValue);
					}
					CreateSourceStr(add_sec);
					SetSourceLabel();
				}
			}
			// Runs on every call, so the seconds are reformatted even when the template is reused.
			uiLabel.text = Brinotor.KotodamaCommon.GetTimeSpanString(add_sec, sourceStr);
			break;

		case TextMode.AutoDisplayTime:
			if(timeCheck(add_sec)){
				if(textLoadFlg){
					LoadTimeText();
					textLoadFlg = false;
				}
			}
			// Unlike the limit modes, every call rebuilds timeStr from all non-empty Year to
			// Seconds fragments and formats the result as a date-time.
			CreateTimeStr(add_sec);

			CreateSourceStr(add_sec);
			SetSourceLabel();
			uiLabel.text = Brinotor.KotodamaCommon.GetDateTimeString(add_sec, sourceStr);
			break;

		default:
			break;
		}
		isSet = true;
		timeSpanCount = add_sec;
	}

	private void LoadTimeText(){
		textStr.Clear();
		for(int i = 0; i < (int)TimeZone.Max; i++){
			textStr.Add(GetTextString(i));
		}
	}

	//データが変更されていなければ、チェックを抜けて表示されているモノを使いまわす
	private bool timeCheck(int _sec){
		if(textId != textId_old){  //文章が変わっていたときは作りなおす
			textId_old = textId;
			textLoadFlg = true;
			return true;
		}
		if(_sec <= 0){  //時間がゼロの時はまわさない
			return true;
		} else {
			if(_sec / MIN <= 0){
				if(timeCount != 1){  //1分未満
					timeCount = 1;
					return true;
				} else {
					return false;
				}
			} else if(_sec / HOUR <= 0){
				if(timeCount != 2){  //1時間未満
					timeCount = 2;
					return true;
				} else {
					return false;
				}
			} else if(_sec / DAY <= 0){
				if(timeCount != 3){  //1日未満
					timeCount = 3;
					return true;
				} else {
					return false;
				}
			} else {
				if(timeCount != 4){  //それ以上
					timeCount = 4;
					return true;
				} else {
					return false;
				}
			}
		}
	}

	private void CreateTimeStr(int _sec){
		StringBuilder strModel = new StringBuilder();
		for(int i = (int)TimeZone.Year; i <= (int)TimeZone.Seconds; i++){
			if(CheckString(textStr[i])){
				strModel.Append(textStr[i]);
			}
		}
		timeStr = strModel.ToString();
	}

	/// <summary>
	/// Takes units from largest to smallest until _num runs out. Example: 3700 seconds with _num 2
	/// skips Month and Day, then appends Hour and Minutes.
	/// </summary>
	private void CreateTimeStr(int _sec, int _num){
		StringBuilder strModel = new StringBuilder();
		if(_sec >= MONTH && _num > 0 && CheckString(textStr[(int)TimeZone.Month])){
			strModel.Append(textStr[(int)TimeZone.Month]);
			_num--;		
		}
		if(_sec >= DAY && _num > 0 && CheckString(textStr[(int)TimeZone.Day])){
			strModel.Append(textStr[(int)TimeZone.Day]);
			_num--;
		}
		if(_sec >= HOUR && _num > 0 && CheckString(textStr[(int)TimeZone.Hour])){
			strModel.Append(textStr[(int)TimeZone.Hour]);
			_num--;
		}
		if(_sec >= MIN && _num > 0 && CheckString(textStr[(int)TimeZone.Minutes])){
			strModel.Append(textStr[(int)TimeZone.Minutes]);
			_num--;
		}
		if(_sec > 0 && _num > 0  && CheckString(textStr[(int)TimeZone.Seconds])){
			strModel.Append(textStr[(int)TimeZone.Seconds]);
			_num--;
		}
		timeStr = strModel.ToString();
	}

	private int GetTimeZoneDigit(string str){
		int num;
		// Null, empty or non-numeric entries give 0, which turns off the unit-limited template.
		if(int.TryParse(str, out num)){
			return int.Parse(str);
		} else {
			return 0;
		}
	}

	private bool CheckString(string _str){
		if(_str == null){
			return false;
		}
		if(_str.CompareTo(string.Empty) == 0){
			return false;
		}
		return true;
	}

	private void CreateSourceStr(int _sec){
		StringBuilder strModel = new StringBuilder();
		// Above zero the result is start fragment, units and end fragment; at zero it is only the
		// time-up fragment.
		if(_sec > 0){
			if(CheckString(textStr[(int)TimeZone.TextStart])){
				strModel.Append(textStr[(int)TimeZone.TextStart]);
			}
			strModel.Append(timeStr);
			if(CheckString(textStr[(int)TimeZone.TextEnd])){
				strModel.Append(textStr[(int)TimeZone.TextEnd]);
			}
		} else {
			if(CheckString(textStr[(int)TimeZone.TextTimeUp])){
				strModel.Append(textStr[(int)TimeZone.TextTimeUp]);
			}
		}
		sourceStr = strModel.ToString();
	}

	
	void Awake () {
		// Skips loading when a caller has already written to the label before Awake ran.
		if(textId != 0 && !isSet){
			SetLabelText(GetTextString());
		}
	}

	void Update () {
		if(debug_button){
			SetLabel();
			debug_button = false;
		}

		if(textMode == TextMode.TimeSpanCountDown ||
			textMode == TextMode.AutoUpdate ||
			textMode == TextMode.AutoTimeLimit){
			autoUpdateCount += Time.deltaTime;

			// Subtracting 1 instead of resetting keeps the leftover fraction, so ticks do not
			// drift.
			if(autoUpdateCount > 1.0f){
				autoUpdateCount -= 1.0f;

				if(textMode == TextMode.TimeSpanCountDown || 
					textMode == TextMode.AutoUpdate){
					// Restores the raw text so placeholders are available again to the formatter.
					SetLabel();

				} else if(textMode == TextMode.AutoTimeLimit){
					SetSourceLabel();
				}

				if(timeSpanCount >= 0 ){
					if(textMode == TextMode.TimeSpanCountDown || 
					   textMode == TextMode.AutoTimeLimit){
						// LabelDateTime clamps to 0, so at zero this keeps passing -1 and the
						// label stays on the time-up text.
						LabelDateTime(timeSpanCount - 1);
					}
				}
			}
		}
	}	
}
