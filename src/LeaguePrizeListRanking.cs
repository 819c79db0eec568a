using UnityEngine;
using Brinotor;

public class LeaguePrizeListRanking : MonoBehaviour
{
	public UiLabelTextId rankLabel;
	public UiLabelTextId scoreTitleLabel;
	public UiLabelTextId scoreLabel;
	public GameObject rankIconYard;

	public void Init(s_LeaguePrize slp)
	{
		// The rank label and rank icon are filled along with the score; the class slots are null.
		LeagueComponentTextReplace.PrizeLabels(	slp.prizeLabel,		
												scoreTitleLabel,
												scoreLabel,
												null,// rankTitle
												rankLabel,// rankLabel
												rankIconYard,// rankIcon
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
