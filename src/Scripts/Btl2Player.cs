/// <summary>
/// バトルのプレイヤー番号
/// </summary>
public enum Btl2Player
{
	Other = 0,			// どちらでもない(両者・ラウンド勝者なし)
	Player1 = 1,		// ホスト側(COM対戦ではユーザー)
	Player2 = 2,		// クライアント側(COM対戦では敵)

	// AI判定用(COM対戦での呼び方)
	Player = Player1,
	Enemy = Player2,
}
