/*
 * Drives the story-selection screen. Awake wires the four buttons to StoryMain handlers, adds an
 * AnimatorPlayController to the root object and switches the two object lists. Callers then use
 * the public Set and Close methods to move between steps by writing Step_int to the root animator:
 * 1 for the top, 2 for the story list and 3 for the part list. The step 2 and step 3 scroll views
 * are filled row by row from m_Story data, with texts and new icons taken from StoryProgress.
 * IsActive reports whether any animation, scroll view or the system window is still busy, so
 * callers can wait before starting the next step.
 */
using UnityEngine;
using UniLinq;
using System;
using System.Collections.Generic;

public class StoryGameObject : MonoBehaviour {

	#region serializeField
	
	public GameObject uiRootObject;
	/// <summary>
	/// Awake creates this with AddComponent, so it stays null until Awake has run, and IsActive and
	/// every Set method depend on it.
	/// </summary>
	[HideInInspector]
	public AnimatorPlayController uiRootAnimCtrl;
	
	public UIButton backButton;
	public UIButton homeButton;
	public UIButton mainStoryButton;
	public UIButton subStoryButton;
	
	public ScrollViewItemControll step2ScrollView;
	public ScrollViewItemControll step3ScrollView;
	public GameObject step1List01newIcon;
	public GameObject step1List02newIcon;
	public UiLabelTextId step1List01SubLabel;
	public UiLabelTextId step1List02SubLabel;
	public UiLabelTextId step2TitleLabel;
	public UiLabelTextId step3TitleLabel;
	
	/// <summary>
	/// SetCharaImage indexes entries 0 to 2 directly, so the list needs at least three entries.
	/// </summary>
	public List<GameObject> ChImgList;
	
	public SystemWindowController ststemWindowCtrl;
	/// <summary>
	/// Setting this true, for example in the inspector, makes the next Update open a sample system
	/// window once and clear the flag.
	/// </summary>
	public bool debug_systemWindowOpen = false;
	
	#endregion


	//アクセサ
	#region accessor	

	//動いているかフラグ
	public bool IsActive
	{
		// Returns true as soon as one of the four parts reports activity, and false only when all
		// four are idle.
		get {
			//メインのオブジェクトのアニメーション処理
			if(uiRootAnimCtrl.IsActive){
				return true;
			}
			//スクロールビューが動いている
			if(step2ScrollView.IsActive){
				return true;
			}
			//スクロールビューが動いている
			if(step3ScrollView.IsActive){
				return true;
			}
			//システムウィンドウが動いている
			if(ststemWindowCtrl.IsActive){
				return true;
			}
			return false;
		}
	}
	#endregion
	

	#region Unity event
	
	// Use this for initialization
	void Awake () {
		Debug.Log("Awake:GameObject");
		
		// StoryMain and StoryProgress must sit on this same GameObject, and they are fetched
		// before the button wiring that uses storyMain.
		storyMain = base.GetComponent<StoryMain>();
		storyProgress = base.GetComponent<StoryProgress>();
		
		//動作コントローラの取得
		uiRootAnimCtrl = uiRootObject.AddComponent<AnimatorPlayController>();
		
		EventDelegate.Add(backButton.onClick,storyMain.BackStoryClick);
		EventDelegate.Add(homeButton.onClick,storyMain.EndStoryClick);
		EventDelegate.Add(mainStoryButton.onClick,storyMain.MainStoryClick);
		EventDelegate.Add(subStoryButton.onClick,storyMain.SubStoryClick);
		
		// Objects in ver1ObjList are shown and those in ver2ObjList are hidden. An object that
		// sits in both lists ends up hidden, because the second loop runs last.
		foreach(GameObject go in ver1ObjList){
			go.SetActive(true);
		}
		foreach(GameObject go in ver2ObjList){
			go.SetActive(false);
		}
	}
	
	void OnDestroy()
	{
		Debug.Log("Destroy");
	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		
		//システムウィンドウを開く
		if(debug_systemWindowOpen){
			debug_systemWindowOpen = false;
			ststemWindowCtrl.SystemWindowOpen("いいいいい","あああああああああああああああああああああああああああああああああああああああああああああおああああああ","ok","ok?",SystemWindowClick);
		}
	}

	#endregion Unity Event

	void setTopLabel(GameObject new_icon, UiLabelTextId label, StoryKind kind)
	{
		string str = label.GetTextString();
		
		m_Story story = storyProgress.StoryUserNoReadStory(kind);

		if(story != null){
			str = str.Replace("@param1@",story.storyNo.ToString());
			str = str.Replace("@param2@",SingletonMonoBehaviour<AllCsvList>.instance.GetText(story.textId,story.partNo+1));
			new_icon.SetActive(true);
		}
		else {
			str = string.Empty;
			new_icon.SetActive(false);
		}
		
		label.SetLabelText(str);
	}
	
	public void SetStoryTop()
	{
		// Both top entries are rebuilt on every call, so returning to the top shows the current
		// unread state.
		uiRootAnimCtrl.SetInteger("Step_int",1);
		setTopLabel(step1List01newIcon,step1List01SubLabel,StoryKind.Main);
		setTopLabel(step1List02newIcon,step1List02SubLabel,StoryKind.Sub);
	}
	
	public void SetStoryEnd()
	{
		uiRootAnimCtrl.SetBool("End_Bool",true);
	}
	
	public void SetStoryTitleMain()
	{
		step2TitleLabel.SetTextId(52000020);
	}
	
	public void SetStoryTitleSub()
	{
		step2TitleLabel.SetTextId(52000021);
	}
	
	public void SetStoryList(List<m_Story> story_list, Func<GameObject,bool> stepDelegate)
	{

		uiRootAnimCtrl.SetInteger("Step_int",2);

		// The prefab name is StoryStep2_ plus the first row's kind, so every row is drawn with
		// that one kind's prefab. An empty list keeps the bare prefix and creates no items.
		string pref_path = "StoryStep2_";
		if( story_list.Count > 0 ){
			m_Story msc = story_list[0];
			pref_path += msc.kind;
		}
		
		step2ScrollView.CreateScrollViewItem(pref_path,story_list.Count,stepDelegate);
		
		List<GameObject> itemList = step2ScrollView.ItemList;
		// Items and story_list are read at the same index, so CreateScrollViewItem has to create
		// exactly story_list.Count items.
		for(int n=0; n<itemList.Count; n++){
			GameObject item = itemList[n];
			m_Story msc = story_list[n];
			
			// In tutorial mode every item gets a TutorialButtonSet, but only the first one gets a
			// BtnName.
			if(TutorialSystem.TutorialFlag){
				TutorialButtonSet tbtn = itemList[n].AddComponent<TutorialButtonSet>();
				if(n==0) tbtn.BtnName = "510_List01";
			}

			
			item.transform.FindChild("Panel/LabelTitle").GetComponent<UiLabelTextId>().SetTextId(msc.textId);
			// The info label's first placeholder receives the number of parts that StoryPartCount
			// gives for this kind and story number.
			item.transform.FindChild("Panel/LabelInfo").GetComponent<UiLabelTextId>().LabelReplaceP1(storyProgress.StoryPartCount((StoryKind)msc.kind,msc.storyNo));
			
			bool newFlag = storyProgress.StoryUserNewCheck2StoryNo((StoryKind)msc.kind,msc.storyNo);
			item.transform.FindChild("Panel/NewIcon").gameObject.SetActive(newFlag);
			item.transform.FindChild("Panel/DLIcon").gameObject.SetActive(false);
		}
		step2ScrollView.ItemIn();
	}
	
	public void CloseStoryList()
	{
		step2ScrollView.ItemOut();
	}
	
	public void SetStoryPartList(List<m_Story> story_list, Func<GameObject,bool> stepDelegate)
	{
		// Reads story_list[0] before anything else, so the list must not be empty. Rows here show
		// the per-part text and check new state by story id rather than by story number.
		step3TitleLabel.SetTextId(story_list[0].textId);
		
		uiRootAnimCtrl.SetInteger("Step_int",3);
		step3ScrollView.CreateScrollViewItem(story_list.Count,stepDelegate);
		
		List<GameObject> itemList = step3ScrollView.ItemList;
		for(int n=0; n<itemList.Count; n++){
			GameObject item = itemList[n];
			m_Story msc = story_list[n];
			
			
			if(TutorialSystem.TutorialFlag){
				TutorialButtonSet tbtn = itemList[n].AddComponent<TutorialButtonSet>();
				if(n==0) tbtn.BtnName = "520_List01";
			}
			
			
			item.transform.FindChild("Panel/LabelTitle").GetComponent<UILabel>().text = SingletonMonoBehaviour<AllCsvList>.instance.GetText(msc.textId,msc.partNo+1);
			item.transform.FindChild("Panel/LabelInfo").GetComponent<UILabel>().text = string.Empty;
			
			bool newFlag = storyProgress.StoryUserNewCheck(msc.id);
			item.transform.FindChild("Panel/NewIcon").gameObject.SetActive(newFlag);
			item.transform.FindChild("Panel/DLIcon").gameObject.SetActive(false);
		}
		step3ScrollView.ItemIn();
	}
	
	public void CloseStoryPartList()
	{
		step3ScrollView.ItemOut();
	}
	
	public void SetCharaImage(int seiyu_no)
	{
		// Shows only the image at index seiyu_no-1, so 2 shows ChImgList[1]. Any value outside 1
		// to 3 hides all three.
		ChImgList[0].SetActive(seiyu_no==1?true:false);
		ChImgList[1].SetActive(seiyu_no==2?true:false);
		ChImgList[2].SetActive(seiyu_no==3?true:false);
	}
	
	public void NotReadWindowOpen(int story_id)
	{
		// The title comes from column 1 and the button text from column 3 of the text id that
		// StoryCalc picks, and the body comes from StoryCalc. The click result is only logged.
		int text_id = StoryCalc.CheckStoryReadTextId(story_id);
		string titleStr = SingletonMonoBehaviour<AllCsvList>.instance.GetText(text_id,1);
		string infoStr = StoryCalc.CheckStoryReadText(story_id);
		string buttonStr = SingletonMonoBehaviour<AllCsvList>.instance.GetText(text_id,3);
		
		ststemWindowCtrl.SystemWindowOpen(titleStr,infoStr,buttonStr,SystemWindowClick);
	}
	
	void SystemWindowClick(int param)
	{
		Debug.Log("SystemWindowClick:" + param);
	}
	
	#region Game Object Control
	
	/// <summary>
	/// Awake shows every entry of the first list and hides every entry of the second.
	/// </summary>
	public List<GameObject> ver1ObjList = new List<GameObject>();
	public List<GameObject> ver2ObjList = new List<GameObject>();

	/// <summary>
	/// Both are fetched in Awake from components on the same GameObject.
	/// </summary>
	private StoryMain storyMain;
	private StoryProgress storyProgress;
	#endregion
}
