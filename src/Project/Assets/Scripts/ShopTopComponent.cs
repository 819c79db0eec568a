/*
 * Sets up one shop top button. Init stores the category and callback and hooks onClick so a click
 * hands the stored category back. It also shows the matching mark and sets the title and info from
 * columns 1 and 2 of text 59000010 plus the category value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

public class ShopTopComponent : MonoBehaviour {

	const int SHOP_TOP_TEXT_ID = 59000010;
	public UiLabelTextId titleLabel;
	public UiLabelTextId infoLabel;
	public GameObject newIcon;
	public GameObject limitIcon;
	
	public List<GameObject> markList = new List<GameObject>();
	
	ShopProgress.ShopCategory myCategory;
	Action<ShopProgress.ShopCategory> clickAction;
	
	void ButtonClickDelegate(){
		if(clickAction!=null) clickAction(myCategory);
	}
	public void Init(ShopProgress.ShopCategory categ, bool new_flag, Action<ShopProgress.ShopCategory> click_action)
	{
		myCategory = categ;
		clickAction = click_action;
		UIButton btn = base.GetComponent<UIButton>();
		EventDelegate.Add(btn.onClick,ButtonClickDelegate);
		
		int text_head = SHOP_TOP_TEXT_ID + (int)categ;
		
		// Shows the mark at index category-1, so sCrystal (2) shows entry 1; Top leaves every mark
		// hidden.
		int my_mark = (int)categ -1;
		int n = 0;
		foreach(GameObject go in markList){
			go.SetActive(n==my_mark?true:false);
			n++;
		}
		
		titleLabel.SetText(text_head,1);
		infoLabel.SetText(text_head,2);
		newIcon.SetActive(new_flag);
	}
	
}
