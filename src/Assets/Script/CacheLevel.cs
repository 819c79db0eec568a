/// <summary>
/// リソースキャッシュの保護レベル
/// ResourceLoader.ResourceClear(lv) は lv 以上のものを消すので、上ほど消えにくい
/// </summary>
public enum CacheLevel
{
	/// <summary>
	/// The numeric order decides what ResourceClear removes, so a new level must be placed by how
	/// hard it should be to clear.
	/// </summary>
	MostImportant = 0,	// 消さない（ローディング表示など）
	Protect,			// ＳＥなど常駐
	ProtectDress,		// 着ている衣装
	ProtectFinally,		// 演出中のみ保護（ガチャ演出など）
	Normal,				// シーン切り替えで消す
}
