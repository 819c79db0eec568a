/// <summary>
/// ResourceData の読み込み方法
/// </summary>
public enum LoadingMode
{
	Resource,				// Resourcesから同期読み
	ResourceAsync,			// Resourcesから非同期読み
	BundleAsync,			// アセットバンドルから非同期読み
	BundleCacheOnly,		// アセットバンドルのキャッシュのみ（事前ダウンロード）
	AutoAsync,				// m_AbVerを見てバンドルかResourcesかを決める
	CollectDependencies,	// 依存バンドルの読み込みのみ
}
