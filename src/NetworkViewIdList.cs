/// <summary>
/// 通信で使うNetworkViewの割り当て一覧
/// </summary>
public enum NetworkViewIdList
{
	/// <summary>
	/// This is the only member, with value 0. It is passed to NetworkJoin.GetNetworkViewId.
	/// </summary>
	BattleMain,		// バトル
}
