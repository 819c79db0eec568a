/*
 * Shows a deck's attribute breakdown in six labels. The Set methods store the deck, type
 * parameters and optional friend card, and the mode methods switch the view; each redraws at once
 * through DispUpdate, which builds a new DeckParam from the stored data on every call instead of
 * keeping totals.
 */
using System.Collections.Generic;
using UnityEngine;
using Brinotor;

// デッキの属性ごとの能力表示
public class DeckStatus : MonoBehaviour {

	// 表示する値
	enum DispMode {
		Normal,		// スコアの合計
		Ave,		// コストあたりのスコア
		Level,		// レベルの平均
	}

	public UILabel redLabel;		// 赤
	public UILabel greenLabel;		// 緑
	public UILabel blueLabel;		// 青
	public UILabel almightyLabel;	// 全属性
	public UILabel totalLabel;		// デッキ全体
	public UILabel costLabel;		// コストの合計

	DispMode dispMode = DispMode.Normal;
	Deck deck;
	CharaTypeParam typeParam;
	Card friendCard;

	// 自分のデッキ（フレンドカードも入れる）
	public void SetDeckParam(Deck deck_data, CharaTypeParam type_param, Card friend_card = null) {
		deck = deck_data;
		typeParam = type_param;
		friendCard = friend_card;
		DispUpdate();
	}

	// 相手のデッキ
	public void SetEnemyDeckParam(Deck deck_data, CharaTypeParam type_param) {
		SetDeckParam(deck_data, type_param, null);
	}

	public void NormalMode() {
		dispMode = DispMode.Normal;
		DispUpdate();
	}

	public void AveMode() {
		dispMode = DispMode.Ave;
		DispUpdate();
	}

	public void LevelMode() {
		dispMode = DispMode.Level;
		DispUpdate();
	}

	void DispUpdate() {
		// Mode buttons pressed before a deck is set only remember the mode for the next redraw.
		if (deck == null) {
			return;
		}
		DeckParam param = new DeckParam(deck, typeParam, friendCard);
		int total_score = param.Card_R + param.Card_G + param.Card_B + param.Card_A;
		int total_cost = param.Cost_R + param.Cost_G + param.Cost_B + param.Cost_A;

		switch (dispMode) {
		case DispMode.Normal:
			redLabel.text = param.Card_R.ToString();
			greenLabel.text = param.Card_G.ToString();
			blueLabel.text = param.Card_B.ToString();
			almightyLabel.text = param.Card_A.ToString();
			totalLabel.text = total_score.ToString();
			break;
		case DispMode.Ave:
			// Score per cost uses integer division, so 2500 over 12 cost shows 208; an attribute
			// with no cost shows 0.
			redLabel.text = Ave(param.Card_R, param.Cost_R).ToString();
			greenLabel.text = Ave(param.Card_G, param.Cost_G).ToString();
			blueLabel.text = Ave(param.Card_B, param.Cost_B).ToString();
			almightyLabel.text = Ave(param.Card_A, param.Cost_A).ToString();
			totalLabel.text = Ave(total_score, total_cost).ToString();
			break;
		case DispMode.Level:
			// 属性ごとのレベルの合計と枚数（0番はデッキ全体）
			int[] lv_total = new int[5];
			int[] num = new int[5];
			List<Card> card_list = deck.CardList;
			if (friendCard != null) {
				card_list.Add(friendCard);
			}
			foreach (Card cd in card_list) {
				lv_total[(int)cd.Attr] += cd.Level;
				num[(int)cd.Attr]++;
				lv_total[0] += cd.Level;
				num[0]++;
			}
			redLabel.text = Ave(lv_total[(int)CardBase.Attribute.Red], num[(int)CardBase.Attribute.Red]).ToString();
			greenLabel.text = Ave(lv_total[(int)CardBase.Attribute.Green], num[(int)CardBase.Attribute.Green]).ToString();
			blueLabel.text = Ave(lv_total[(int)CardBase.Attribute.Blue], num[(int)CardBase.Attribute.Blue]).ToString();
			almightyLabel.text = Ave(lv_total[(int)CardBase.Attribute.Almighty], num[(int)CardBase.Attribute.Almighty]).ToString();
			totalLabel.text = Ave(lv_total[0], num[0]).ToString();
			break;
		}
		// The cost label always shows the total cost, whatever the mode.
		costLabel.text = total_cost.ToString();
	}

	// 割り算（0で割る時は0）
	int Ave(int value, int div) {
		// Truncates toward zero, as C# integer division does.
		return (div != 0) ? value / div : 0;
	}
}
