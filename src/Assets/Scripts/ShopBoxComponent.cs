/*
 * Drives one BOX gacha entry in the shop. Init binds the master row and a select callback, and
 * UpdateComponent recomputes everything shown from the master and the user data. UpdateComponent
 * first picks the payment resource, then derives the remaining count, the button mode and the
 * number of draws the player can afford, and shows or hides buttons from these. A button press
 * records which button was pressed and hands the component to the select callback, which can read
 * btnMode, btnResource and fixBuyResouceNum.
 */
using System;
using UnityEngine;
using Brinotor;

/// <summary>
/// ショップ BOXガチャ1つ分の表示とボタン
/// </summary>
public class ShopBoxComponent : MonoBehaviour
{
	const int REMAIN_TEXT_ID = 100203;		//残り数/総数
	const int RESET_TEXT_ID = 100204;		//リセット回数/上限
	const int ITEM_BTN_TEXT_ID = 100205;	//1回分の支払い数
	const int ITEM_MAX_BTN_TEXT_ID = 100206;	//回数と支払い数

	//ボタンの状態
	public enum ButtonMode
	{
		Buy,			//引ける
		Reset,			//空：リセットできる
		SoldOutLimit,	//空：リセット上限
		SoldOutMonth,	//空：今月のリセット上限
	}

	//押されたボタン
	public enum BtttonClickState
	{
		None,
		LineUp,		//ラインナップ
		Reset,		//リセット
		Item,		//1回引く
		ItemMax,	//まとめて引く
	}

	//支払いリソース(HttpSendData_shop_BoxGacha.ResourceType と同じ番号)
	public enum ButtonResource
	{
		Point = 1,
		Item,
		Coin,
	}

	public UITexture boxImg;			//BOX画像
	public UiLabelTextId titleLabel;	//BOX名
	public UiLabelTextId remainLabel;	//残り数/総数
	public UiLabelTextId resetLabel;	//リセット回数/上限

	public UIButton lineupBtn;			//ラインナップ
	public UIButton resetBtn;			//リセット
	public UIButton itemBtn;			//1回引く
	public UiLabelTextId itemBtnLabel;	//1回分の支払い数
	public UIButton itemMaxBtn;			//まとめて引く
	public UiLabelTextId itemMaxBtnLabel;	//回数と支払い数

	public m_BoxGacha mBoxGacha { get; private set; }

	//ユーザーデータ(まだ引いていなければ空のデータ)
	public u_BoxGacha uBoxGacha
	{
		get
		{
			// UboxGacha is null before the first draw. In that case each read builds a new record
			// with only boxGachaId set, and the record is not stored, so its counts are the
			// u_BoxGacha defaults.
			u_BoxGacha ubg = mBoxGacha.UboxGacha;
			if (ubg == null)
			{
				ubg = new u_BoxGacha();
				ubg.boxGachaId = mBoxGacha.id;
			}
			return ubg;
		}
	}

	public ButtonMode btnMode { get; private set; }
	public BtttonClickState btnClickState { get; private set; }
	public ButtonResource btnResource { get; private set; }

	//支払いリソースのアイコン種類とパラメータ(アイテムID)
	public int mResouceIconKind { get; private set; }
	public int mResouceIconPrm { get; private set; }
	//1回分の支払い数
	private int mResouceVol;

	//今引ける最大回数
	public int uResourceBuyMax { get; private set; }

	//購入できるBOXか(中身が残っている)
	public bool IsBuy { get { return btnMode == ButtonMode.Buy; } }

	//押されたボタンで支払う数
	public int fixBuyResouceNum
	{
		get
		{
			// Item, or a maximum of 0, pays for one draw; every other state pays for
			// uResourceBuyMax draws. Example: with mResouceVol 300 and uResourceBuyMax 5, Item
			// costs 300 and ItemMax costs 1500.
			int num = (btnClickState == BtttonClickState.Item || uResourceBuyMax == 0) ? 1 : uResourceBuyMax;
			return mResouceVol * num;
		}
	}

	private Action<ShopBoxComponent> selectAction;
	private bool isInit = false;
	private int setImg;
	private int updateTime;		//表示を更新した時間(月末チェック用)

	/// <summary>初期化</summary>
	public void Init(m_BoxGacha mbg, Action<ShopBoxComponent> select_action)
	{
		mBoxGacha = mbg;
		selectAction = select_action;
		// Resetting setImg makes UpdateComponent load the image again when this component is
		// reused for another row, unless the new ImgId is 0.
		setImg = 0;

		// The button handlers are added only once, so calling Init again on a reused component
		// does not stack click events.
		if (!isInit)
		{
			isInit = true;
			EventDelegate.Add(lineupBtn.onClick, LineUpDelegate);
			EventDelegate.Add(resetBtn.onClick, ResetDelegate);
			EventDelegate.Add(itemBtn.onClick, ItemDelegate);
			EventDelegate.Add(itemMaxBtn.onClick, ItemMaxDelegate);
		}

		titleLabel.SetTextId(mBoxGacha.textId);
		remainLabel.SetTextId(REMAIN_TEXT_ID);
		resetLabel.SetTextId(RESET_TEXT_ID);
		itemBtnLabel.SetTextId(ITEM_BTN_TEXT_ID);
		itemMaxBtnLabel.SetTextId(ITEM_MAX_BTN_TEXT_ID);
		UpdateComponent();
	}

	/// <summary>ユーザーデータから表示を更新</summary>
	public void UpdateComponent()
	{
		updateTime = KotodamaDataManager.nowTime;

		// This must run before the draw count below, which reads mResouceVol and the icon kind set
		// here.
		ResourceSetting();

		//残り数
		int total = mBoxGacha.TotalNum;
		// Example: total 100 with 30 already drawn leaves remain at 70.
		int remain = total - uBoxGacha.TotalNum;
		remainLabel.LabelReplaceP1ReWrite(remain);
		remainLabel.LabelReplaceP2(total);
		resetLabel.LabelReplaceP1ReWrite(uBoxGacha.ResetNum);
		resetLabel.LabelReplaceP2(mBoxGacha.resetNum);

		//ボタンの状態
		if (remain > 0)
		{
			btnMode = ButtonMode.Buy;
		}
		else if (mBoxGacha.resetKind != (int)m_BoxGacha.ResetKind.NONE && uBoxGacha.ResetNum < mBoxGacha.resetNum)
		{
			// The box is empty but resets are left: the reset kind is anything but NONE and the
			// used count is below the master limit.
			btnMode = ButtonMode.Reset;
		}
		else if (mBoxGacha.resetKind == (int)m_BoxGacha.ResetKind.MONTHLY)
		{
			// The box is empty with no resets left under a monthly reset kind; every other empty
			// case becomes SoldOutLimit.
			btnMode = ButtonMode.SoldOutMonth;
		}
		else
		{
			btnMode = ButtonMode.SoldOutLimit;
		}

		//引ける回数
		int num = remain;
		// With a cost of 0 the count is the remaining number. Example: 1000 owned at 300 per draw
		// gives 3, which is then capped by remain, and by outLimit when outLimit is above 0.
		if (mResouceVol > 0)
		{
			num = KotodamaIconKind.IconNum(mResouceIconKind, mResouceIconPrm) / mResouceVol;
		}
		if (num > remain) num = remain;
		if (mBoxGacha.outLimit > 0 && num > mBoxGacha.outLimit) num = mBoxGacha.outLimit;
		uResourceBuyMax = num;

		//ボタン
		resetBtn.gameObject.SetActive(!IsBuy);
		itemBtn.gameObject.SetActive(IsBuy);
		// The bulk button appears only when more than one draw is affordable.
		itemMaxBtn.gameObject.SetActive(IsBuy && uResourceBuyMax > 1);

		ShopBoxComponentButton.Kind2Sprite(itemBtn, mResouceIconKind);
		ShopBoxComponentButton.Kind2Sprite(itemMaxBtn, mResouceIconKind);
		itemBtnLabel.LabelReplaceP1ReWrite(mResouceVol);
		itemMaxBtnLabel.LabelReplaceP1ReWrite(uResourceBuyMax);
		itemMaxBtnLabel.LabelReplaceP2(mResouceVol * uResourceBuyMax);

		//BOX画像(期間や初回で変わる)
		if (mBoxGacha.ImgId != setImg)
		{
			// The image is loaded again only when the image id changes. The load finishes later,
			// so the delegate checks that the target still exists.
			setImg = mBoxGacha.ImgId;
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
				KotodamaCommon.BoxGachaImgName(setImg), ImgLoadAsyncDelegete, boxImg.gameObject, CacheLevel.Normal);
		}
	}

	//支払いリソース：アイテムが足りればアイテム、次にポイント、次にコイン
	void ResourceSetting()
	{
		// The item is available only when an item is set and the owned count covers one draw.
		bool item_ok = mBoxGacha.itemId != 0 &&
			KotodamaIconKind.IconNum((int)KotodamaIconKind.IconKind.Item, mBoxGacha.itemId) >= mBoxGacha.itemVol;

		// The item is still chosen when it is short if neither points nor coins are configured.
		// Otherwise a nonzero pointKind wins, and coins are the fallback, even when coinVol is 0.
		if (mBoxGacha.itemId != 0 && (item_ok || (mBoxGacha.pointKind == 0 && mBoxGacha.coinVol == 0)))
		{
			btnResource = ButtonResource.Item;
			mResouceIconKind = (int)KotodamaIconKind.IconKind.Item;
			mResouceIconPrm = mBoxGacha.itemId;
			mResouceVol = mBoxGacha.itemVol;
		}
		else if (mBoxGacha.pointKind != 0)
		{
			btnResource = ButtonResource.Point;
			// pointKind is used directly as the icon kind.
			mResouceIconKind = mBoxGacha.pointKind;
			mResouceIconPrm = 0;
			mResouceVol = mBoxGacha.pointVol;
		}
		else
		{
			btnResource = ButtonResource.Coin;
			mResouceIconKind = (int)KotodamaIconKind.IconKind.Coin;
			mResouceIconPrm = 0;
			mResouceVol = mBoxGacha.coinVol;
		}
	}

	/// <summary>表示してから月をまたいだ(月末リセットのBOXは中身が変わっている)</summary>
	public bool MonthlyOverError()
	{
		if (mBoxGacha.resetKind != (int)m_BoxGacha.ResetKind.MONTHLY) return false;

		// Both times are converted to local time, so the month boundary is the device's local
		// month.
		DateTime now = CommonUtil.ut2dt(KotodamaDataManager.nowTime);
		DateTime disp = CommonUtil.ut2dt(updateTime);
		if (now.Year == disp.Year && now.Month == disp.Month) return false;
		return true;
	}

	void ButtonClick(BtttonClickState state)
	{
		// The state is set before the callback runs, so the receiver can read which button was
		// pressed.
		btnClickState = state;
		if (selectAction != null) selectAction(this);
	}

	void LineUpDelegate() { ButtonClick(BtttonClickState.LineUp); }
	void ResetDelegate() { ButtonClick(BtttonClickState.Reset); }
	void ItemDelegate() { ButtonClick(BtttonClickState.Item); }
	void ItemMaxDelegate() { ButtonClick(BtttonClickState.ItemMax); }

	void ImgLoadAsyncDelegete(GameObject target_obj, ResourceData resData)
	{
		// Nothing is set if the load returned no object or the target was destroyed while loading.
		if (resData.obj && target_obj)
		{
			target_obj.GetComponent<UITexture>().mainTexture = resData.obj as Texture;
		}
	}
}
