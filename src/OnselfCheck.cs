/// <summary>
/// 自分側か相手側か(端末から見た区分)
/// </summary>
public enum OnselfCheck
{
	/// <summary>
	/// My is 0, so a default-initialized OnselfCheck means My.
	/// </summary>
	My,			// 自分
	Enemy,		// 相手
}
