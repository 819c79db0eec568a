/*
 * One NGUI row for an ability, with a label, a grade icon and an optional rate label. It has
 * separate states for a filled slot, an empty slot and a hidden row.
 */
using UnityEngine;
using UniLinq;

public class AbilityItem : MonoBehaviour 
{
	//--------------------------------------------------------------
	public UiLabelTextId AbilityLabel;
	public UiLabelTextId RateLabel;
	public UISprite	IconSpr;




	//--------------------------------------------------------------
	public void SetItem(m_Ability ma)
	{
		// A null ability falls back to the empty-slot display rather than hiding the row.
		if( ma == null  )
		{
			NotItem();
			return ;
		}
		// Reactivates a row that DispOff hid earlier.
		gameObject.SetActive(true);
		if( AbilityLabel )
		{
			AbilityLabel.SetLabelText(Ability.GetText(ma));
		}
		if( IconSpr )
		{
			// The grade is zero-padded to four digits, so grade 3 selects the sprite
			// "AbilityGrade0003".
			string n = "AbilityGrade" + string.Format("{0:0000}",ma.grade);
			IconSpr.enabled = true;
			IconSpr.spriteName = n;
		}
		

	}
	
	//--------------------------------------------------------------
	public void SetItem(int ability_id)
	{
		m_Ability ma = Ability.GetMasterAbility(ability_id);
		SetItem(ma);
	}
	
	//--------------------------------------------------------------
	public void NotItem()
	{	
		// The row stays visible; the icon is hidden and the label gets a fixed text id.
		gameObject.SetActive(true);
		if(IconSpr)
		{
			IconSpr.enabled = false;
		}
		if(AbilityLabel )
		{
			AbilityLabel.SetTextId(50200017);
		}
	}
	
	//--------------------------------------------------------------
	public void DispOff()
	{
		gameObject.SetActive(false);
	}
	
	//--------------------------------------------------------------
	public void SetRateLabel(float rate)
	{
		if( RateLabel)
		{
			// Always shown with two decimals, so 12.5 appears as "12.50".
			RateLabel.LabelReplaceP1ReWrite(rate.ToString("0.00"));
		}
	}

	//--------------------------------------------------------------
	public void SetNoRateLabel(int text_id, int no = 1)
	{
		if( RateLabel)
		{
			RateLabel.SetText(text_id, no);
		}
	}
}
