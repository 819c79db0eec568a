/*
 * Shows the normal point and rank numbers, the event score and rank, and which of three class
 * objects is visible. Start resets it to zeros and class 1.
 */
using UnityEngine;
using Brinotor;

public class LeaguePoint : MonoBehaviour
{
	const int POINT			= 54011001;
	const int RANK			= 54014005;
	const int EVENT_SCORE	= 54011003;
	const int EVENT_RANK	= 54014006;

	// 通常
	public UiLabelTextId pointNumLabel;
	public UiLabelTextId rankNumLabel;
	// 特訓
	public UiLabelTextId eventScoreLabel;
	public UiLabelTextId eventRankLabel;

	public GameObject objClass01;
	public GameObject objClass02;
	public GameObject objClass03;

	public void Init()
	{
		SetNormal(0,0);
		SetClass(1);
	}

	public void SetNormal(int _point = 0, int _rank = 0)
	{
		pointNumLabel.LabelReplaceP1ReWrite(_point);
		rankNumLabel.LabelReplaceP1ReWrite(_rank);
	}

	public void SetEvent(int _score = 0, int _rank = 0)
	{
		eventScoreLabel.LabelReplaceP1ReWrite(_score);
		eventRankLabel.LabelReplaceP1ReWrite(_rank);
	}

	/// <summary>
	/// Shows the one object that matches the class: 2 shows only objClass02. A value outside 1..3
	/// hides all three.
	/// </summary>
	public void SetClass(int _class = 1)
	{
		objClass01.SetActive(_class == 1);
		objClass02.SetActive(_class == 2);
		objClass03.SetActive(_class == 3);
	}

	void Start()
	{
		Init();
	}

	void Update()
	{

	}
}
