/*
 * Shows the status panel for one deck. SetDeck stores the zero-based index and labels it with the
 * one-based number. SetDispMode switches the status component's display mode. Both then call
 * UpdateDeckStatus, which reloads stats from the selected deck and clears the skill labels.
 * Editing the name input removes line breaks and saves the name under the one-based deck number.
 */
using UnityEngine;
using System;
using Brinotor;


//-------------------------------------------------------------------

public class CardGeneralDeckItem : MonoBehaviour {

	public DeckStatus deckStatusComponent;
	public UiLabelTextId DeckNameLabel;
	public UiLabelTextId skillName;
	public UiLabelTextId skillInfo;
	public UIInput DeckNameInput;

	/// <summary>
	/// Zero-based deck index; it is shown and saved as DeckIdx + 1, so index 0 appears as deck 1.
	/// </summary>
	int DeckIdx = 0;

	//-------------------------------------------------------------------

	public void SetDispMode(CardPrefab2.ScoreMode mode) {
		switch (mode) {
		case CardPrefab2.ScoreMode.Normal:
			deckStatusComponent.NormalMode();
			break;
		case CardPrefab2.ScoreMode.Level:
			deckStatusComponent.LevelMode();
			break;
		case CardPrefab2.ScoreMode.ScoreCost:
			deckStatusComponent.AveMode();
			break;
		}

		// The new mode takes effect only once the status parameters are pushed again, so the
		// refresh follows the switch.
		UpdateDeckStatus();
	}

	public void SetDeck(int deck_idx) {
		DeckIdx = deck_idx;
		DeckNameLabel.LabelReplaceP1ReWrite(DeckIdx + 1);
		UpdateDeckStatus();
	}
	
	//--------

	public void UpdateDeckStatus() {
		// Skips the refresh when no status component is assigned, so the skill labels are left
		// unchanged too.
		if (deckStatusComponent == null) {return;}
		Debug.Log("UpdateDeckStatus:" + DeckIdx);
		deckStatusComponent.SetDeckParam(KotodamaCommon.myCardDeck.SelDeck(DeckIdx), KotodamaCommon.myStatus.GetSeiyu().TotalTypesParam,null);
		skillName.SetLabelText(string.Empty);
		skillInfo.SetLabelText(string.Empty);
	}

	//--------

	void Awake() {
		// The name label is visible at first and the input is hidden.
		DeckNameLabel.gameObject.SetActive(true);
		DeckNameInput.gameObject.SetActive(false);
	}

	void OnChange () {
		// Drops \n and \r so the name stays on one line; for example "A\r\nB" becomes "AB".
		DeckNameInput.value= DeckNameInput.value.Replace("\n",string.Empty).Replace("\r", string.Empty);
		DeckNameInput.label.text = DeckNameInput.value;
		DeckNameManager.SetName(DeckIdx + 1, DeckNameInput.label.text);
	}
	//-------------------------------------------------------------------
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
