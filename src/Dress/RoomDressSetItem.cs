/*
 * Banner entry for one saved dress set. SetDress creates one icon per yard from the prefab, only
 * on its first call, then fills them in. UpdateDressList shows one icon per dress in the set,
 * hides unused yards and hides every icon when the set is past the unlocked range.
 */
using UnityEngine;
using System.Collections.Generic;
using Brinotor;

public class RoomDressSetItem : MonoBehaviour {
	public UiLabelTextId titleLabel;
	public List<GameObject> iconYardList = new List<GameObject>();
	public GameObject defoIconObj;
	public GameObject dressIconPrefab;
	//課金枠ロック表示
	public GameObject PayLockObj;
	
	private List<RoomComponentIcon> iconObjList = new List<RoomComponentIcon>();
	
	//間借りしてるset内のwardrobe番号
	private int DressIdx;
	private bool isInit = false;
	public void SetDress(int dress_idx) {
		DressIdx = dress_idx;
		
		// Icons and the title are created only on the first call, so later calls change only the
		// set index and the title keeps the first number.
		if(isInit == false) {
			isInit = true;
			foreach(var umeObj in iconYardList) {
				var wariiObj = Instantiate(dressIconPrefab) as GameObject;
				NguiSupport.SetParent(wariiObj,umeObj.transform);
				iconObjList.Add(wariiObj.GetComponent<RoomComponentIcon>());
			}
			
			titleLabel.SetTextNo(DressIdx + 1);
		}
		UpdateDressList();
	}
	
	//UI表示更新
	public void UpdateDressList() {
		// Does nothing until SetDress has created the icons.
		if(isInit == false) return;
		Debug.Log("UpdateDressList:" + DressIdx);
		if(DressIdx == 0) {
			defoIconObj.SetActive(true);
		} else {
			defoIconObj.SetActive(false);
		}
	//表示
		var dress_set = KotodamaCommon.myDressSetList.SelDressSet(DressIdx);
		var disp_num = 0;
		// The set must hold no more dresses than there are yards, or the index goes past the icon
		// list.
		foreach(var dress in dress_set.GetDressList()) {
			iconObjList[disp_num].SetIcon(0,KotodamaCommon.DressIconFileName(dress.IconId));
			iconYardList[disp_num].SetActive(true);
			disp_num++;
		}
	//余りOFF
		for(int n = disp_num;n < iconYardList.Count;n++) {
			iconYardList[n].SetActive(false);
		}
	//課金枠
		if(DressIdx < DressSetList.UN_LOCK_NUM) {
			PayLockObj.SetActive(false);
		} else {
			PayLockObj.SetActive(true);
			//表示しているアイコンは全部消す
			for(int n = 0;n < iconYardList.Count;n++) {
				iconYardList[n].SetActive(false);
			}
		}
	}
}
