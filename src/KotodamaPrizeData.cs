/*
 * Puts a reward's icon and name into UI parts. A dress reward uses the dress icon looked up by
 * prm1. Everything else, including a dress id not found in the list, falls back to the generic
 * icon chosen from kind, prm1 and prm2.
 */
using UnityEngine;
using Brinotor;

// 報酬(m_Prize)のアイコンと名前の表示
public class KotodamaPrizeData {

	/*
	 * 報酬のアイコンをセット
	 */
	public static void SetPrizeIcon(GameObject icon_yard, m_Prize prize) {
		if (prize.kind == (int)PrizeKind.Type.Dress) {
			// 衣装はドレスのアイコン
			Dress dr = AllCsvList.instance.GetDress2Id(prize.prm1);
			if (dr != null) {
				KotodamaIconKind.DressIconSet(icon_yard, KotodamaCommon.DressIconFileName(dr.IconId), true);
				return;
			}
		}
		KotodamaIconKind.IconSet(icon_yard, KotodamaIconKind.IconName(prize.kind, prize.prm1, prize.prm2));
	}

	/*
	 * 報酬の名前をセット
	 */
	public static void SetPrizeText(UiLabelTextId label, m_Prize prize) {
		label.SetLabelText(KotodamaIconKind.Text(prize.kind, prize.prm1, prize.prm2));
	}
}
