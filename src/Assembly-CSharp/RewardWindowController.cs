/*
 * Drives an animated reward window that lists prize items and can then show a second page of type
 * gauges. Open or OpenNoStatus sets the open animator bool. PrizeSetAdd and PrizeItemAdd create
 * stacked prize rows and add each row's type values into prizeTypeParam. The first close button
 * either switches to the gauge page or closes fully through Close2. Close2 destroys the rows,
 * clears the sum and calls windowCloseDelegate.
 */
using Brinotor;
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardWindowController : AnimatorPlayController
{
	public delegate void WindowCloseDelegate();

	private const string OPEN_BOOL = "Open_bool";

	private const string REWARD_NUM = "RewardCount_int";

	private const string STATUS_BOOL = "Window2_bool";

	public WindowCloseDelegate windowCloseDelegate;

	public UIButton closeButton1;

	public UIButton closeButton2;

	public GameObject rewardObj;

	public GameObject prizeItemObj;

	public float size_y;

	public List<TypeGauge> typeGaugeList;

	/// <summary>
	/// Set by Open and cleared by OpenNoStatus; Close moves to the gauge page only while this is
	/// true.
	/// </summary>
	private bool StatusDisp;

	[HideInInspector]
	public bool IsOpen;

	public bool debug_open_trg;

	public bool debug_close_trg;

	public bool debug_add_prize;

	public bool debug_gauge;

	public KotodamaSound.SeList OpenSE = KotodamaSound.SeList.Select;

	public KotodamaSound.SeList CloseSE = KotodamaSound.SeList.Select;

	public KotodamaSound.SeList OpenSE2 = KotodamaSound.SeList.Select;

	public KotodamaSound.SeList CloseSE2 = KotodamaSound.SeList.Ok;

	private List<GameObject> prizeObjList = new List<GameObject>();

	private CharaTypeParam prizeTypeParam = new CharaTypeParam();

	public int debug_add_prize_id = 110000001;

	private void Awake()
	{
		InitAnimatorPlayController();
		EventDelegate.Add(closeButton1.onClick, Close);
		EventDelegate.Add(closeButton2.onClick, Close2);
	}

	private void InitWork()
	{
		// Clearing the summed values and destroying the rows here lets the next opening start from
		// an empty list and a zero sum.
		prizeTypeParam.TypeParamClear();
		foreach (GameObject prizeObj in prizeObjList)
		{
			UnityEngine.Object.Destroy(prizeObj);
		}
		prizeObjList.Clear();
	}

	public void Open()
	{
		SetBool("Open_bool", true);
		StatusDisp = true;
		KotodamaSound.PlaySE(OpenSE);
		IsOpen = true;
	}

	public void OpenNoStatus()
	{
		SetBool("Open_bool", true);
		StatusDisp = false;
		KotodamaSound.PlaySE(OpenSE2);
		IsOpen = true;
	}

	private void Close()
	{
		// The gauge page is shown only when TypeParamZeroCheck on the summed prize values returns
		// true and the window was opened with Open. Otherwise the first button closes the window
		// the same way as the second.
		if (prizeTypeParam.TypeParamZeroCheck() && StatusDisp)
		{
			SetBool("Open_bool", false);
			SetBool("Window2_bool", true);
			SetTypeGauge();
			KotodamaSound.PlaySE(CloseSE);
		}
		else
		{
			Close2();
		}
	}

	private void Close2()
	{
		SetBool("Open_bool", false);
		SetBool("Window2_bool", false);
		InitWork();
		// The delegate runs before IsOpen is reset, so a handler that reads IsOpen still sees
		// true.
		if (windowCloseDelegate != null)
		{
			windowCloseDelegate();
		}
		KotodamaSound.PlaySE(CloseSE2);
		IsOpen = false;
	}

	public void PrizeSetAdd(int prize_set_no)
	{
		List<int> prizeSetIdList = PrizeWork.GetPrizeSetIdList(prize_set_no);
		foreach (int item in prizeSetIdList)
		{
			PrizeItemAdd(item);
		}
	}

	public void PrizeItemAdd(int prize_id)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(prizeItemObj);
		NguiSupport.SetParent(gameObject, rewardObj.transform);
		gameObject.name += prize_id;
		Vector3 localPosition = gameObject.transform.localPosition;
		// Each row goes one size_y below the previous one, using the count before this row is
		// added: with size_y 80, the third row sits at y -160.
		localPosition.y = 0f - size_y * (float)prizeObjList.Count;
		gameObject.transform.localPosition = localPosition;
		PrizeItem component = gameObject.GetComponent<PrizeItem>();
		component.InitPrizeId(prize_id);
		prizeTypeParam.TypeParamAdd(component.PrizeTypeParam());
		prizeObjList.Add(gameObject);
		// The animator gets the row count after the add, so the count is 1 after the first item.
		SetInteger("RewardCount_int", prizeObjList.Count);
	}

	private void SetTypeGauge()
	{
		CharaTypeParam baseTypesParam = KotodamaCommon.myStatus.GetSeiyu().BaseTypesParam;
		int num = 1;
		foreach (TypeGauge typeGauge in typeGaugeList)
		{
			typeGauge.typeName.text = SingletonMonoBehaviour<AllCsvList>.instance.GetText(50000010 + num, 1);
			typeGauge.InitGauge(baseTypesParam.TypeParamGet(num), prizeTypeParam.TypeParamGet(num));
			num++;
		}
	}

	private void Update()
	{
		UpdateAnimatorPlayController();
		// Each debug flag is cleared before its action runs, so setting it in the inspector runs
		// the action once.
		if (debug_open_trg)
		{
			debug_open_trg = false;
			Open();
		}
		if (debug_close_trg)
		{
			debug_close_trg = false;
			Close();
		}
		if (debug_add_prize)
		{
			debug_add_prize = false;
			PrizeItemAdd(debug_add_prize_id);
		}
		if (debug_gauge)
		{
			debug_gauge = false;
			SetTypeGauge();
		}
	}
}
