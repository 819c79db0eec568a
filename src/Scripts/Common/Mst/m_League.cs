/// <summary>
/// Master row of league-wide settings: enable flags for the league and its Major and Premier tiers,
/// mini-games per win for each tier, win prizes, two league prize numbers per tier, and WebView
/// switches.
/// </summary>
public class m_League
{
	public int enable;//リーグ開催フラグ
	public int enableMajor;//メジャー開催フラグ
	public int enablePremier;//プレミア開催フラグ
	public int resetHms;
	public int rankingInterval;
	public int miniGameNoSatellite;//1勝当たりのミニゲーム回数
	public int miniGameNoMajor;//1勝当たりのミニゲーム回数
	public int miniGameNoPremier;//1勝当たりのミニゲーム回数
	public int prizeFan;//獲得ファン
	public int prizeMoney;//獲得マニー
	public int prizeRankPoint;//獲得ランクポイント
	public int leaguePrizeNoSatellite1;
	public int leaguePrizeNoSatellite2;
	public int leaguePrizeNoMajor1;
	public int leaguePrizeNoMajor2;
	public int leaguePrizeNoPremier1;
	public int leaguePrizeNoPremier2;
	public int rankingUseWebView;//ランキングはWebViewを使うか
	public int prizeUseWebView;//報酬履歴はWebViewを使うか
}
