using UnityEngine;

// 報酬(m_Prize)の種類 kind の値
// 番号は資源の種類(KotodamaSetting.ResourceKind)と同じ
public class PrizeKind {
	public const int Item = (int)KotodamaSetting.ResourceKind.Item;		// アイテム(prm1=アイテムID prm2=個数)

	public enum Type {
		Serif = (int)KotodamaSetting.ResourceKind.Serif,		// ことのは(カード)
		Dress = (int)KotodamaSetting.ResourceKind.Dress,		// ころも(衣装)
		/// <summary>
		/// This has the same value as Item, so a kind that matches Item also matches NeckErrand.
		/// </summary>
		NeckErrand = (int)KotodamaSetting.ResourceKind.Item,	// 必要数のあるアイテム(prm1=アイテムID prm2=個数)
	}
}
