/*
 * Shows a character's reward type values next to the current seiyu's base type values. SetReward
 * loads the eight values from u_Chara into prizeTypeParam, then SetTypeGauge fills each gauge in
 * list order.
 */
using Brinotor;
using System.Collections.Generic;
using UnityEngine;

namespace Brinotor
{
	public enum CharaType
	{
		None = 0,
		Happy = 1,
		Angry = 2,
		Sorry = 3,
		Funny = 4,
		Love = 5,
		Hate = 6,
		Desire = 7,
		Brave = 8
	}
}

public class RewardType : MonoBehaviour
{
	public List<TypeGauge> typeGaugeList;

	private CharaTypeParam prizeTypeParam = new CharaTypeParam();

	public void SetReward(u_Chara _uChara)
	{
		prizeTypeParam.TypeParamClear();
		prizeTypeParam.TypeParamSet(_uChara.happy, _uChara.angry, _uChara.sorry, _uChara.funny, _uChara.love, _uChara.hate, _uChara.desire, _uChara.brave);
		SetTypeGauge();
	}

	private void SetTypeGauge()
	{
		CharaTypeParam baseTypesParam = KotodamaCommon.myStatus.GetSeiyu().BaseTypesParam;
		// Gauges use 1-based indexes: the first gauge gets TypeParamGet(1) and text 50000011, and
		// the third gets index 3 and text 50000013.
		int num = 1;
		foreach (TypeGauge typeGauge in typeGaugeList)
		{
			typeGauge.typeName.text = SingletonMonoBehaviour<AllCsvList>.instance.GetText(50000010 + num, 1);
			typeGauge.InitGauge(baseTypesParam.TypeParamGet(num), prizeTypeParam.TypeParamGet(num));
			num++;
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
