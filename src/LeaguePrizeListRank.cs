using UnityEngine;
using Brinotor;

public class LeaguePrizeListRank : MonoBehaviour
{
	public UiLabelTextId classLabel;
	public UiLabelTextId scoreTitleLabel;
	public UiLabelTextId scoreLabel;
	public GameObject objClass01;
	public GameObject objClass02;
	public GameObject objClass03;

	public void Init(s_LeaguePrize slp)
	{
		// The class label and the three class objects are filled along with the score; the rank
		// slots are null.
		LeagueComponentTextReplace.PrizeLabels(	slp.prizeLabel,		
												scoreTitleLabel,
												scoreLabel,
												null,// rankTitle
												null,// rankLabel
												null,// rankIcon
												classLabel,// class
												null,// classLabel
												objClass01,// class01
												objClass02,// class02
												objClass03);// class03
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
