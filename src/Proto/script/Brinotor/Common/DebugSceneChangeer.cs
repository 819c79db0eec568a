/*
 * Builds a persistent debug menu that can jump to any GameScene. Awake instantiates the
 * UIDebugMenu prefab, wires its open, close and disable buttons, and clones one scroll item per
 * GameScene value; clicking an item closes the menu and passes its scene to GameMain.CallScene.
 * isPop holds the wanted state and nowPop the shown one, and UiChange flips isPop and swaps which
 * of the pop button and the menu is active.
 */
using UnityEngine;

public class DebugSceneChangeer : SingletonMonoBehaviour<DebugSceneChangeer>
{
	/// <summary>
	/// True means the menu is shown; false means the small pop button is shown instead.
	/// </summary>
	private bool isPop = false;
	private bool nowPop = false;
	private GameObject menu;
	private GameObject pop;
	private GameObject scrViewObj;
	private GameObject scrItemObj;

	private void Awake() {
		if (this != SingletonMonoBehaviour<DebugSceneChangeer>.instance) {
			Destroy(this.gameObject);
			return;
		}

		DontDestroyOnLoad(this.gameObject);
		InitDebugUI();
	}
	
	public void Init() {
	}
	
	private void InitDebugUI() {
		// The child lookups below require the names menu, pop, open, close, disable and
		// ScrollView/ScrollItem in the prefab.
		GameObject debugObj = Instantiate(Resources.Load("prefab/UIDebugMenu")) as GameObject;
		debugObj.transform.parent = this.transform;

		menu = debugObj.transform.FindChild("menu").gameObject;
		pop = debugObj.transform.FindChild("pop").gameObject;
		UIButton uiButton = pop.transform.FindChild("open").GetComponent<UIButton>();
		EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(this.UiChange));

		uiButton = menu.transform.FindChild("close").GetComponent<UIButton>();
		EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(this.UiChange));

		uiButton = menu.transform.FindChild("disable").GetComponent<UIButton>();
		EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(this.UiDisable));

		scrViewObj = menu.transform.FindChild("ScrollView").gameObject;
		// This template item is cloned per scene and its own position marks the first row.
		scrItemObj = menu.transform.FindChild("ScrollView/ScrollItem").gameObject;
		int i = 0;

		foreach (GameScene status in System.Enum.GetValues(typeof(GameScene))) {
			ItemSet(status, i++);
		}
	
		// With both true, UiChange sets isPop false, shows pop and hides menu, so the menu starts
		// collapsed.
		isPop = true;
		nowPop = true;
		UiChange();
	}
	
	private void UiOff() {
		UiClose();
		menu.SetActive(false);
	}
	
	private void UiOn() {
		if ( isPop == false ) UiChange();
	}
	
	private void UiClose() {
		if ( isPop == true ) UiChange();
	}

	private void UiChange()
	{
		// From both false: isPop becomes true, pop is hidden, menu shown, and nowPop follows.
		isPop = isPop ? false : true;
		if ( nowPop != isPop ) {
			pop.SetActive(nowPop);
			menu.SetActive(isPop);
			nowPop = isPop;
		} 
	}

	/// <summary>
	/// Leaves isPop and nowPop unchanged, so both objects stay hidden.
	/// </summary>
	private void UiDisable()
	{
		pop.SetActive(false);
		menu.SetActive(false);
	}

	private void ItemSet(GameScene scene, int idx)
	{
		string name = System.Enum.GetName(typeof(GameScene), scene);
		GameObject addItemObj;
		addItemObj = Instantiate(scrItemObj) as GameObject;
		addItemObj.SetActive(true);
		NguiSupport.SetParent(addItemObj, scrViewObj.transform);
		addItemObj.name = name;
		addItemObj.transform.FindChild("ButtonEff/Label").gameObject.GetComponent<UILabel>().text = name;
		float itemX;
		float itemY;
		itemX = scrItemObj.transform.localPosition.x;
		// Rows stack 72 units down in enum order, e.g. index 2 sits 144 below the template.
		itemY = scrItemObj.transform.localPosition.y - 72 * idx;
		addItemObj.transform.localPosition = new Vector3(itemX, itemY, 0f);

		UIButton uiButton = addItemObj.GetComponent<UIButton>();
		// Callback takes no arguments, so each button gets its own object holding its scene.
		ButtonOnClickExt onClickExt = new ButtonOnClickExt();
		onClickExt.scene = scene;
		onClickExt.onClickDelegate = this.CallSceneEnum2Name;
		EventDelegate.Add(uiButton.onClick, new EventDelegate.Callback(onClickExt.ButtonDelegate));

		ScrollViewItemMove scrItemMove = addItemObj.transform.gameObject.GetComponent<ScrollViewItemMove>();
		scrItemMove.enabled = false;   
	}

	private void CallSceneEnum2Name(GameScene scene)
	{
		Debug.Log(scene);
		// The menu collapses before the scene change is requested.
		UiClose();
		SingletonMonoBehaviour<GameMain>.instance.CallScene(scene);
	}

	public class ButtonOnClickExt
	{
		public delegate void OnClickDelegate(GameScene scene);
		public GameScene scene;
		public OnClickDelegate onClickDelegate;
		
		public void ButtonDelegate()
		{
			onClickDelegate(scene);
		}
	}
}
