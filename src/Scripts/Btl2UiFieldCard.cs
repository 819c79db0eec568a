/*
 * Keeps the row of card yards on the field. Cards fly from hand into the next free yard. Once the
 * row is full, FieldCardReload slides every yard one slot over and moves the oldest yard to the
 * end. putCount counts occupied yards and is also the next slot index; GetOldYard reads backwards
 * from it. cardYardParentList stays fixed in slot order while cardYardList rotates. IsActive is
 * true while either coroutine runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Brinotor;

public class Btl2UiFieldCard : MonoBehaviour
{
	#region variable
	private const string CARD_YARD_ANIM_INT = "CardState_int";

	public List<CardYard> cardYardList = new List<CardYard>();
	private List<GameObject> cardYardParentList = new List<GameObject>();
	public int putCount = 0;

	/// <summary>シーン初期化用</summary>
	private bool isInit = false;
	#endregion //variable

	#region property
	/// <summary>オブジェクトが動作中かどうか.</summary>
	public bool IsActive
	{ get{
		if(isFieldReload) return true;
		if(isCardMove) return true;
		return false;
	} }
	#endregion //property
	
	#region command
	/// <summary>システム初期化処理.</summary>
	public void Init()
	{
		if(isInit) return;

		// Parent slots are captured once in list order; the reload slide needs at least two and
		// assumes this order matches cardYardList.
		foreach(var yard in cardYardList){
			cardYardParentList.Add(yard.transform.parent.gameObject);
		}

		isInit = true;
	}

	/// <summary>指定された自インデックス場のカードを取得する.</summary>
	public CardYard GetOldYard(int idx)
	{
		// idx counts back from the newest card: with putCount 3, idx 0 gives cardYardList[2] and
		// idx 2 gives cardYardList[0]. Out-of-range requests log a warning and return the first
		// yard.
		int idx2 = putCount - idx - 1;
		if(idx2 >= 0 && idx2 < cardYardList.Count){
			return cardYardList[idx2];
		}
		else{
			Debug.LogWarning("GetOldYard idx error!" + idx);
			return cardYardList[0];
		}
	}

	/// <summary>フィールドカードをつめる.</summary>
	public void FieldCardReload()
	{
		// Slides only when every yard is occupied; otherwise a free yard remains and nothing
		// moves.
		if(putCount >= cardYardList.Count) StartCoroutine(FieldReloadUpdate());
	}
	bool isFieldReload = false;
	IEnumerator FieldReloadUpdate()
	{
		isFieldReload = true;
		var sub_pos = cardYardParentList[0].transform.localPosition;
		// sub_x is the spacing between the first two slots, so each yard shifts by exactly one
		// slot in its parent's local space.
		var sub_x = sub_pos.x - cardYardParentList[1].transform.localPosition.x;
		var prm = new ParamChange(ParamChange.CalcMode.Timer, Btl2Main.Wait.CardReload_wait);
		var tgt_pos = new Vector3(0,0,0);
		// Interpolates from zero to (sub_x,0,0) and writes the same local offset to every yard,
		// because each yard sits relative to its own parent.
		prm.ResetTarget(tgt_pos);
		tgt_pos.x = sub_x;
		prm.UpdateParam(tgt_pos);
		do{
			prm.UpdateParam();
			foreach(var cd_yard in cardYardList){
				cd_yard.transform.localPosition = prm.NowParam;
			}
			
			yield return 0;
		}while(prm.IsActive);

		//つまみ表示終了
		foreach(var kef in cardYardList[0].GetComponentsInChildren<KotodamaEffect>()){
			kef.DeleteObject();
		}
		// The first yard's effects and card image are cleared before it is recycled to the end of
		// the row.
		cardYardList[0].YardIconSetCardImage(false);

		//並べ替え
		cardYardList.Add(cardYardList[0]);	//最後に配置する
		cardYardList.RemoveAt(0);			//先頭から除去する
		// Reparents each yard to the slot matching its new index and zeroes its position, which
		// cancels the slide offset.
		for(var idx = 0 ; idx < cardYardList.Count; ++ idx) {
			NguiSupport.SetParent(cardYardList[idx].gameObject, cardYardParentList[idx].transform);
			cardYardList[idx].transform.localPosition = Vector3.zero;
		}

		// Frees one slot, so the next card goes into the last yard.
		putCount--;
		isFieldReload = false;
		yield break;
	}
	#endregion //command
	
	#region Action
	/// <summary>指定カードを手札からフィールドに移動するアニメーションを開始する.</summary>
	private Action MoveEndAction = null;
	public void Hand2FieldCard(Btl2Player player_no, CardYard cd_yard, Action<CardYard, bool> touch_action, Action move_end_action)
	{
		// Held in a field, so a second call before the move ends replaces the first call's
		// callback.
		MoveEndAction = move_end_action;
		StartCoroutine(Hand2FieldCardMove(player_no, cd_yard, touch_action));
	}
	bool isCardMove = false;
	IEnumerator Hand2FieldCardMove(Btl2Player player_no, CardYard cd_yard, Action<CardYard, bool> touch_action)
	{
		isCardMove = true;
		var move_param = new ParamChange(ParamChange.CalcMode.Timer, Btl2Main.Wait.CardMoveFrame_wait);
		// Uses the next free yard, or the last yard when putCount already covers the whole row.
		var tgt_yard = (putCount >= cardYardList.Count) ? (cardYardList.Last()) : cardYardList[putCount];
		var cd = cd_yard.card;
		//カードを設定
		cd_yard.YardIconSetCardImage(false);
		// The target yard is set up with the hand card, and its own prefab becomes the moving
		// card; the hand card's added and extra base scores are copied onto it.
		tgt_yard.InitBattle(cd, touch_action);
		var move_card = tgt_yard.cardPrefab2;

		move_card.HoverDepth();
		move_card.AddScore(cd_yard.cardPrefab2.GetAddScore, cd_yard.cardPrefab2.GetExtraBaseScore);
		// Placing it at the hand yard's world position leaves a local offset from the target; a
		// zero offset is set to z 1 so the card comes forward.
		move_card.transform.position = cd_yard.transform.position;
		if(move_card.transform.localPosition.x == 0 && move_card.transform.localPosition.y == 0 && move_card.transform.localPosition.z == 0){
			move_card.transform.localPosition = new Vector3(0,0,1);	//カードを前に出す
		}
		// Animates the local position from that offset to zero, landing the card on its yard.
		move_param.ResetTarget(move_card.transform.localPosition);
		move_param.UpdateParam(Vector3.zero);
		while(move_param.IsActive){
			move_param.UpdateParam();
			move_card.transform.localPosition = move_param.NowParam;
			yield return 0;
		}

		// The yard animator gets state 3 for Player1 and 4 for any other player.
		tgt_yard.btlanimCtrl.SetInteger(CARD_YARD_ANIM_INT, (player_no == Btl2Player.Player1) ? (3) : (4));
		move_card.NoneDepth();
		// putCount grows only after the flight, so GetOldYard counts the new card only from here
		// on.
		putCount++;
		isCardMove = false;
		if(MoveEndAction != null) MoveEndAction();
		yield break;
	}
	#endregion //Action
}
