/*
 * Plays the ability-making staging. StartStaging shows the dress icon, fills one card slot per
 * material card and passes the card count to the animator. A coroutine then sets the play flag,
 * waits for the animation to finish and calls the end action once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Brinotor;

// 能力製作の演出(衣装に素材が入っていく)
public class RoomAbilityStaging : AnimatorPlayController {
	const string PLAY_BOOL = "Play_bool";
	const string CARD_INT = "Card_int";

	public RoomComponentIcon dressIcon;						//能力を付ける衣装
	public List<CardYard> cardYardList = new List<CardYard>();	//素材のカード

	private System.Action EndAction;

	//演出開始 終わったらend_action
	public void StartStaging(Dress drs, List<Card> card_list, System.Action end_action) {
		EndAction = end_action;

		gameObject.SetActive(true);
		InitAnimatorPlayController();

		dressIcon.SetIcon(0, KotodamaCommon.DressIconFileName(drs.IconId));
		dressIcon.NumIconSetting(0, false);

		// Extra slots are hidden and extra cards get no slot: 5 slots and 3 cards show slots 0 to
		// 2, and Card_int gets 3.
		for(int i = 0; i < cardYardList.Count; i++) {
			if(i < card_list.Count) {
				cardYardList[i].gameObject.SetActive(true);
				cardYardList[i].Init(card_list[i]);
			} else {
				cardYardList[i].gameObject.SetActive(false);
			}
		}

		SetInteger(CARD_INT, card_list.Count);
		StartCoroutine(StagingCoroutine());
	}

	IEnumerator StagingCoroutine() {
		KotodamaSound.PlaySEDucking(KotodamaSound.SeList.LessonPlay);
		SetBool(PLAY_BOOL, true);
		yield return 0;

		//演出が終わる(待機に戻る)まで待つ
		while(!IsWaitCheck && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f) {
			yield return 0;
		}

		SetBool(PLAY_BOOL, false);

		if(EndAction != null) {
			EndAction();
		}
	}
}
