/*
 * Lets the player spend status points across the type gauges, keeping a local remaining count in
 * statusPoint that restarts from the stored value each time Setting runs. Gauges report spends
 * through PointChangeAction, which updates the count and every gauge's buttons. OK asks for
 * confirmation, then sends each gauge's changePoint over HTTP and closes the window when the reply
 * arrives. isSendHttp and IsSystemWindowOpen block further changes while a request or the
 * confirmation is pending.
 */
using UnityEngine;
using System.Collections.Generic;
using Brinotor;

public class RoomStatusWindow : MonoBehaviour
{
	private WindowController windowCtrl;
	
	public UiLabelTextId extraPointLabel;
	public UiLabelTextId limitPointLabel;
	
	public UIButton okBtn;
	public SystemWindowController systemWindowCtrl;
	
	public List<TypeGauge> typeGaugeList = new List<TypeGauge>();
	public int statusPoint;
	private bool isSendHttp = false;
	private bool IsSystemWindowOpen = false;
	

	/// <summary>
	/// The gauge limit falls back to 0 when the level record is missing; gauges get type indices 1,
	/// 2, 3 and so on in list order.
	/// </summary>
	public void Setting (
	)
	{
		Seiyu seiyu = KotodamaCommon.myStatus.GetSeiyu();
		
		statusPoint = KotodamaDataManager.u_chara.statusPoint;
		ExtraPointLabelUpdate();
		
		m_CharaLv mch = seiyu.mCharaLv;
		int max = 0;
		if(mch != null)
		{
			max = mch.maxStatusTypeVol;
		}
		
		limitPointLabel.LabelReplaceP1ReWrite((int)max);
		
		
		CharaTypeParam btp = seiyu.BaseTypesParam;
		CharaTypeParam atp = new CharaTypeParam();
		atp.TypeParamAdd(seiyu.DressTypesParam);
		atp.TypeParamAdd(seiyu.AbilityTypeParam);
		
		int i = 1;
		foreach (var item in typeGaugeList)
		{
			item.InitGaugeBonus(btp.TypeParamGet(i), atp.TypeParamGet(i), max, PointChangeAction);
			item.ButtonActiveChange(statusPoint);
			i++;
		}
	}
	
	/// <summary>
	/// Accepts a change only if the remaining count covers it, e.g. 5 left and a request of 2
	/// leaves 3, while a request of 6 is refused; a negative add_point always passes and raises the
	/// count.
	/// </summary>
	private bool PointChangeAction( int add_point )
	{
		if(isSendHttp)
		{
			return false;
		}
		
		if(IsSystemWindowOpen)
		{
			return false;
		}
		
		if(statusPoint >= add_point)
		{
			statusPoint -= add_point;
			ExtraPointLabelUpdate();
			
			foreach (var item in typeGaugeList)
			{
				item.ButtonActiveChange(statusPoint);
			}
			
			KotodamaSound.PlaySE( KotodamaSound.SeList.Select );
			return true;
		}
		
		return false;
	}

	void Awake ()
	{
	windowCtrl = GetComponent<WindowController> ();
	
	EventDelegate.Add (okBtn.onClick, OkDelegate);
	}

	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// OK is enabled only while the local count differs from the stored one, so it stays off until
	/// a point is placed.
	/// </summary>
	void ExtraPointLabelUpdate()
	{
		extraPointLabel.LabelReplaceP1ReWrite(statusPoint);
		
		if (statusPoint == KotodamaDataManager.u_chara.statusPoint)
		{
			okBtn.isEnabled = false;
		}
		else
		{
			okBtn.isEnabled = true;
		}
	}

	private void OkDelegate()
	{
		// Only the first eight gauges are checked, and only a positive change opens the
		// confirmation.
		if(
			typeGaugeList[0].changePoint > 0
		|| typeGaugeList[1].changePoint > 0
		|| typeGaugeList[2].changePoint > 0
		|| typeGaugeList[3].changePoint > 0
		|| typeGaugeList[4].changePoint > 0
		|| typeGaugeList[5].changePoint > 0
		|| typeGaugeList[6].changePoint > 0
		|| typeGaugeList[7].changePoint > 0
		)
		{
			IsSystemWindowOpen = true;
			systemWindowCtrl.SystemWindowOpen(50357110, ParamSendStartFix);
		}
	}
	
	private void ParamSendStartFix( int sel )
	{
		IsSystemWindowOpen = false;
		
		// Selection 0 returns without sending, leaving the allotted points in place.
		if( sel == 0 )
		{
			return;
		}
		
		isSendHttp = true;
		
		KotodamaHttpAccessor.chara_AllotStatus(
			typeGaugeList[0].changePoint
			,typeGaugeList[1].changePoint
			,typeGaugeList[2].changePoint
			,typeGaugeList[3].changePoint
			,typeGaugeList[4].changePoint
			,typeGaugeList[5].changePoint
			,typeGaugeList[6].changePoint
			,typeGaugeList[7].changePoint
			, OnFinishchara_AllotStatus
			);
	}
	
	private int OnFinishchara_AllotStatus ( HttpRecvData_chara_AllotStatus recvData )
	{
		isSendHttp = false;
		
		windowCtrl.Close();
		
		return 0;
	}
	
}
