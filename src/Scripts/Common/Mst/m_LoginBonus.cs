/// <summary>
/// Master row for a login bonus campaign, with display and receiving periods.
/// </summary>
public class m_LoginBonus
{
	public int id;
	public enum Cate{
		Normal=0,
		Special=1,
	}
	public int cate;
	public int toTime;//終了日時
	public int fromTime;//開始日時
	public int priority;//ログインボーナス画面のタブに使う数字
	public int regToTime;//ログイン受け取り期間終了
	public int regFromTime;//ログイン受け取り期間開始
}
