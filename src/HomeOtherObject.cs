/*
 * Runs the home screen's other-items menu: Awake wires six buttons, Start finds the HomeMain in
 * the scene, and each click ends the home screen toward its own scene. OpenOtherMenu shows the
 * serial code button only when the general settings enable it.
 */
using UnityEngine;

/// <summary>
/// ホーム画面　その他メニュー
/// アイテム一覧、引継ぎコード発行、シリアルコード、マネージャー、キャラクター管理、オプションへ
/// </summary>
public class HomeOtherObject : MonoBehaviour
{
    //button
    public UIButton itemListButton;
    public UIButton codeIssueButton;
    public UIButton serialButton;
    public UIButton managerButton;
    public UIButton createCharacterButton;
    public UIButton optionButton;

    private HomeMain homeMain;

    void Awake()
    {
        EventDelegate.Add(itemListButton.onClick, ItemListButtonClick);
        EventDelegate.Add(codeIssueButton.onClick, CodeIssueButtonClick);
        EventDelegate.Add(serialButton.onClick, SerialButtonClick);
        EventDelegate.Add(managerButton.onClick, ManagerButtonClick);
        EventDelegate.Add(createCharacterButton.onClick, CreateCharacterButtonClick);
        EventDelegate.Add(optionButton.onClick, OptionButtonClick);
    }

    void Start()
    {
        // The click handlers use homeMain, which is assigned here in Start, not in Awake where the
        // handlers are added.
        homeMain = FindObjectOfType<HomeMain>();
    }

    /// <summary>
    /// その他メニューを開く
    /// </summary>
    public void OpenOtherMenu()
    {
        m_GeneralSetting general = KotodamaDataManager.m_general;
        // Without general settings loaded, the serial button keeps whatever visibility it already
        // had.
        if (general == null)
        {
            return;
        }
        //シリアルコード有効フラグ
        if (1 == general.codeEnable)
        {
            // Only a codeEnable of exactly 1 shows the button; 0 or any other value hides it.
            serialButton.gameObject.SetActive(true);
        }
        else
        {
            serialButton.gameObject.SetActive(false);
        }
    }

    void ItemListButtonClick()
    {
        homeMain.EndHome(GameScene.item_list);
    }

    void CodeIssueButtonClick()
    {
        homeMain.EndHome(GameScene.code_issue);
    }

    void SerialButtonClick()
    {
        homeMain.EndHome(GameScene.serial);
    }

    void ManagerButtonClick()
    {
        homeMain.EndHome(GameScene.manager);
    }

    void CreateCharacterButtonClick()
    {
        homeMain.EndHome(GameScene.create_character);
    }

    void OptionButtonClick()
    {
        homeMain.EndHome(GameScene.option);
    }
}
