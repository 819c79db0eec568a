/*
 * Toggles a choice button between its selected and unselected look, showing exactly one of the two
 * objects.
 */
using UnityEngine;

// オプション画面の選択ボタン（テキスト速度・画面サイズ）
[RequireComponent(typeof(UIButton))]
public class OptionButton : MonoBehaviour
{
	public UIButton OnBtn;			// 選択するボタン
	public GameObject OnObj;		// 選択中の表示
	public GameObject OffObj;		// 未選択の表示

	// 選択中の表示切り替え
	public void ChangeActive(bool flag)
	{
		OnObj.SetActive(flag);
		OffObj.SetActive(!flag);
	}
}
