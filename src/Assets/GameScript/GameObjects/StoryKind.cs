/// <summary>
/// ストーリーの種類 (m_Story.kind)
/// 3..次章予告 4..おしごとイベント は一覧に出ないので持たない
/// </summary>
public enum StoryKind
{
	Main = 1,	// メインストーリー
	Sub = 2,	// サブストーリー
}
