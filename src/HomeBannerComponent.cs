/*
 * Sets up one home banner item: it loads the banner image and routes clicks either to a game scene
 * step or to the in-app web viewer. Init must run before a click, since the handler reads the
 * setting it stores.
 */
using UnityEngine;
using Brinotor;
/// <summary>
/// ホーム　画面　　お知らせコンポーネント
/// </summary>
public class HomeBannerComponent : MonoBehaviour {

	private m_InfoListSetting	mInfoSetting;
	private KotodamaWebViewer	webViewer;
	private UIButton			bannerBtn;

	public void Init(m_InfoListSetting mis, KotodamaWebViewer w_view )
	{
		mInfoSetting = mis;
		webViewer = w_view;

		bannerBtn = GetComponent<UIButton>();
		EventDelegate.Add(bannerBtn.onClick, OnClickDelegate);

		if(mInfoSetting.imgName.IndexOf("http://") >= 0)
		{
			UITexture uiTexture = this.gameObject.AddComponent<UITexture>();
			uiTexture.width = 340;
			uiTexture.height = 86;
			SingletonMonoBehaviour<KotodamaUrlTexture>.instance.SetTexture(mInfoSetting.imgName,uiTexture);
			
		}
		else
		{
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(
				KotodamaCommon.HomeBannerName(mInfoSetting.imgName),
				AsyncDelegate, CacheLevel.Normal);
		}


	}

	void AsyncDelegate(ResourceData resData)
	{
		// Unity's bool conversion of this is false once the component is destroyed, so a load
		// finishing after destruction instantiates nothing.
		if ( resData.obj && this)
		{
			GameObject	obj = Instantiate(resData.obj) as GameObject;
			NguiSupport.SetParent(obj, transform);
		}
	}

	void OnClickDelegate()
	{
		Debug.Log( mInfoSetting.fname );
		// A positive sceneNo jumps straight to that scene step; zero or negative opens the info
		// page named by fname.
		if ( mInfoSetting.sceneNo > 0 )
		{
			KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
			SingletonMonoBehaviour<GameMain>.instance.CallSceneStep(
				(GameSceneStep)mInfoSetting.sceneNo);
		}else{
			webViewer.OpenWindow(
				m_BrowserUrl.Id.InfoBody,
				mInfoSetting.fname );
		}

	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
