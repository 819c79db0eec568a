/*
 * Shows one item's icon, name and count. It fills the ItemWork from an id, then pushes its values
 * into whichever of the three display parts are assigned.
 */
using UnityEngine;

/// <summary>
/// アイテム表示(アイコン・名前・個数)
/// </summary>
public class KotodamaItem : MonoBehaviour
{
	// -- アイコン
	public GameObject iconBaseObj;

	// -- アイテム名
	public UiLabelTextId nameLabel;

	// -- 個数
	public UiLabelTextId numLabel;

	// -- アイテム
	public ItemWork itemWork = new ItemWork();

	/// <summary>アイテムIDから表示(個数は所持数)</summary>
	public void InitItemId(int item_id)
	{
		itemWork.InitItemId(item_id);
		Init();
	}

	/// <summary>アイテムIDと個数から表示</summary>
	public void InitItemId(int item_id, int item_num)
	{
		itemWork.InitItemId(item_id, item_num);
		Init();
	}

	void Init()
	{
		// An unknown id leaves every display part untouched.
		if (itemWork.tgtItem == null) {
			Debug.LogError("item_id not found");
			return;
		}

		// アイコン
		if (iconBaseObj) {
			KotodamaIconKind.IconSet(iconBaseObj, itemWork.GetIconName, true);
		}
		// アイテム名
		if (nameLabel) {
			nameLabel.SetTextId(itemWork.GetItemName);
		}
		// 個数
		if (numLabel) {
			numLabel.SetLabelText(itemWork.itemNum.ToString());
		}
	}
}
