public class m_WorkEndStateRate
{
	public int endState;
	public int grade;
	/// <summary>
	/// revicePrmFrom and revicePrmTo bound one range for each endState and grade.
	/// </summary>
	public int revicePrmFrom;//補正されている値で
	public int revicePrmTo;//この範囲に収まっているなら、値比率に合わせて　形態ごと進捗値に対して　進捗値を補正する
	public int rate;//その値に対しての印象差分
}
