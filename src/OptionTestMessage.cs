/*
 * Reveals a sample line in a label one character at a time, at a rate set by the text speed, after
 * an optional start delay.
 */
using System;
using UnityEngine;

public class OptionTestMessage : MonoBehaviour
{
	public UiLabelTextId labelText;
	public string BaseText = string.Empty;
	public string DispText = string.Empty;
	public float startTimer;
	public float timer;
	public float oneDispFrame;

	public m_GeneralSetting mGeneral {
		get {
			return KotodamaDataManager.m_general;
		}
	}

	public UILabel Label
	{
		get;
		set;
	}

	private bool isTextPlaying
	{
		get
		{
			return BaseText.CompareTo(DispText) != 0;
		}
	}

	private bool isActive
	{
		get;
		set;
	}

	public bool EndWait
	{
		get;
		private set;
	}

	private bool SetFrame
	{
		get;
		set;
	}

	private void Awake()
	{
		// Seconds per character: speed 50 gives (100 - 50) / 1000 = 0.05 s. A speed of 100 or more
		// gives 0 or less, and Update then shows the whole text.
		oneDispFrame = (100f - SingletonMonoBehaviour<GameMain>.instance.option.TextSpeed) / 1000f;
	}

	public void SetTextMessage(int _charaNo)
	{
		isActive = true;
		SetFrame = true;
		labelText.SetTextId(mGeneral.testTextId);
		labelText.SetTextNo(_charaNo);
		BaseText = labelText.GetTextString();
		DispText = string.Empty;
		SetLabelText();
		// A negative timer delays the first character by startTimer seconds.
		timer = -startTimer;
		EndWait = false;
	}

	private void SetLabelText()
	{
		if (Label) {
			Label.text = DispText;
		}
	}

	public void SetTextSpeed(int _textSp)
	{
		oneDispFrame = (100f - _textSp) / 1000f;
	}

	public void EndText()
	{
		DispText = BaseText;
		SetLabelText();
		SetFrame = false;
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (oneDispFrame <= 0f) {
			EndText();
		}
		timer += Time.deltaTime;
		if (timer < 0f) {
			return;
		}
		if (!SetFrame) {
			// Once EndText clears SetFrame, the timer is pushed past the last character, so the
			// full text stays shown.
			timer = (BaseText.Length + 1) * oneDispFrame;
		}
		// Characters shown equal the whole steps elapsed: 0.12 s at 0.05 s each shows 2.
		int num = (int)(timer / oneDispFrame);
		if (BaseText.Length <= num) {
			EndText();
		} else if (num > 0) {
			DispText = BaseText.Substring(0, num);
		}
		SetLabelText();
	}
}
