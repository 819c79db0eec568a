/*
 * Limits a UIInput's text to a maximum length and to the characters found in a text asset, running
 * the check on submit and when the input loses focus.
 */
using UnityEngine;

public class kotodamaFontChecker : MonoBehaviour
{
	public TextAsset fontText;
	public UIInput uiInput;
	public int limitStringNum = 0;

	public bool selectFlg = false;

	void Start()
	{
		EventDelegate.Add(uiInput.onSubmit, OnSubmit);
	}

	void Update()
	{
		// Tracks selection so that losing focus runs the same check as submit.
		if(uiInput.isSelected)
			selectFlg = true;
		else if(selectFlg)
		{
			selectFlg = false;
			OnSubmit();
		}
	}

	void OnSubmit()
	{
		if(uiInput.value == null)
			return;
		if(uiInput.value.Equals(string.Empty))
			return;

		// 0 means no length limit; truncation counts UTF-16 chars and runs before the font check.
		if(limitStringNum != 0)
			uiInput.value = StringLengthCheck(uiInput.value, limitStringNum);

		uiInput.value = FontCheck(uiInput.value);
	}

	public string FontCheck( string _str )
	{
		// With no fontText, the text passes unchanged; otherwise each character not found in it
		// becomes '□'.
		if(fontText == null)
			return _str;

		string str = _str;
		char[] buf = str.ToCharArray();
		for(int i = 0; i < str.Length; i++)
		{
			bool bCheck = false;

			// ※以下、仕様です。変更しないでください
			if(fontText.text.IndexOf(str[i]) != -1)
				bCheck = true;

			if(bCheck == false)
				buf[i] = '□';
		}

		str = new string(buf);

		return str;
	}

	string StringLengthCheck(string _str, int _limit)
	{
		string str = _str;
		if(str.Length > _limit)
		    str = str.Substring( 0 , _limit );

		return str;
	}
}
