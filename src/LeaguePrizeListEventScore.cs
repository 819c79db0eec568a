using UnityEngine;
using Brinotor;

public class LeaguePrizeListEventScore : MonoBehaviour
{
	public UiLabelTextId scoreTitleLabel;
	public UiLabelTextId scoreLabel;

	public void Init(s_LeaguePrize slp)
	{
		// Only the score title and value are filled; every rank and class slot is null.
		LeagueComponentTextReplace.PrizeLabels(	slp.prizeLabel,		
												scoreTitleLabel,
												scoreLabel,
												null,// rankTitle
												null,// rankLabel
												null,// rankIcon
												null,// class
												null,// classLabel
												null,// class01
												null,// class02
												null);// class03
	}
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}
}
