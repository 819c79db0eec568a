/*
 * Fills a reward result panel for either an item or a point reward. The item overload prepares an
 * ItemWork from the item's id and count, then sets the icons, name, count and summary text from
 * it. The point overload takes the point's kind and volume through KotodamaIconKind instead.
 * Points of kind 4 switch to a second list that shows stamina before and after the reward, and
 * other kinds use the first list. Each icon and label is set only when assigned, but the two list
 * objects are used on the point path without a check.
 */
using UnityEngine;

/// <summary>アイテムの獲得結果</summary>
public class RewardItem : MonoBehaviour {
	/// <summary>
	/// Each overload fills only its own field, so the other keeps whatever an earlier call stored.
	/// </summary>
	private u_Item uItem;			// アイテム
	private u_Point uPoint;			// ポイント

	// リスト
	public GameObject rewardList;
	public GameObject rewardList2;

	// アイコン
	public GameObject iconBaseObj;
	public GameObject s_iconBaseObj;

	// アイテム名
	public UiLabelTextId rewardTypeLabel;
	public UiLabelTextId rewardParamLabel;
	public UiLabelTextId rewardShowLabel;

	// アイコン
	public GameObject s_iconBaseObj2;

	// アイテム名
	public UiLabelTextId rewardTypeLabel2;
	public UiLabelTextId rewardBefore;
	public UiLabelTextId rewardAfter;

	// アイテム
	private ItemWork itemWork = new ItemWork();

	#region  引数

	/// <summary>獲得結果に表示するアイテムをセット</summary>
	public void SetReward (u_Item _uItem) {
		if (_uItem == null)
			return;

		// 代入
		uItem = _uItem;

		// itemWork must be prepared before Init reads its icon name, name id and count.
		itemWork.InitItemId( uItem.itemId, uItem.num );

		// 初期化
		this.Init();
	}

	/// <summary>獲得結果に表示するポイントをセット</summary>
	public void SetReward (u_Point _uPoint) {
		if (_uPoint == null)
			return;

		// 代入
		uPoint = _uPoint;

		// 初期化
		this.InitPoint();
	}
	#endregion

	/// <summary>基礎初期化</summary>
	private void Init() {
		if (uItem == null)
			return;

		// アイコン
		if (iconBaseObj) {
			KotodamaIconKind.IconSet(iconBaseObj, itemWork.GetIconName);
		}
		// アイコン
		if ( s_iconBaseObj ) {
			KotodamaIconKind.IconSet( s_iconBaseObj, itemWork.GetIconName );
		}

		// アイテム名
		if (rewardTypeLabel) {
			rewardTypeLabel.SetTextId( itemWork.GetItemName );
		}
		// アイテム量
		if (rewardParamLabel) {
			rewardParamLabel.SetLabelText(itemWork.itemNum.ToString());
		}
		// 報酬値
		if (rewardShowLabel) {
			rewardShowLabel.SetTextId(50365000);
			// The placeholder text is resolved through rewardTypeLabel from the item's name id
			// with argument 1.
			rewardShowLabel.LabelReplaceP1ReWrite(rewardTypeLabel.GetTextString(itemWork.GetItemName, 1));
		}
	}

	/// <summary>基礎初期化</summary>
	private void InitPoint() {
		if (uPoint == null)
			return;

		// アイコン
		if (iconBaseObj) {
			KotodamaIconKind.IconSet(iconBaseObj, KotodamaIconKind.IconName(uPoint.kind, 0, uPoint.vol));
		}

		// LP回復
		if (uPoint.kind == 4) {

			// リスト
			rewardList.SetActive(false);
			// Kind 4 hides the first list and shows the before/after panel.
			rewardList2.SetActive(true);

			// アイコン
			if ( s_iconBaseObj2 ) {
				KotodamaIconKind.IconSet( s_iconBaseObj2, KotodamaIconKind.IconName( uPoint.kind, 0, uPoint.vol ) );
			}

			// アイテム名
			if (rewardTypeLabel2) {
				rewardTypeLabel2.SetLabelText(KotodamaIconKind.Text(uPoint.kind, 0, uPoint.vol));
			}
			// アイテム量
			int rLp = KotodamaDataManager.stamina - uPoint.vol;
			// The before value is current stamina minus the gained volume, e.g. stamina 50 and
			// volume 20 show 30 then 50.
			if (rewardBefore) {
				rewardBefore.SetLabelText(rLp.ToString());
			}
			if (rewardAfter) {
				rewardAfter.SetLabelText(KotodamaDataManager.stamina.ToString());
			}
			// 報酬値
			if (rewardShowLabel) {
				rewardShowLabel.SetTextId(50365017);
			}

		} else {

			// リスト
			rewardList.SetActive(true);
			// Every other kind shows the first list with the name, volume and summary text.
			rewardList2.SetActive(false);

			// アイコン
			if ( s_iconBaseObj ) {
				KotodamaIconKind.IconSet( s_iconBaseObj, KotodamaIconKind.IconName( uPoint.kind, 0, uPoint.vol ) );
			}

			// アイテム名
			if (rewardTypeLabel) {
				rewardTypeLabel.SetLabelText(KotodamaIconKind.Text(uPoint.kind, 0, uPoint.vol));
			}
			// アイテム量
			if (rewardParamLabel) {
				rewardParamLabel.SetLabelText(uPoint.vol.ToString());
			}
			// 報酬値
			if (rewardShowLabel) {
				rewardShowLabel.SetTextId(50365000);
				rewardShowLabel.LabelReplaceP1ReWrite(KotodamaIconKind.Text(uPoint.kind, 0, uPoint.vol));
			}
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
