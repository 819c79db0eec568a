/*
 * Shows one room icon with an optional name, a count, a selected mark and a busy mark, loading its
 * picture asynchronously as either a texture or a prefab placed under iconYard. After
 * PressedControllOn, touch events tell a click from a sideways pull. Pressing resets the drag
 * total, and dragging past the set horizontal distance makes the touch a drop and stops the scroll
 * view. Releasing restores scrolling and reports the drop with the item's scroll-view index.
 */
using System;
using UnityEngine;
using Brinotor;

/// <summary>
/// ルームのアイコン(衣装・衣装カテゴリ・プレゼント・背景)
/// 名前・個数・選択中・使用中の表示と、押して横に引っ張って離す(ドロップ)操作
/// </summary>
public class RoomComponentIcon : MonoBehaviour {
	public GameObject iconYard;			//アイコン(プレハブ)の置き場
	public UITexture iconTexture;		//アイコン(テクスチャ)
	public UiLabelTextId nameLabel;		//名前
	public GameObject numIconYard;		//個数の表示
	public UiLabelTextId numLabel;		//個数
	public GameObject selectIconYard;	//選択中
	public GameObject BusyIconYard;		//使用中・選べない

	//押して引っ張る操作
	private float pressedDistance;		//ドロップになる横の移動量
	private Action<int> dropAction;		//ドロップ
	private Action<int> selectAction;	//クリック
	private bool isPressedControll = false;
	private bool isPress = false;
	private bool isDrop = false;
	private Vector2 dragVec;

	//スクロールビューの何番目か
	private int MyIndex { get { return GetComponent<ScrollViewItemMove>().MagicNumber; } }

	//アイコンと名前 text_id=0は名前なし
	public void SetIcon(int text_id, string file_name) {
		nameLabel.gameObject.SetActive(text_id != 0);
		if(text_id != 0) {
			nameLabel.SetTextId(text_id);
		}

		// The old icon and texture are cleared before the load starts, so nothing stale shows
		// while it is pending.
		iconYard.DestroyChildren(true);
		iconTexture.mainTexture = null;
		SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(file_name, IconLoadDelegate, iconYard, CacheLevel.Normal);
	}

	//テクスチャはそのまま、プレハブは置き場の下に生成
	void IconLoadDelegate(GameObject target_obj, ResourceData resData) {
		// Nothing is shown if the load gave no object or iconYard has since been destroyed.
		if(!resData.obj || !target_obj) {
			return;
		}
		Texture tex = resData.obj as Texture;
		if(tex != null) {
			iconTexture.mainTexture = tex;
			return;
		}
		GameObject icon = Instantiate(resData.obj) as GameObject;
		NguiSupport.SetParent(icon, target_obj.transform);
	}

	//個数 flag:表示するか
	public void NumIconSetting(int num, bool flag) {
		numIconYard.SetActive(flag);
		numLabel.LabelReplaceP1ReWrite(num);
	}

	//選択中
	public void SelectIcon(bool flag) {
		selectIconYard.SetActive(flag);
	}

	//使用中
	public void BusyIcon(bool flag) {
		BusyIconYard.SetActive(flag);
	}

	//押して引っ張る操作をON distance:ドロップになる横の移動量
	public void PressedControllOn(int distance, Action<int> drop_action, Action<int> select_action) {
		pressedDistance = distance;
		dropAction = drop_action;
		selectAction = select_action;
		isPressedControll = true;
	}

	void OnPress(bool is_down) {
		if(!isPressedControll) {
			return;
		}
		if(is_down) {
			isPress = true;
			isDrop = false;
			dragVec = Vector2.zero;
			return;
		}
		isPress = false;
		GetComponent<ScrollViewItemMove>().IsScroll = true;
		if(isDrop && dropAction != null) {
			dropAction(MyIndex);
		}
	}

	void OnDrag(Vector2 delta) {
		if(!isPressedControll || !isPress) {
			return;
		}
		dragVec += delta;
		//横に引っ張ったらスクロールを止めてドロップにする
		if(!isDrop && Mathf.Abs(dragVec.x) >= pressedDistance) {
			isDrop = true;
			GetComponent<ScrollViewItemMove>().IsScroll = false;
		}
	}

	void OnClick() {
		// isDrop is only reset on the next press, so the click that belongs to a drop touch is
		// ignored.
		if(!isPressedControll || isDrop) {
			return;
		}
		if(selectAction != null) {
			selectAction(MyIndex);
		}
	}
}
