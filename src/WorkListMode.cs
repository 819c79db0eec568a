/// <summary>
/// お仕事一覧（ステップ１）の枠の種類
/// </summary>
public enum WorkListMode
{
	Work,	// お仕事あり
	/// <summary>
	/// WorkTopComponent.Init only shows its object; no other setup.
	/// </summary>
	Temp,	// 空き枠（お仕事を選べる）
	Lock,	// ロック中（スケジュール枠が開放されていない）
}
