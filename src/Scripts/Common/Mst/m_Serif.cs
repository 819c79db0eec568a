public class m_Serif
{
	public int id;//連番
	public int sortNo;//新キャラ付きで欲しかったので新たに追加するもの
	public int directionId;//感情などの演出方向
	public int charaId;//キャラID
	public int imgId;//フキダシ画像
	public int textId;//セリフID
	public int pgTextId;//ゲーム画面表示文字
	public int pgCharaTextId;//コーデ画面表示文字
	public int kind;//セリフの種類@ゲーム内@ガチャ特定演出
	public int type;//付属セリフ演出の元（SR1 SR2か ただしselectなら詳細分岐あり）:予期せぬバグが無い限りここには０強制
	/// <summary>
	/// cost and rarity only matter for SR gacha results.
	/// </summary>
	public int cost;//ガチャ結果SR限定のゲーム消費コスト
	public int rarity;//ガチャ結果SR限定のセリフの排出時用のレアリティ
	public int baseScore;//ベーススコア
	public int skillId;//スキル
	public int voiceId;//音声用のID
	public int serifGrowType;//帰属するセリフ系統タイプ
	public int prizeSetId;//セリフの獲得時に得る報酬セットid
	public int basePrice;//セリフ種売却価格
}
