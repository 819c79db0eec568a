namespace Brinotor
{
	/// <summary>
	/// データの持ち主の区分(声優・衣装・カード・ユーザーステータス)
	/// </summary>
	public enum Classification
	{
		User,		// 自分(ユーザーデータ)
		Enemy,		// 対戦相手(相手のユーザーデータ)
		Npc,		// NPC(マスタデータ)
		Mine,		// 自分側(プレイヤー)
	}
}
