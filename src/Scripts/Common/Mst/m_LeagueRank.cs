/// <summary>
/// Master row for one league rank: class, name text, images, rank-up threshold and prize set.
/// </summary>
public class m_LeagueRank
{
	public int id;
	public int leagueClass;//開催場所
	public int textId;
	public int enable;//ランクIDは固定で、符号で該当ランクの開催可能不能が制御される
	public int rankUpValue;//ランクアップ現在の値
	public int rankUpPrizeSetNo;//ランクアップ時の獲得品
	public int bgImgId;
	public int logoImgId;
	public int effect;//リーグのランクに変化があったマイルームの演出

}
