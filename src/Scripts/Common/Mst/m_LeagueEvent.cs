public class m_LeagueEvent
{
	public int id;//リーグイベントID
	public int textId;//イベント名
	public int imgId;//イベントバナー用画像
	public int startTime;//開始日時
	public int endTime;//終了日時
	/// <summary>
	/// A length of time, unlike startTime and endTime, which are points in time.
	/// </summary>
	public int closeTime;//終了から次のイベント参加可能になるまでの時間
	public int rankingInterval;
	public int sceneNo;//リーグ開催場所
	public int prizePointKind;//加算するランキングポイント種
	public int prizePointVolWin;//勝利時の加算ポイント
	public int prizePointVolLose;//敗北時の加算ポイント
	public int leaguePrizeNoScore;//スコア報酬
	public int leaguePrizeNoRanking;//ランキング報酬
	public int rankingUseWebView;//ランキングはWebViewを使うか
	public int prizeUseWebView;//報酬履歴はWebViewを使うか
}
