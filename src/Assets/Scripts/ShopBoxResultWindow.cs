/*
 * Fills a scroll view with one PrizeItem for each prize id, in list order, and then plays the
 * items in. Each item the scroll view creates must carry a PrizeItem component.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ショップ BOXガチャをまとめて引いた時の結果一覧
/// </summary>
public class ShopBoxResultWindow : MonoBehaviour
{
	public ScrollViewItemControll scrollView;

	/// <summary>引いた報酬(m_Prize)のIDを並べる</summary>
	public void SetPrizeList(List<int> prize_id_list)
	{
		scrollView.CreateScrollViewItem(prize_id_list.Count);

		List<GameObject> content = scrollView.ItemList;
		for (int i = 0; i < content.Count; i++)
		{
			PrizeItem item = content[i].GetComponent<PrizeItem>();
			item.InitPrizeId(prize_id_list[i]);
		}
		scrollView.ItemIn();
	}
}
