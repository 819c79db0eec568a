/*
 * Holds the battle title screen's UI. Init, run once by BattleTitleMain, attaches the animator
 * controller, shows the ver1 objects and hides the ver2 ones. StartScene sets the animator mode,
 * and IsActive reports whether that animator is busy.
 */
using UnityEngine;
using System.Collections.Generic;


public class BattleTitleGameObject : MonoBehaviour {

	public GameObject uiRootObject;
	[HideInInspector]public AnimatorPlayController uiRootAnimCtrl;

	public LoadingAnimation loadBar;

	private bool isInit;

	#region activeプロパティ
	public bool IsActive{get{
			if (!isInit)return false;
			if (uiRootAnimCtrl.IsActive)return true;
			return false;
		}}
	#endregion

	//Ver1(昔の仕様)とver2の切り替えリスト
	public List<GameObject> ver1ObjList=new List<GameObject>();
	public List<GameObject> ver2ObjList=new List<GameObject>();

	// Use this for initialization
	public void Init () {
		//------------------------------------
		if(isInit)return;
		isInit = true;
		//パーツへの分割が終わっていないのでAddComponentで取得
		uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController> ();

		// The two lists are applied in this order, so an object listed in both ends up hidden.
		foreach(GameObject obj in ver1ObjList){
			obj.SetActive(true);
		}
		foreach(GameObject obj in ver2ObjList){
			obj.SetActive(false);
		}
	}

	void OnDestroy ()
	{
		Debug.Log ("Destroy");
	}

	public void StartScene(int mode){
		uiRootAnimCtrl.SetIntegerNoCheck("Mode_int",mode);
	}
	
	public void EndAnimation ()
	{
		uiRootAnimCtrl.SetTrigger("End_bool");
	}

	public void EndScene ()
	{
	}
}
