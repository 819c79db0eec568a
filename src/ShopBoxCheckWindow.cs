/*
 * Configures one confirmation dialog for the shop box: each public method fills the resource
 * before/after block from a ShopBoxComponent and picks a one- or two-button layout by text id.
 * BuyCheck and ChargeCheck store a callback that the OK button runs once; the error and sold-out
 * variants leave the stored callback as it is.
 */
using UnityEngine;
using Brinotor;

public class ShopBoxCheckWindow : MonoBehaviour {
	
	private System.Action fixAction;
	
	public UiLabelTextId titleLbl;
	public UiLabelTextId infoLbl;
	
	public GameObject resouceObj;
	public GameObject iconYard;
	public UiLabelTextId itemNameLabel;
	public UiLabelTextId beforeNumLabel;
	public UiLabelTextId afterNumLabel;
	
	public GameObject Button1Obj;
	public UiLabelTextId btn1Lbl;
	
	public GameObject Button2Obj;
	public UiLabelTextId btn2Lbl1;
	public UiLabelTextId btn2Lbl2;
	public UIButton okBtn;
	
	void Awake ()
	{
		EventDelegate.Add (okBtn.onClick, FixButtonDelegate);
	}
	
	/// <summary>
	/// Clears the action after running it, so further presses do nothing until a new one is set.
	/// </summary>
	private void FixButtonDelegate()
	{
		if (fixAction != null)
		{
			fixAction();
			fixAction = null;
		}
	}
	
	/// <summary>
	/// The resource block is shown only for a purchase; after is before minus the fixed cost, e.g.
	/// 100 held and a cost of 30 show 100 and 70. The OK button sprite is also switched to match
	/// the resource kind.
	/// </summary>
	private void SetResourceBeforeAfter( ShopBoxComponent sbc )
	{
		resouceObj.SetActive(sbc.IsBuy);
		
		if (!sbc.IsBuy)
		{
			return;
		}
		
		KotodamaIconKind.IconSet(iconYard, KotodamaIconKind.IconName(sbc.mResouceIconKind, sbc.mResouceIconPrm, 0));
		itemNameLabel.SetLabel();
		itemNameLabel.SetLabelText(KotodamaIconKind.Text(sbc.mResouceIconKind, sbc.mResouceIconPrm, 0));
		
		int before = KotodamaIconKind.IconNum(sbc.mResouceIconKind, sbc.mResouceIconPrm);
		int after = before - (int)sbc.fixBuyResouceNum;
		
		beforeNumLabel.SetLabelText(before.ToString());
		afterNumLabel.SetLabelText(after.ToString());
		
		ShopBoxComponentButton.Kind2Sprite(okBtn, sbc.mResouceIconKind);
	}
	
	/// <summary>
	/// Columns 1 and 2 of the text entry fill the title and info, column 3 the single button.
	/// </summary>
	private void ButtonSingleSetting( int text_id )
	{
		Button1Obj.SetActive(true);
		Button2Obj.SetActive(false);
		
		titleLbl.SetText(text_id, 1);
		infoLbl.SetText(text_id, 2);
		
		btn1Lbl.SetText(text_id, 3);
	}
	
	/// <summary>
	/// As ButtonSingleSetting, with columns 3 and 4 on the two buttons.
	/// </summary>
	private void ButtonDoubleSetting( int text_id )
	{
		Button1Obj.SetActive(false);
		Button2Obj.SetActive(true);
		
		titleLbl.SetText(text_id, 1);
		infoLbl.SetText(text_id, 2);
		
		btn2Lbl1.SetText(text_id, 3);
		btn2Lbl2.SetText(text_id, 4);
	}
	
	public void BuyCheck( ShopBoxComponent sbc, System.Action fix_action )
	{
		fixAction = fix_action;
		
		SetResourceBeforeAfter( sbc );
		
		ButtonDoubleSetting(50359030);
		
		// Info placeholders: column 1 of the box's text entry, the master TotalNum minus the
		// user's, and the master TotalNum; e.g. totals of 50 and 12 give 38 and 50.
		infoLbl.LabelReplaceP1ReWrite( AllCsvList.instance.GetText(sbc.mBoxGacha.textId, 1) );
		infoLbl.LabelReplaceP2( sbc.mBoxGacha.TotalNum - sbc.uBoxGacha.TotalNum );
		infoLbl.LabelReplaceP3( sbc.mBoxGacha.TotalNum );
	}
	
	public void ChargeCheck( ShopBoxComponent sbc, System.Action fix_action )
	{
		fixAction = fix_action;
		
		SetResourceBeforeAfter( sbc );
		
		ButtonDoubleSetting( 50359012 );
		
	}
	
	public void BuyError( ShopBoxComponent sbc)
	{
		SetResourceBeforeAfter( sbc );
		
		ButtonSingleSetting( 50359013 );
		
		infoLbl.LabelReplaceP1ReWrite( KotodamaIconKind.Text(sbc.mResouceIconKind, sbc.mResouceIconPrm, 0) );
	}
	
	public void SoldOutLimit( ShopBoxComponent sbc)
	{
		SetResourceBeforeAfter( sbc );
		
		ButtonSingleSetting( 50359014 );
	}
	
	public void SoldOutMonth(ShopBoxComponent sbc)
	{
		SetResourceBeforeAfter( sbc );
		
		ButtonSingleSetting( 50359019 );
		
	}
	
	public void TimeLimit( ShopBoxComponent sbc)
	{
		SetResourceBeforeAfter( sbc );
		
		ButtonSingleSetting( 50359016 );
		// Hidden after SetResourceBeforeAfter, so the block never shows in this case, even on a
		// purchase.
		resouceObj.SetActive(false);
	}
	
}
