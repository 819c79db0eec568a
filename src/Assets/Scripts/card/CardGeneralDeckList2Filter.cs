/*
 * Drives the refine-and-sort window for the card list shown by changeCvCtrl. On/off buttons for
 * rarity, cost, sort order, type and attribute, plus a program popup, decide which cards from
 * KotodamaCommon.myCardDeck.OtherNowDeckCardList() are kept and in what order. InitFilter must run
 * first: it stores the update callback, wires every button and popup event, fills popProgramDict
 * and then calls LoadFilter, which restores saved button states from an encrypted file. Type and
 * attribute toggles and popup changes rebuild the list through MakeList at once, while rarity,
 * cost and sort toggles take effect when the OK button calls MakeList. OnDestroy writes the states
 * back through SaveFilter when CheckChanges finds a difference.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Brinotor;

public class CardGeneralDeckList2Filter : MonoBehaviour {
	const string ACTIVE_UR_BOOL = "ActiveUR_bool";
	/// <summary>
	/// Part of the save file name, so changing it makes LoadFilter look for a different file and
	/// fall back to the defaults instead of reading earlier saved settings.
	/// </summary>
	const string CSF_VER = "5";
	const string CARD_SORT_FILTER_FILE = "cardsortfilter_ver2_" + CSF_VER;

	/// <summary>
	/// Indices into rareOnOffBtnList; index 0 is the all button, and the buttons in the list must
	/// follow this order because MakeList and RareOnOffAction address them by these numbers.
	/// </summary>
	const int RARITY_ALL = 0;
	const int RARITY_N = 1;
	const int RARITY_HN = 2;
	const int RARITY_R = 3;
	const int RARITY_SR = 4;
	const int RARITY_UR = 5;

	/// <summary>
	/// Indices into costOnOffBtnList, with index 0 as the all button, so the button list order must
	/// match.
	/// </summary>
	const int COST_ALL = 0;
	const int COST_1 = 1;
	const int COST_2 = 2;
	const int COST_3 = 3;
	const int COST_4 = 4;
	const int COST_5 = 5;
	const int COST_6 = 6;
	const int COST_7 = 7;
	const int COST_8 = 8;

	/// <summary>
	/// Indices into sortOnOffBtnList, read by GetSortMode and GetSortOrder.
	/// </summary>
	const int SORT_RARITY_ASC = 0;
	const int SORT_RARITY_DESC = 1;
	const int SORT_COST_ASC = 2;
	const int SORT_COST_DESC = 3;
	const int SORT_PROGRAM_ASC = 4;
	const int SORT_PROGRAM_DESC = 5;

	/// <summary>
	/// Indices into typeOnOffBtnList, each tied to one CharaType in MakeList.
	/// </summary>
	const int TYPE_1 = 0;
	const int TYPE_2 = 1;
	const int TYPE_3 = 2;
	const int TYPE_4 = 3;
	const int TYPE_5 = 4;
	const int TYPE_6 = 5;
	const int TYPE_7 = 6;
	const int TYPE_8 = 7;

	/// <summary>
	/// Indices into attrOnOffBtnList, each tied to one CardBase.Attribute in MakeList.
	/// </summary>
	const int ATTR_R = 0;
	const int ATTR_G = 1;
	const int ATTR_B = 2;
	const int ATTR_A = 3;

	/// <summary>
	/// Persisted state: boolList holds every toggle flattened in the order rarity, cost, sort,
	/// type, attribute, and orderProgramPopupValue holds the popup's dictionary value rather than
	/// its display key. IsInit stays false until boolList has entries, from a save or a loaded
	/// file.
	/// </summary>
	class SaveFilterWork
	{
		public int orderProgramPopupValue = 0;
		public List<bool> boolList = new List<bool>();
		public bool IsInit
		{
			get
			{
				return boolList.Count > 0;
			}
		}
	}
	SaveFilterWork sfWork = new SaveFilterWork();
	
	public CardViewControll changeCvCtrl;
	public UIButton filterWindowOpenBtn, filterWindowOkBtn;
	public WindowController cardSortRefineWindow;
	public GameObject infoOnTab01Obj, infoOnTab02Obj, infoOnTab03Obj;
	public List<UIButton> tab01OnBtnList = new List<UIButton>();
	public List<UIButton> tab02OnBtnList = new List<UIButton>();
	public List<UIButton> tab03OnBtnList = new List<UIButton>();
	public List<UIButtonOnOff> rareOnOffBtnList = new List<UIButtonOnOff>();
	public List<UIButtonOnOff> costOnOffBtnList = new List<UIButtonOnOff>();
	public List<UIButtonOnOff> sortOnOffBtnList = new List<UIButtonOnOff>();
	public List<UIButtonOnOff> typeOnOffBtnList = new List<UIButtonOnOff>();
	public List<UIButtonOnOff> attrOnOffBtnList = new List<UIButtonOnOff>();
	public UIScrollablePopupList orderProgramPopup;
	private Dictionary<string, int> popProgramDict = new Dictionary<string, int>();

	/// <summary>
	/// Returns true when the current button states or popup value differ from sfWork, which decides
	/// whether SaveFilter writes the file.
	/// </summary>
	private bool CheckChanges()
	{
		// A popup value that is not a key of popProgramDict means the popup has not been filled
		// yet; reporting no change keeps SaveFilter from indexing popProgramDict with that value.
		if (!popProgramDict.ContainsKey(orderProgramPopup.value))
		{
			return false;
		}
		// Nothing stored yet, so any state counts as a change and the first save always writes.
		if (!sfWork.IsInit)
		{
			return true;
		}

		if (sfWork.orderProgramPopupValue != popProgramDict[orderProgramPopup.value])
		{
			return true;
		}

		// Flattened in the same order SaveFilter stores, so index i of boolList refers to the same
		// button.
		int i = 0;
		List<UIButtonOnOff> list = new List<UIButtonOnOff>();
		list.AddRange(rareOnOffBtnList);
		list.AddRange(costOnOffBtnList);
		list.AddRange(sortOnOffBtnList);
		list.AddRange(typeOnOffBtnList);
		list.AddRange(attrOnOffBtnList);
		foreach (UIButtonOnOff item in list)
		{
			if (item.IsOnActive != sfWork.boolList[i])
			{
				return true;
			}
			i++;
		}

		return false;
	}

	void SaveFilter()
	{
		if (!CheckChanges())
		{
			Debug.Log("更新なし !!");
			return;
		}

		Debug.Log("save csfSetting2 更新!!" + CARD_SORT_FILTER_FILE);
		sfWork.boolList.Clear();
		int i = 0;
		List<UIButtonOnOff> list = new List<UIButtonOnOff>();
		list.AddRange(rareOnOffBtnList);
		list.AddRange(costOnOffBtnList);
		list.AddRange(sortOnOffBtnList);
		list.AddRange(typeOnOffBtnList);
		list.AddRange(attrOnOffBtnList);
		foreach (UIButtonOnOff item in list)
		{
			sfWork.boolList.Add(item.IsOnActive);
			i++;
		}

		// Stores the int value, not the display key, so LoadFilter reverses it by searching
		// popProgramDict for the key with that value.
		sfWork.orderProgramPopupValue = popProgramDict[orderProgramPopup.value];


		// Written only when CheckChanges reported a difference, so unchanged settings leave the
		// file as it is.
		KotodamaFileManager.writeEncFile(sfWork, "data", CARD_SORT_FILTER_FILE);
	}

	void LoadFilter()
	{
		// A null result means no file was found under the current name, and the defaults below
		// apply.
		sfWork = KotodamaFileManager.readEncFile<SaveFilterWork>("data", CARD_SORT_FILTER_FILE);
		if (sfWork == null)
		{
			Debug.Log("sfWork == null" + CARD_SORT_FILTER_FILE);
			//データがない、再設定
			sfWork = new SaveFilterWork();
			//デフォルト設定は星の数が多い順にして置きたいことからSortアクションを実行させておく
			sortOnOffBtnList[SORT_RARITY_DESC].SwitchOnActive();
		}
		else
		{
			// i runs through boolList across all five groups in the order SaveFilter wrote them.
			// Rarity, cost and sort buttons are turned on with SwitchOnActive but off with
			// ChangeActive(false), while type and attribute buttons are set directly with
			// ChangeActive.
			int i = 0;
			foreach (UIButtonOnOff item in rareOnOffBtnList)
			{
				if (sfWork.boolList[i])
				{
					item.SwitchOnActive();
				}
				else
				{
					item.ChangeActive(false);
				}
				i++;
			}
			foreach (UIButtonOnOff item in costOnOffBtnList)
			{
				if (sfWork.boolList[i])
				{
					item.SwitchOnActive();
				}
				else
				{
					item.ChangeActive(false);
				}
				i++;
			}
			foreach (UIButtonOnOff item in sortOnOffBtnList)
			{
				if (sfWork.boolList[i])
				{
					item.SwitchOnActive();
				}
				else
				{
					item.ChangeActive(false);
				}
				i++;
			}

			foreach (UIButtonOnOff item in typeOnOffBtnList)
			{
				item.ChangeActive(sfWork.boolList[i]);
				i++;
			}
			foreach (UIButtonOnOff item in attrOnOffBtnList)
			{
				item.ChangeActive(sfWork.boolList[i]);
				i++;
			}

			// Finds the display key whose value equals the saved one; if none matches, the popup
			// keeps its current value.
			foreach (var item in popProgramDict)
			{
				if (item.Value == sfWork.orderProgramPopupValue)
				{
					orderProgramPopup.value = item.Key;
					break;
				}
			}

			//update
			MakeList();

			Debug.Log("sfWork == Loaded");
		}

		//cancel click se (filter)
		KotodamaSound.CancelSE();
	}

	/// <summary>
	/// Saving happens only here, so settings changed during the scene are written when this
	/// component is destroyed.
	/// </summary>
	void OnDestroy()
	{
		Debug.Log("OnDestroy");
		SaveFilter();
	}


	System.Action<int, int> UpdateAction;
	public void InitFilter(System.Action<int, int> update_action)
	{
		UpdateAction = update_action;

		//オンボタンの動作を共通化
		//ウィンドウオープン、クローズボタン
		EventDelegate.Add(filterWindowOpenBtn.onClick, FilterWindwOpen);
		EventDelegate.Add(filterWindowOkBtn.onClick, FilterWindwOkDelegate);

		foreach (UIButton item in tab01OnBtnList)
		{
			EventDelegate.Add(item.onClick, Tab01OnDelegate);
		}
		foreach (UIButton item in tab02OnBtnList)
		{
			EventDelegate.Add(item.onClick, Tab02OnDelegate);
		}
		foreach (UIButton item in tab03OnBtnList)
		{
			EventDelegate.Add(item.onClick, Tab03OnDelegate);
		}


		// Each button gets its position as an index, which the callbacks compare with the RARITY_,
		// COST_ and SORT_ constants.
		int sort_no = 0;
		foreach (UIButtonOnOff item in rareOnOffBtnList)
		{
			item.SetActionIndex(sort_no, RareOnOffAction);
			sort_no++;
		}
		sort_no = 0;
		foreach (UIButtonOnOff item in costOnOffBtnList)
		{
			item.SetActionIndex(sort_no, CostOnOffAction);
			sort_no++;
		}
		sort_no = 0;
		foreach (UIButtonOnOff item in sortOnOffBtnList)
		{
			item.SetActionIndex(sort_no, SortOnOffAction);
			sort_no++;
		}

		sort_no = 0;
		// Type and attribute buttons need no index, since any change just rebuilds the whole list.
		foreach (UIButtonOnOff item in typeOnOffBtnList)
		{
			item.SetAction(TypeAttrBtnUpdate);
		}

		//属性
		foreach (UIButtonOnOff item in attrOnOffBtnList)
		{
			item.SetAction(TypeAttrBtnUpdate);
		}
		
		
		//ポップアップ設定
		popProgramDict = CardProgramListMaker.MakePgDict(true);
		orderProgramPopup.items = popProgramDict.Keys.ToList();
		EventDelegate.Add(orderProgramPopup.gameObject.GetComponent<UIButton>().onClick, popLiseEvent);
		EventDelegate.Add(orderProgramPopup.onChange, popLiseEvent2);

		// チュートリアル中はフィルター設定をしない
	    if( TutorialSystem.TutorialFlag )
	    {
	        // During the tutorial every filter control gets a TutorialButtonSet component, and
	        // rarity-descending sort is switched on.
	        var tutorialList = new List<GameObject>();
	        tutorialList.Add( filterWindowOpenBtn.gameObject );
	        tutorialList.Add( filterWindowOkBtn.gameObject );
	        
	        foreach( var item in tab01OnBtnList )
	        {
	            tutorialList.Add( item.gameObject );
	        }
	        foreach( var item in tab02OnBtnList )
	        {
	            tutorialList.Add( item.gameObject );
	        }
	        foreach( var item in tab03OnBtnList )
	        {
	            tutorialList.Add( item.gameObject );
	        }
	        
	        foreach( var item in typeOnOffBtnList )
	        {
	            tutorialList.Add( item.OnObj );
	            tutorialList.Add( item.OffObj );
	        }
	        //属性
	        foreach( var item in attrOnOffBtnList )
	        {
	            tutorialList.Add( item.OnObj );
	            tutorialList.Add( item.OffObj );
	        }
	        
	        tutorialList.Add(orderProgramPopup.gameObject);
	        
	        foreach( var item in tutorialList )
	        {
	            item.AddComponent<TutorialButtonSet>();
	        }
	        
            sortOnOffBtnList[SORT_RARITY_DESC].SwitchOnActive();
        }
		
		LoadFilter();
	}


	void popLiseEvent()
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
	}

	/// <summary>
	/// Ignores popup values that are not keys of popProgramDict, so MakeList only runs for a known
	/// program.
	/// </summary>
	void popLiseEvent2()
	{
		if(popProgramDict.ContainsKey(orderProgramPopup.value))
		{
			KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
			MakeList();
		}
	}

	void Tab01OnDelegate()
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		infoOnTab01Obj.SetActive(true);
		infoOnTab02Obj.SetActive(false);
		infoOnTab03Obj.SetActive(false);
	}
	void Tab02OnDelegate()
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		infoOnTab01Obj.SetActive(false);
		infoOnTab02Obj.SetActive(true);
		infoOnTab03Obj.SetActive(false);
	}
	void Tab03OnDelegate()
	{
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		infoOnTab01Obj.SetActive(false);
		infoOnTab02Obj.SetActive(false);
		infoOnTab03Obj.SetActive(true);
	}

	//window開ける
	void FilterWindwOpen()
	{
		// The window's ACTIVE_UR_BOOL flag is true only if some m_Serif master record has rarity
		// 7.
		bool ActiveUR_bool = KotodamaDataManager.getMst<m_Serif>().Any(p => p.rarity == 7);
		cardSortRefineWindow.SetBoolNoCheck(ACTIVE_UR_BOOL, ActiveUR_bool);

		cardSortRefineWindow.Open();
	}

	void FilterWindwOkDelegate()
	{
		cardSortRefineWindow.Close();
		MakeList();
	}


	/// <summary>
	/// Keeps the all button at index 0 in step with the individual ones. Toggling all sets every
	/// button, itself included, to flag. Turning one off clears all; turning one on sets all only
	/// if every button from index 1 up is on, e.g. N, HN, R and SR on and UR switched on gives
	/// check true and all on.
	/// </summary>
	void RareOnOffAction(int idx, bool flag)
	{
		if (idx == RARITY_ALL)
		{
			foreach (UIButtonOnOff item in rareOnOffBtnList)
			{
				item.ChangeActive(flag);
			}
		}
		else
		{
			if (!flag)
			{
				rareOnOffBtnList[RARITY_ALL].ChangeActive(false);
			}
			else
			{
				bool check = true;
				for (int i = 1; i < rareOnOffBtnList.Count; i++)
				{
					if (!rareOnOffBtnList[i].IsOnActive)
					{
						check = false;
					}
				}
				rareOnOffBtnList[RARITY_ALL].ChangeActive(check);
			}
		}
	}

	/// <summary>
	/// Same all-button logic as RareOnOffAction, applied to the cost buttons.
	/// </summary>
	void CostOnOffAction(int idx, bool flag)
	{
		if (idx == COST_ALL)
		{
			foreach (UIButtonOnOff item in costOnOffBtnList)
			{
				item.ChangeActive(flag);
			}
		}
		else
		{
			if (!flag)
			{
				costOnOffBtnList[COST_ALL].ChangeActive(false);
			}
			else
			{
				bool check = true;
				for (int i = 1; i < costOnOffBtnList.Count; i++)
				{
					if (!costOnOffBtnList[i].IsOnActive)
					{
						check = false;
					}
				}
				costOnOffBtnList[COST_ALL].ChangeActive(check);
			}
		}
	}

	/// <summary>
	/// Makes the sort buttons act like radio buttons: switching one on turns the others off.
	/// Switching one off changes nothing, so all can end up off, and GetSortMode and GetSortOrder
	/// then fall back to Program and Asc.
	/// </summary>
	void SortOnOffAction(int idx, bool flag)
	{
		if (!flag)
		{
			return;
		}
		int i = 0;
		foreach (UIButtonOnOff item in sortOnOffBtnList)
		{
			if (i != idx)
			{
				item.ChangeActive(false);
			}
			i++;
		}
	}

	/// <summary>
	/// Checks rarity first, then cost, so if several were on rarity wins; with none of those on,
	/// Program is returned.
	/// </summary>
	CardSortFilterSetting.SortMode GetSortMode()
	{
		if (sortOnOffBtnList[SORT_RARITY_DESC].IsOnActive || sortOnOffBtnList[SORT_RARITY_ASC].IsOnActive)
		{
			return CardSortFilterSetting.SortMode.Rarity;
		}
		else if (sortOnOffBtnList[SORT_COST_DESC].IsOnActive || sortOnOffBtnList[SORT_COST_ASC].IsOnActive)
		{
			return CardSortFilterSetting.SortMode.Cost;
		}
		return CardSortFilterSetting.SortMode.Program;
	}

	/// <summary>
	/// Desc whenever any descending button is on, independent of the mode chosen by GetSortMode.
	/// </summary>
	CardSortFilterSetting.SortOrder GetSortOrder()
    {
        if (sortOnOffBtnList[ SORT_RARITY_DESC ].IsOnActive ||
            sortOnOffBtnList[ SORT_COST_DESC ].IsOnActive ||
            sortOnOffBtnList[ SORT_PROGRAM_DESC ].IsOnActive)
        {
            return CardSortFilterSetting.SortOrder.Desc;
        }
        else
        {
            return CardSortFilterSetting.SortOrder.Asc;
        }
    }

	//属性、タイプの変更にフックするアクション
	//マジック文字列を使わずにコピペを回避したいがための処理
	void TypeAttrBtnUpdate(bool flag)
	{
		//その他カード選択表示更新し直し
		MakeList();
	}

	/// <summary>
	/// Cap on how many cards MakeList hands to changeCvCtrl; IsLimit records whether the last build
	/// was cut.
	/// </summary>
	private int LimitListCardNum = 200;
	private bool IsLimit = false;
	
	public void MakeList()
	{
		// ポップアップリストが初期化前ならデータ作成せず戻る
		if (!popProgramDict.ContainsKey(orderProgramPopup.value))
		{
			return;
		}
	    
		// Each pass below rebuilds the list from this source, so cards never accumulate between
		// calls.
		List<Card> othercard_source = KotodamaCommon.myCardDeck.OtherNowDeckCardList();

		//ソート方法
		CardSortFilterSetting.SortMode sortMode = GetSortMode();
		CardSortFilterSetting.SortOrder sortOrder = GetSortOrder();

		//タイプ
		if (!typeOnOffBtnList[TYPE_1].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Ctype != CharaType.Happy).ToList();
		}
		if (!typeOnOffBtnList[TYPE_2].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Ctype != CharaType.Angry).ToList();
		}
		if (!typeOnOffBtnList[TYPE_3].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Ctype != CharaType.Sorry).ToList();
		}
		if (!typeOnOffBtnList[TYPE_4].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Ctype != CharaType.Funny).ToList();
		}
		if (!typeOnOffBtnList[TYPE_5].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Ctype != CharaType.Love).ToList();
		}
		if (!typeOnOffBtnList[TYPE_6].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Ctype != CharaType.Hate).ToList();
		}
		if (!typeOnOffBtnList[TYPE_7].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Ctype != CharaType.Desire).ToList();
		}
		if (!typeOnOffBtnList[TYPE_8].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Ctype != CharaType.Brave).ToList();
		}

		//属性
		if (!attrOnOffBtnList[ATTR_R].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Attr != CardBase.Attribute.Red).ToList();
		}
		if (!attrOnOffBtnList[ATTR_G].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Attr != CardBase.Attribute.Green).ToList();
		}
		if (!attrOnOffBtnList[ATTR_B].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Attr != CardBase.Attribute.Blue).ToList();
		}
		if (!attrOnOffBtnList[ATTR_A].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Attr != CardBase.Attribute.Almighty).ToList();
		}
		//レアリティ
		if (!rareOnOffBtnList[RARITY_N].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Rare != CardBase.Rarity.Normal).ToList();
		}
		if (!rareOnOffBtnList[RARITY_HN].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Rare != CardBase.Rarity.HighNormal).ToList();
		}
		if (!rareOnOffBtnList[RARITY_R].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Rare != CardBase.Rarity.Rare).ToList();
		}
		if (!rareOnOffBtnList[RARITY_SR].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Rare != CardBase.Rarity.SuperRare).ToList();
		}
		if (!rareOnOffBtnList[RARITY_UR].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Rare != CardBase.Rarity.UltraRare).ToList();
		}

		//コスト
		if (!costOnOffBtnList[COST_1].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Cost != 1).ToList();
		}
		if (!costOnOffBtnList[COST_2].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Cost != 2).ToList();
		}
		if (!costOnOffBtnList[COST_3].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Cost != 3).ToList();
		}
		if (!costOnOffBtnList[COST_4].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Cost != 4).ToList();
		}
		if (!costOnOffBtnList[COST_5].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Cost != 5).ToList();
		}
		if (!costOnOffBtnList[COST_6].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Cost != 6).ToList();
		}
		if (!costOnOffBtnList[COST_7].IsOnActive)
		{
			othercard_source = othercard_source.Where(p => p.Cost != 7).ToList();
		}
		if (!costOnOffBtnList[COST_8].IsOnActive)
		{
			// Unlike the other costs, this keeps only costs below 8, so turning off the 8 button
			// also hides any card costing more than 8, such as cost 9.
			othercard_source = othercard_source.Where(p => p.Cost < 8).ToList();
		}

		//プログラム
		int prog_no = popProgramDict[orderProgramPopup.value];
		// A popup value of 0 applies no program filter.
		if (prog_no != 0)
		{
			othercard_source = othercard_source.Where(p => p.PgTextId == prog_no).ToList();
		}

		// Sorting is done after all filters, on the already reduced list, using the mode and order
		// read from the sort buttons.
		CardSortFilterSetting csfSetting = new CardSortFilterSetting(false);
		csfSetting.AddSortMode(GetSortMode(), GetSortOrder());
		List<Card> temp_othercard_list = csfSetting.GetCardList2(CardSortFilterSetting.FilterMode.Terminate, othercard_source);
		csfSetting.ListClear();

		// The callback gets the full matched count before truncation, together with the limit.
		if (UpdateAction != null)
		{
			UpdateAction(temp_othercard_list.Count, LimitListCardNum);
		}

		if (temp_othercard_list.Count > LimitListCardNum)
		{
			// Keeps the first LimitListCardNum cards after sorting: with 250 matches, r_num is 50
			// and indices 200 to 249 are removed.
			int r_num = temp_othercard_list.Count - LimitListCardNum;
			temp_othercard_list.RemoveRange(LimitListCardNum, r_num);

			IsLimit = true;
		}
		else
		{
			IsLimit = false;
		}

		// The list is already filtered and sorted here, then the view refreshes.
		changeCvCtrl.NonFilterSortList(temp_othercard_list);
		changeCvCtrl.ListUpdate();
	}
}
