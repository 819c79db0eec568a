/*
 * Totals a deck's card scores and costs into four attribute buckets, each score including the
 * card's compatibility bonus for the given type parameters; the friend card, if any, is added like
 * a deck card. For example a Red card with score 1000, bonus 200 and cost 12 adds 1200 to Card_R
 * and 12 to Cost_R.
 */
using Brinotor;

// デッキの属性ごとのスコア（タイプ相性込み）とコストの合計
public class DeckParam
{
	public int Card_R;		// 赤のスコア
	public int Card_G;		// 緑のスコア
	public int Card_B;		// 青のスコア
	public int Card_A;		// 全属性のスコア
	public int Cost_R;		// 赤のコスト
	public int Cost_G;		// 緑のコスト
	public int Cost_B;		// 青のコスト
	public int Cost_A;		// 全属性のコスト

	public DeckParam(Deck deck, CharaTypeParam type_param, Card friend_card)
	{
		foreach (Card cd in deck.CardList) {
			AddCard(cd, type_param);
		}
		if (friend_card != null) {
			AddCard(friend_card, type_param);
		}
	}

	void AddCard(Card cd, CharaTypeParam type_param)
	{
		int score = cd.Score + cd.GetCompatibilityScore(type_param);
		switch (cd.Attr) {
		case CardBase.Attribute.Red:
			Card_R += score;
			Cost_R += cd.Cost;
			break;
		case CardBase.Attribute.Green:
			Card_G += score;
			Cost_G += cd.Cost;
			break;
		case CardBase.Attribute.Blue:
			Card_B += score;
			Cost_B += cd.Cost;
			break;
		case CardBase.Attribute.Almighty:
			Card_A += score;
			Cost_A += cd.Cost;
			break;
		}
	}
}
