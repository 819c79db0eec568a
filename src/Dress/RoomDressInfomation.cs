/*
 * Shows the information panel for one dress and handles creating and deleting that dress's
 * abilities. Awake connects every button to its handler. UpdateInfomation stores the displayed
 * dress, the equipped dress and the dress set, then calls DispUpdate, which fills in the name, the
 * text, eight type values with their difference from the equipped dress, the ability slots and the
 * delete and create buttons. DispUpdate dereferences those stored fields, so it must not run
 * before UpdateInfomation has been given a dress. When a delete or create request finishes on the
 * server, the handler reloads ability data with SetUserAbility, redraws the panel and invokes
 * AbilityCreateDelAction.
 */
using UnityEngine;
using System.Collections.Generic;
using Brinotor;

public class RoomDressInfomation : MonoBehaviour {
	//インフォメーション表示
	public GameObject infoOnObj;
	public GameObject infoOffObj;
	public UIButton infoOnBtn;
	public List<UIButton> infoOffBtnList = new List<UIButton>();
	//TAB01
	public GameObject infoOnTab01Obj;
	public List<UIButton> tab01OnBtnList = new List<UIButton>();
	public List<UiLabelTextId> DressNameLabelList = new List<UiLabelTextId>();
	public List<RoomDressInfomationType> subTypeList = new List<RoomDressInfomationType>();
	
	//TAB02
	public GameObject infoOnTab02Obj;
	public List<UIButton> tab02OnBtnList = new List<UIButton>();
	public UiLabelTextId DressInfoLabel;

	//TAB03
	public GameObject infoOnTab03Obj;
	public List<UIButton> tab03OnBtnList = new List<UIButton>();
	public AbilityIconYard abilityIconYard;
	public UIButton generateBtn;
	public List<UIButton> deleteBtnList = new List<UIButton>();

	//COLLECTION
	public RoomCardList CardListScene;

	//能力製作INFO
	public WindowController abilityWindowCtrl;
	public RoomDressAbilityWindow2 abilityWindow2;
	//削除CFM
	public WindowController deleteWindowCtrl;
	public GameObject deleteWindowAbilityItemYard;
	public UiLabelTextId deleteAfterClystalLabel;
	public UIButton deleteWindowOkBtn;
	public UIButtonOnOff statusAllDisp;
	/// <summary>
	/// Set of the equipped dresses, read by DispUpdate for the all-status totals and for the Body
	/// dress.
	/// </summary>
	private DressSet NowDressSet;

	//削除するアビリティ
	private DressAbility DelAbility;
	//表示中の服
	private Dress DispDress;
	//装備中の服
	private Dress NowDress;
	//能力製作・削除時のコールバック
	public System.Action AbilityCreateDelAction;

	//能力製作結果
	public WindowController resultWindowCtrl;
	public RoomComponentIcon resultDressIcon;
	public AbilityItem resultAbilityItem;
	public RoomAbilityStaging abilityStaging;

	/// <summary>
	/// Refreshed by each DispUpdate, and its order is shared with the ability items and the delete
	/// buttons: entry n belongs to ability item n and delete button n.
	/// </summary>
	private List<DressAbility> DressAbilityList = new List<DressAbility>();

	//Awake
	void Awake() {
	//InfoOn/Off
		EventDelegate.Add(infoOnBtn.onClick,new EventDelegate.Callback(InfoOnDelegate));
		foreach(UIButton InfoOffBtn in infoOffBtnList) {
			EventDelegate.Add(InfoOffBtn.onClick,new EventDelegate.Callback(InfoOffDelegate));
		}
	//Tab01
		foreach(UIButton tab01Btn in tab01OnBtnList) {
			EventDelegate.Add(tab01Btn.onClick,new EventDelegate.Callback(Tab01OnDelegate));
		}
	//Tab02
		foreach(UIButton tab02Btn in tab02OnBtnList) {
			EventDelegate.Add(tab02Btn.onClick,new EventDelegate.Callback(Tab02OnDelegate));
		}
	//Tab03
		foreach(UIButton tab03Btn in tab03OnBtnList) {
			EventDelegate.Add(tab03Btn.onClick,new EventDelegate.Callback(Tab03OnDelegate));
		}
	//アビリティを考えるを開く
		EventDelegate.Add(generateBtn.onClick,new EventDelegate.Callback(GenerateOpenDelegate));
	//削除アビリティアイコンウィンドウ開く
		foreach(UIButton deleteBtn in deleteBtnList) {
			// All delete buttons share one handler, so DeleteOpenDelegate works out which one was
			// pressed from the button's name.
			EventDelegate.Add(deleteBtn.onClick ,new EventDelegate.Callback(DeleteOpenDelegate));
		}
	//削除アビリティ
		EventDelegate.Add(deleteWindowOkBtn.onClick,new EventDelegate.Callback(DeleteAbilityDelegate));

	//Status全部表示
		statusAllDisp.SetAction(DispUpdateAll);
	}
	
	//Info開く
	void InfoOnDelegate() {
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		infoOnObj.SetActive(true);
		infoOffObj.SetActive(false);
	}
	
	//Info閉じる
	void InfoOffDelegate() {
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		infoOnObj.SetActive(false);
		infoOffObj.SetActive(true);
	}
	
	//Tab01開く
	void Tab01OnDelegate() {
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		infoOnTab01Obj.SetActive(true);
		infoOnTab02Obj.SetActive(false);
		infoOnTab03Obj.SetActive(false);
	}
	
	//Tab02開く
	void Tab02OnDelegate() {
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		infoOnTab01Obj.SetActive(false);
		infoOnTab02Obj.SetActive(true);
		infoOnTab03Obj.SetActive(false);	
	}
	
	//Tab03開く
	void Tab03OnDelegate() {
		KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		infoOnTab01Obj.SetActive(false);
		infoOnTab02Obj.SetActive(false);
		infoOnTab03Obj.SetActive(true);	
	}

	//InfoAll全表示ON/OFF
	void DispUpdateAll(bool flag) {
		// The flag is ignored because DispUpdate reads statusAllDisp.IsOnActive itself.
		DispUpdate();
	}

	//服情報の更新
	public void UpdateInfomation(Dress drs,Dress now_drs,DressSet now_drs_set) {
		// A null dress hides the whole panel and keeps the previously stored dresses.
		if(drs == null) {
			gameObject.SetActive(false);
			return;
		}
		gameObject.SetActive(true);
		DispDress = drs;
		NowDress = now_drs;
		NowDressSet = now_drs_set;

		//表示更新
		DispUpdate();
	}

	//表示更新
	void DispUpdate() {
		var ab_param = KotodamaCommon.myAbility.GetDressParam(DispDress);
	//名前
		foreach(var name_lab in DressNameLabelList) {
			name_lab.SetLabelText(DispDress.MyDressNameLv);
		}
	//サブテキスト
		DressInfoLabel.SetLabelText(DispDress.DressText);

		// new_type_params ends up as the shown totals, and new_sub_params as the change compared
		// with what is equipped.
		var new_type_params = new CharaTypeParam();
		var new_sub_params = new CharaTypeParam();

		new_type_params.TypeParamAdd(DispDress.UserTypeParam);
		new_type_params.TypeParamAdd(ab_param.TypeParam);
		// If another dress is equipped, the difference is the displayed total minus the equipped
		// total, e.g. 5 - 3 = +2. If nothing is equipped, the whole displayed total is the
		// difference. If the displayed dress is the equipped one, the difference stays 0.
		if(NowDress != null && NowDress != DispDress) {
			new_sub_params.TypeParamAdd(new_type_params);
			new_sub_params.TypeParamSub(NowDress.UserTypeParam);
			new_sub_params.TypeParamSub(KotodamaCommon.myAbility.GetDressParam(NowDress).TypeParam);
		} else if(NowDress != DispDress) {
			new_sub_params.TypeParamAdd(new_type_params);
		}
		//全表示ONの場合
		if(statusAllDisp.IsOnActive) {
			// Adds every other dress of the set except the equipped one, because the displayed
			// dress has already taken its place. The difference values are left unchanged.
			foreach(var now_dress in NowDressSet.GetDressList()) {
				if(NowDress == now_dress) continue;
				new_type_params.TypeParamAdd(now_dress.UserTypeParam);
				new_type_params.TypeParamAdd(KotodamaCommon.myAbility.GetDressParam(now_dress).TypeParam);
			}
		}
		//Bodyの性格を見る
		var typeBody = (DispDress.CategoryNo == DressBase.DressCategory.Body) ? DispDress : NowDressSet.GetDress(DressBase.DressCategory.Body);
	//cardとの差分
		for(int subNo = 1;subNo < 9;subNo++) {
			subTypeList[subNo - 1].TypeSubParamCheck(new_type_params.TypeParamGet(subNo),new_sub_params.TypeParamGet(subNo),typeBody.FinishParam.TypeParamGet(subNo) > 0 ? true : false);
		}
	
	//Abilityのリスト
		DressAbilityList = KotodamaCommon.myAbility.GetDressAbility(DispDress);
		//アビリティ数の表示
		abilityIconYard.AbilityListDisp(DispDress.AbilitySlotNum,DressAbilityList);
		//削除ボタンの表示
		for(int n = 0;n < deleteBtnList.Count;n++) {
			// Example: two abilities and three delete buttons leave buttons 0 and 1 visible and
			// hide button 2.
			if(n < DressAbilityList.Count) {
				deleteBtnList[n].gameObject.SetActive(true);
			} else {
				deleteBtnList[n].gameObject.SetActive(false);
			}
		}
		//アビリティ製作ボタンの表示
		if(DispDress.AbilitySlotNum == DressAbilityList.Count) {
			//上限値いっぱい
			generateBtn.gameObject.SetActive(false);
		} else {
			generateBtn.gameObject.SetActive(true);
			//アビリティ数に該当するものを参照してそこに張り付かせる
			if(abilityIconYard.abilityYardList.Count > DressAbilityList.Count) {
				// The generate button is moved into the first empty slot, whose index equals the
				// ability count, e.g. slot 2 when there are two abilities. The ability item in
				// that slot is hidden so that the button takes its place.
				NguiSupport.SetParent(generateBtn.gameObject,abilityIconYard.abilityYardList[DressAbilityList.Count].transform);
				abilityIconYard.GetAbilityItemList()[DressAbilityList.Count].DispOff();
			}
		}
	}

    //アビリティ状態確認
    void AbilityWindowStateCheck(WindowController.WindowState state) {
		//オープン後
		if(state == WindowController.WindowState.Open) {
			//Infomationの更新
			DispUpdate();
		}
    }

	//アビリティ新規製作・習得のコールバック
	void AbilityUpdateEndAction() {
		abilityWindowCtrl.Close();
		KotodamaSound.CancelSE();
		//Infomationの更新
		if(AbilityCreateDelAction != null) {
			AbilityCreateDelAction();	
		}
    }

    #region DeleteAbility

	//アビリティを削除する
	void DeleteOpenDelegate() {
		// The button name is expected to be "btnDel" followed by a number that starts at 1, so
		// "btnDel2" gives index 1. int.Parse throws if the rest of the name is not a number.
		var curBtn = UIButton.current.gameObject;
		Debug.Log("DeleteOpenDelegate:" + curBtn.name);
		var str = curBtn.name.Replace("btnDel",string.Empty);
		var btnInt = int.Parse(str) - 1;
		var aiList =  abilityIconYard.GetAbilityItemList();
		//存在確認
		if(btnInt >= aiList.Count) {
			Debug.LogError("アビリティにない削除ボタンが押されました");
			return;
		}
		DelAbility = DressAbilityList[btnInt];
		
		// Clears the old preview, then clones the pressed ability item into the confirmation
		// window and sets the clone to the ability that will be deleted.
		deleteWindowAbilityItemYard.DestroyChildren(true);
		var deleteAbilityItemObj = Instantiate(aiList[btnInt].gameObject) as GameObject;
		NguiSupport.SetParent(deleteAbilityItemObj,deleteWindowAbilityItemYard.transform);
		var deleteAbilityItem = deleteAbilityItemObj.GetComponent<AbilityItem>();
		deleteAbilityItem.SetItem(DelAbility.AbilityId);
		
		
		// Example: 100 crystals and a cost of 30 show 70 and enable OK. A cost of 120 shows -20
		// and disables OK.
		var after_cry = KotodamaDataManager.crystal - DelAbility.DeleteCost;
		deleteAfterClystalLabel.LabelReplaceP1ReWrite(after_cry);
		if(after_cry < 0) {
			deleteWindowOkBtn.isEnabled = false;
		} else {
			deleteWindowOkBtn.isEnabled = true;
		}
        deleteWindowCtrl.Open();
	}
	
	//アビリティ削除HTTP
	void DeleteAbilityDelegate() {
		// DelAbility was set by DeleteOpenDelegate, which opens the window holding this OK button.
		Debug.Log("DeleteAbilityDelegate:drsID=" + DelAbility.DressId + "/abiID=" + DelAbility.AbilityId);
		KotodamaHttpAccessor.dress_DeleteAbility(DelAbility.DressId,DelAbility.AbilityId,OnFinishdress_DeleteAbility);
	}
	int OnFinishdress_DeleteAbility(HttpRecvData_dress_DeleteAbility recvData) {
		Debug.Log("削除実行");
		// Ability data is reloaded before DispUpdate so that the deleted ability is gone from the
		// redrawn list.
		KotodamaCommon.myAbility.SetUserAbility();
		deleteWindowCtrl.Close();
		
		//表示更新
		DispUpdate();
		
        //Infomationの更新
        if (AbilityCreateDelAction != null) {
            AbilityCreateDelAction();
        }
		return 0;
	}
	#endregion
	
	#region MakeAbility
	//アビリティを考えるを開く
	void GenerateOpenDelegate() {
		abilityWindow2.Open(DispDress,MakeAbilityDelegate);
        // The state handler is set before Open so that the Open state triggers a redraw.
        abilityWindowCtrl.WindowStateChange = AbilityWindowStateCheck;
		abilityWindowCtrl.Open();
	}
	//アビリティHTTP
	private bool isSendHttp = false;
	void MakeAbilityDelegate(m_Item mi) {
		isSendHttp = true;
		var mi_list = new List<int>();
		mi_list.Add(mi.id);
		// Sends a list holding only the chosen item's id, for the displayed dress.
		KotodamaHttpAccessor.dress_SetAbility(DispDress.DressId,mi_list,OnFinishdress_SetAbility);
	}
	int OnFinishdress_SetAbility(HttpRecvData_dress_SetAbility recvData) {
		isSendHttp = false;
		// The creation window closes whether the request succeeded or not. A null result returns 1
		// and shows no result.
		abilityWindowCtrl.Close();
		
		//失敗時の特殊演出
		if(recvData == null) {
			return 1;
		}

		//成功時の演出
		resultDressIcon.SetIcon(0,KotodamaCommon.DressIconFileName(DispDress.IconId));
		resultAbilityItem.SetItem((int)recvData.u_ability.abilityId);
		// The ability rank is handed to the result window as the integer "Result_int".
		resultWindowCtrl.SetInteger("Result_int",(int)recvData.abilityRank);

		//演出場所が指定されていたら演出する。
		if(abilityStaging != null) {
			// The staging effect is optional. It runs with an empty card list and calls
			// ResultWindowOpen when it ends; without it the result window opens at once.
			abilityStaging.StartStaging(DispDress,new List<Card>(),ResultWindowOpen);
		} else {
			ResultWindowOpen();
		}
		return 0;
	}
	//ResultWindow
	void ResultWindowOpen() {
		resultWindowCtrl.Open();
		KotodamaSound.CancelSE();
		// Ability data is reloaded before DispUpdate so that the new ability shows in the panel.
		KotodamaCommon.myAbility.SetUserAbility();
		//Infomationの更新
		DispUpdate();

        //Infomationの更新
        if (AbilityCreateDelAction != null) {
            AbilityCreateDelAction();
        }
	}
	#endregion
}
