/*
 * Shows one reward of a set product, filled by PrizeItem from its prize id.
 */
using UnityEngine;

// セット商品の中身1つ分(報酬)の表示 表示は報酬アイコン(PrizeItem)と同じ
public class ShopComponent2 : PrizeItem {

	/*
	 * 報酬IDから表示
	 */
	public void Init(int prize_id) {
		InitPrizeId(prize_id);
	}
}
