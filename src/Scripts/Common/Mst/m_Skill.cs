public class m_Skill{
	public int id;//スキルid
	public int textId;//説明文の番号
	public int conditionTextId;//条件文章

	public int timing;//発揮時のタイミング
	public int timingPrm;//発揮する条件
	public int checkUser;//発揮する相手
	public int checkRange;//条件決定で使う

	public int special;//特殊条件
	public int specialPrm;//特殊条件用のパラメータ

	public int EffectUser;//効果対象
	public int EffectPowerType;//効果タイプ（数値計算方法）
	public int EffectKind;//効果種類
	public int EffectVol;//効果の量


}
