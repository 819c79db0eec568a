/*
 * Runs the serial scene as a small step machine: handlers set requestStep, and Update applies it
 * through UpdateStep only while SerialGameObject is not busy. Leaving sets the End_bool animator
 * flag, stores the target scene and requests ScencEnd, so the scene call happens on the first
 * frame when the animation and any system window are no longer active. Every button handler
 * returns early while the view reports busy.
 */
using UnityEngine;
using Brinotor;

// シリアルシーン。メイン管理
[RequireComponent (typeof(SerialGameObject))]
public class SerialMain : MonoBehaviour
{
    public enum SerialStep
    {
        None = 0,		// なし
        Top,			// トップ画面
        SendHttp,
        ScencEnd,		// 終了
    };

	
    SerialGameObject serialGameObject; // シリアルシーン管理スクリプト
    /// <summary>
    /// Starts at Top while nowStep starts at None, so the first UpdateStep moves to Top.
    /// </summary>
    SerialStep requestStep = SerialStep.Top;	// 次に行われる処理を設定
    SerialStep nowStep;							// 現在行われている処理
	GameScene nextScene;							// シーン遷移先
	
	
	//==========================================================================
	//	初期化（起動時１回のみ）
	void Awake ()
	{
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
		serialGameObject = GetComponent<SerialGameObject>();
	}
	
	void OnDestroy()
	{
		Debug.Log("Destroy");
	}
	
	void Start()
	{
		KotodamaSound.PlayBGM(KotodamaSound.BgmList.BGM0001);
	}
	
	
    //==========================================================================
    // メイン（毎フレーム呼ばれます）
    void Update()
    {
        if (serialGameObject.IsActive)
        {
            return;
        }

        UpdateStep();
    }

    //==========================================================================
    // メインの遷移処理
    public void UpdateStep()
    {
        // Acts only when a new step has been requested, so each step's work runs once.
        if (requestStep == nowStep)
        {
            return;
        }
        nowStep = requestStep;
        switch (nowStep)
        {
			case SerialStep.Top:
			{
				break;
			}
		case SerialStep.ScencEnd:
			{
		SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);

				break;
			}
		}
	}

	private void RequestStep( SerialStep change_step )
	{
		if (serialGameObject.IsActive)
        {
            return;
        }

		// Repeated requests for the same step are ignored, so the sound plays once; ScencEnd plays
		// the confirm sound and any other step the select sound.
		if (requestStep == change_step)
		{
			return;
		}
		
		SerialStep extinc = nowStep;
		switch (extinc)
		{
			case SerialStep.Top:
				{
				break;
			}
		}
		
		requestStep = change_step;
		if(requestStep == SerialStep.ScencEnd)
		{
			KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		}
		else
		{
			KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		}
	}
	
	private void EndWork( GameScene next )
	{
		if (serialGameObject.IsActive)
        {
            return;
        }

		
		serialGameObject.uiRootAnimCtrl.SetBool( "End_bool", true );

		nextScene = next;
		RequestStep( SerialStep.ScencEnd );
	}

	public void BackButtonClick ()
	{
		if (serialGameObject.IsActive)
        {
            return;
        }

		// The back button always leads to the home scene.
		EndWork( GameScene.home );
	}
	
	public void SelectButtonClick ()
	{
		if (serialGameObject.IsActive)
        {
            return;
        }
		
		serialGameObject.CheckSerialCode();

	}
	
	public void CampaignButtonClick ()
	{
		if (serialGameObject.IsActive)
        {
            return;
        }
		
		serialGameObject.webViewer.OpenWindow(m_BrowserUrl.Id.SerialCampaign);

		
	}
	
	public void HistoryButtonClick ()
	{
		if (serialGameObject.IsActive)
        {
            return;
        }
		serialGameObject.webViewer.OpenWindow(m_BrowserUrl.Id.SerialHistory);
	}

}
