/*
 * Holds the serial code screen's widgets, routes its buttons to SerialMain on the same object, and
 * sends the entered code with serial_Use. The reply's result code picks a message for the system
 * window, and success also clears the input. IsActive reports true while the UI animator or the
 * system window is active, and SerialMain uses it to ignore input and hold back step changes.
 */
using UnityEngine;
using Brinotor;

public class SerialGameObject : MonoBehaviour
{
    SerialMain serialMain; // シリアルシーンメインスクリプト
    public AnimatorPlayController uiRootAnimCtrl;   // アニメーション再生制御

    // システムウィンドウ
    public SystemWindowController systemWindow;

    public KotodamaWebViewer webViewer;

    // 戻るボタン
    public UIButton backButton;
    //	ソーシャルへシリアルコード送信ボタン
    public UIButton selectButton;

    //	キャンペーンページの表示ボタン
    public UIButton campaignButton;
    //	履歴ページの表示ボタン
    public UIButton historyButton;

    //	シリアルコード入力用インプット
    public UIInput serialcodeInput;
    //	ヘルプ
    public UiLabelScroll helpBar;
    const int HELP_TEXT_ID = 50607001;
    /// <summary>
    /// Offsets the base help text id, e.g. ex_id 2 gives 50607003.
    /// </summary>
    int HelpTextId(int ex_id) { return HELP_TEXT_ID + ex_id; }
    /// <summary>
    /// Reads the input's label text.
    /// </summary>
    public string serialcodeText { get { return serialcodeInput.label.text; } }


    /// <summary>
    /// Either the root animation or the system window counts as busy; only when neither is active
    /// does SerialMain accept input.
    /// </summary>
    public bool IsActive
    {
        get
        {
            // アニメーション停止
            if (uiRootAnimCtrl.IsActive)
            {
                return true;
            }

            if (systemWindow.IsActive)
            {
                return true;
            }

            return false;
        }
    }


    //==========================================================================
    // 初期化（起動時１回）
    void Awake()
    {
        // The button handlers belong to SerialMain, so that component must be on this object
        // before these bindings run.
        serialMain = GetComponent<SerialMain>();

        EventDelegate.Add(backButton.onClick, serialMain.BackButtonClick);

        EventDelegate.Add(selectButton.onClick, serialMain.SelectButtonClick);

        EventDelegate.Add(campaignButton.onClick, serialMain.CampaignButtonClick);
        EventDelegate.Add(historyButton.onClick, serialMain.HistoryButtonClick);
    }

    //==========================================================================
    // 初期化（起動時１回）
    void Start()
    {
        helpBar.SetText(HELP_TEXT_ID);
    }

    //==========================================================================
    // メイン処理
    void Update()
    {

    }



    //==========================================================================
    // シリアルコードをチェック
    public void CheckSerialCode()
    {
        // A null or empty code sends nothing and shows no message.
        if (!string.IsNullOrEmpty(serialcodeText))
        {
            Debug.Log(serialcodeText);

            KotodamaHttpAccessor.serial_Use(serialcodeText, OnFinishserial_Use);
        }
    }

    int OnFinishserial_Use(HttpRecvData_serial_Use recvData)
    {
        // A nonzero result is an error; codes not listed fall back to the same message as
        // SerialNotExist.
        if (recvData.r != 0)
        {
            switch (recvData.r)
            {
                case HttpRecvDataBase.RCode.SerialBlocking:
                    {
                        //ブロック中
                        OpenSystemWindow(60007062); // 「シリアルキャンペーンが開催されていない時はエラー
                        break;
                    }
                case HttpRecvDataBase.RCode.SerialNotExist:
                    {
                        //存在しない
                        OpenSystemWindow(60007061); // 「形式が異なります」
                        break;
                    }
                case HttpRecvDataBase.RCode.SerialUsed:
                    {
                        //使用済み
                        OpenSystemWindow(60007063); // 「シリアルコードは使用できません」
                        break;
                    }
                case HttpRecvDataBase.RCode.SerialDuplicate:
                    {
                        //同じキャンペーン
                        OpenSystemWindow(60007064); // 「同じシリアルコードは使用できません」
                        break;
                    }
                default:
                    {
                        OpenSystemWindow(60007061); // 「形式が異なります」
                        break;
                    }
            }
        }
        else
        {
            //成功
            OpenSystemWindow(60007060); // 「シリアルコードを受け付けました」
            // Cleared only on success, so a rejected code stays in the input for editing.
            serialcodeInput.value = null;
        }

        // Logged for every reply, success or not.
        Debug.Log("IABTEST: FINISH " + LitJson.JsonMapper.ToJson(recvData));

        return 0;
    }

    /// <summary>
    /// Passes columns 1, 2 and 3 of the given text entry to the system window.
    /// </summary>
    public void OpenSystemWindow(int textID)
    {
        systemWindow.SystemWindowOpen(
            AllCsvList.instance.GetText(textID, 1),
            AllCsvList.instance.GetText(textID, 2),
            AllCsvList.instance.GetText(textID, 3));
    }

}
