/// <summary>レベルアップで上昇した項目(RewardLevelupの表示順リストの値)</summary>
public enum PARAM_UP {
	/// <summary>
	/// Values start at 1, so 0 is no item. The rest run 2 to 6.
	/// </summary>
	LV = 1,				// キャラLv
	LP,					// LP(スタミナ)
	POINT,				// ステータスポイント
	POINT_LIMIT,		// 能力上限
	LV_LIMIT,			// レベル上限(仲良しレベル)
	FRIEND,				// フレンド数
}
