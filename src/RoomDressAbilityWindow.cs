/*
 * Opens the dress ability screen where the player picks a card rarity. Open shows the dress icon,
 * counts owned cards of four rarities into labels, and enables a rarity button only when at least
 * one such card is owned. Each button, bound in Awake, stores its rarity on CardListScene and then
 * calls GenerateOpen. GenerateOpen starts that scene and passes on the dress and the end callback.
 */
using System;
using UnityEngine;
using System.Linq;
using Brinotor;
using MessagePack;

public class RoomDressAbilityWindow : MonoBehaviour
{
    public AnimatorPlayController animCtrl;
    public static string UR_OFF_BOOL = "UROff_bool";

	public RoomComponentIcon DressIcon;

	public UIButton urBtn;
	public UIButton srBtn;
	public UIButton rBtn;
	public UIButton hnBtn;
    
	public RoomCardList CardListScene;

	public UiLabelTextId urNumLabel;
	public UiLabelTextId srNumLabel;
	public UiLabelTextId rNumLabel;
	public UiLabelTextId hnNumLabel;

    /// <summary>
    /// Set by the caller. GenerateOpen forwards it to CardListScene as AbilityCreateEndAction.
    /// </summary>
    [HideInInspector]
    public System.Action AbilityUpdateEndAction = null;

	Dress TargetDress;

    public void Open(Dress drs)
    {
        TargetDress = drs;

		DressIcon.SetIcon( 0, KotodamaCommon.DressIconFileName( TargetDress.IconId ) );

		DressIcon.NumIconSetting(0, false);
        
		//URガチャが出たかどうか
		if (animCtrl) {
			// The animator bool is true when any m_Serif master row has ultra-rare rarity,
			// whatever cards the player owns.
			bool urOFF = KotodamaDataManager.getMst<m_Serif>().Any( p => p.rarity == (int)CardBase.Rarity.UltraRare );
			animCtrl.SetBoolNoCheck(UR_OFF_BOOL, urOFF);
			Debug.Log("UR_OFF_BOOL=" + urOFF);
		}

		int urNum = KotodamaCommon.myCardDeck.MyCardList.Where( p => p.Rare == Brinotor.CardBase.Rarity.UltraRare ).Count();
		int srNum = KotodamaCommon.myCardDeck.MyCardList.Where( p => p.Rare == Brinotor.CardBase.Rarity.SuperRare ).Count();
		int rNum = KotodamaCommon.myCardDeck.MyCardList.Where( p => p.Rare == Brinotor.CardBase.Rarity.Rare ).Count();
		int hnNum = KotodamaCommon.myCardDeck.MyCardList.Where( p => p.Rare == Brinotor.CardBase.Rarity.HighNormal ).Count();

		urNumLabel.LabelReplaceP1ReWrite( urNum );
		srNumLabel.LabelReplaceP1ReWrite( srNum );
		rNumLabel.LabelReplaceP1ReWrite( rNum );
		hnNumLabel.LabelReplaceP1ReWrite( hnNum );

		// A rarity with zero owned cards keeps its button disabled, so its delegate cannot be
		// reached from this screen.
		urBtn.isEnabled = 0 < urNum ? true : false;
		srBtn.isEnabled = 0 < srNum ? true : false;
		rBtn.isEnabled  = 0 < rNum  ? true : false;
		hnBtn.isEnabled = 0 < hnNum ? true : false;

		// チュートリアル監視ステップの開始.
		KotodamaCommon.uiTutorial.SceneStepOpen(GameSceneStep.RoomAbilityTop);
    }

	void Awake()
	{
		EventDelegate.Add(urBtn.onClick, GenerateOpenDelegateUR);
		EventDelegate.Add(srBtn.onClick, GenerateOpenDelegateSR);
		EventDelegate.Add(rBtn.onClick, GenerateOpenDelegateR);
		EventDelegate.Add(hnBtn.onClick, GenerateOpenDelegateHN);
	}

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

    private void GenerateOpen()
    {
        GC.Collect();
        KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);

		// TargetRarity is already set by the calling delegate, but TargetDress and the end action
		// are assigned only after StartSceneChild returns.
		CardListScene.StartSceneChild();
		CardListScene.TargetDress = TargetDress;
		CardListScene.AbilityCreateEndAction = AbilityUpdateEndAction;
	}

    private void GenerateOpenDelegateUR()
    {
		CardListScene.TargetRarity = CardBase.Rarity.UltraRare;
		GenerateOpen();
	}

	private void GenerateOpenDelegateSR()
    {
		CardListScene.TargetRarity = CardBase.Rarity.SuperRare;
		GenerateOpen();
	}

	private void GenerateOpenDelegateR()
    {
		CardListScene.TargetRarity = CardBase.Rarity.Rare;
		GenerateOpen();
	}

	private void GenerateOpenDelegateHN()
    {
		CardListScene.TargetRarity = CardBase.Rarity.HighNormal;
		GenerateOpen();
	}

}
