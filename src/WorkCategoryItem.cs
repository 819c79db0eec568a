using UnityEngine;
using Brinotor;

/// <summary>
/// お仕事カテゴリの項目
/// </summary>
public class WorkCategoryItem : MonoBehaviour {

	private const int BASE_CATEGORY_TEXT_ID = 18000000;

	/// <summary>
	/// タイトル
	/// </summary>
	public UiLabelTextId titleLabel;
	/// <summary>
	/// 説明
	/// </summary>
	public UiLabelTextId infoLabel;
	/// <summary>
	/// new
	/// </summary>
	public GameObject NewIconObj;
	/// <summary>
	/// ベースの枠
	/// </summary>
	public UISprite baseWakuSpr;

	/// <summary>
	/// テキストIDを取得する
	/// </summary>
	public static int CategoryTextId(m_Work mw) {
		// The text id is the base plus the category, e.g. cate 5 gives 18000005.
		return BASE_CATEGORY_TEXT_ID + mw.cate;
	}

	/// <summary>
	/// カテゴリの内容をセットする
	/// </summary>
	public void SetCategory(m_Work mw, bool new_flag) {
		string col_path = "uiList0001";
		// Colours 1 to 3 pick their own frame; any other value keeps the default.
		switch(mw.color) {
		case 1:
			col_path = "uiList1001";
			break;
		case 2:
			col_path = "uiList1002";
			break;
		case 3:
			col_path = "uiList1003";
			break;
		}
		this.baseWakuSpr.spriteName = col_path;

		this.titleLabel.SetTextId(CategoryTextId(mw));
		// Uses the same id as the title; text number 2 is what sets it apart.
		this.infoLabel.SetTextId(CategoryTextId(mw));
		this.infoLabel.SetTextNo(2);
		this.NewIconObj.SetActive(new_flag);
	}
}
