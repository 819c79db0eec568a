/*
 * Shows a download-confirmation window and tracks the asset-bundle download behind it. Awake picks
 * first-time or update mode from inspector flags, requests the download and calls WaitDownLoad.
 * Closing the window restarts the download and shows the loading animation. Update then feeds
 * progress to that animation and hides it once the download work reports its end.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FirstDownloadCheckWindow : MonoBehaviour {

	public SceneChildControll scCtrl;
	public LoadingAnimation loadingAnim;

	const int FIRST_DOWNLOAD_TEXT = 50905010;
	const int UPDATE_DOWNLOAD_TEXT = 50905011;

	public UiLabelTextId topTitleLabel;
	public UiLabelTextId topInfoLabel;

	public bool AutoFirstDownLoad;
	public bool AutoUpdateDownLoad;

	bool LoadingStartFlag;
	BundleDownload.DownloadWork dlWork;


	public bool IsOpen
	{
		get
		{
			// Counts as open in any child-scene state other than None, including while closing.
			return scCtrl.scState != SceneChildControll.SceneChildState.None;
		}
	}

	// Use this for initialization
	void Awake () {
		if(AutoFirstDownLoad)
		{
			SetFirstDownLoad();
		}		
		else if(AutoUpdateDownLoad)
		{
			SetUpdateDownLoad();
		}

		scCtrl.endBtnAction = CloseButtonAction;
	}

	/// <summary>
	/// Sets LoadingStartFlag so Update hides the loading animation once the download ends.
	/// </summary>
	void CloseButtonAction()
	{
		scCtrl.EndSceneChild();
		LoadingStartFlag = true;
		if(loadingAnim)
		{
			loadingAnim.gameObject.SetActive(true);
		}
		KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
		SingletonMonoBehaviour<BundleDownload>.instance.ReStartDownLoad();
	}

	public void SetFirstDownLoad()
	{
		topTitleLabel.SetTextId(FIRST_DOWNLOAD_TEXT);
		topInfoLabel.SetTextId(FIRST_DOWNLOAD_TEXT);

		scCtrl.StartSceneChild();

		// ダウンロードインスタンス取得
		var dlTypeList = new List<m_AbVer.DlType>();
		dlTypeList.Add(m_AbVer.DlType.AfterUserRegist);

		dlWork = SingletonMonoBehaviour<BundleDownload>.instance.DownloadRequest(2, dlTypeList);
		
		SingletonMonoBehaviour<BundleDownload>.instance.WaitDownLoad();
	}

	public void SetUpdateDownLoad()
	{
		topTitleLabel.SetTextId(UPDATE_DOWNLOAD_TEXT);
		topInfoLabel.SetTextId(UPDATE_DOWNLOAD_TEXT);

		// Integer arithmetic: 8 uncached bundles give 8 * 5 / 4 = 10, while 3 give 15 / 4 = 3.
		int updateSize = SingletonMonoBehaviour<ResourceLoader>.instance.CountNotCachedBundleNum() * 5 / 4;

		// 必ず増減１Mに対して表示編集
		topInfoLabel.LabelReplaceP1ReWrite(updateSize);

		scCtrl.StartSceneChild();
		
		// ダウンロードインスタンス取得
		var dlTypeList = new List<m_AbVer.DlType>();

		// 初期アセットは初期でDLしている可能性があるため両方を選択して表示する
		dlTypeList.Add(m_AbVer.DlType.First);
		dlTypeList.Add(m_AbVer.DlType.AfterUserRegist);
		dlWork = SingletonMonoBehaviour<BundleDownload>.instance.DownloadRequest(3, dlTypeList);
		
		SingletonMonoBehaviour<BundleDownload>.instance.WaitDownLoad();
	}
	// Update is called once per frame
	void Update () {
		if(!loadingAnim){
		    return;
		}
		if(dlWork == null)
		{
			return;
		}
		if(IsOpen)
		{
			return;
		}
		
		if( LoadingStartFlag && dlWork.IsEnd ){

			LoadingStartFlag = false;
			if(loadingAnim)
			{
				loadingAnim.gameObject.SetActive(false);
			}
		}
		
		
		// Progress is reported only between the download's start and end.
		if( !dlWork.IsStart ){
		    return;
		}
		
		if( dlWork.IsEnd ){
		    return;
		}
		Debug.Log("m_AbVer Load..." + dlWork.dlNum + "/" + dlWork.dlMax);
		if( loadingAnim ){
			// For example, 30 of 120 bundles gives 0.25.
			loadingAnim.loadProgress =  (float)dlWork.dlNum / (float)dlWork.dlMax;
		}
	}
}
