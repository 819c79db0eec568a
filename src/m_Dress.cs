/// <summary>衣装アイテムマスタ</summary>
public class m_Dress
{
    /// <summary>アイテムID</summary>
    public int id;

    /// <summary>表示順番号</summary>
    public int sortNo;

    /// <summary>テキストID</summary>
    public int textId;

    /// <summary> アイコン画像ID </summary>
	public int iconId;

    /// <summary>モデルデータID</summary>
    public int modelId;

    /// <summary>アクションIDテーブル</summary>
    public int reactionId;

    /// <summary>対象キャラID</summary>
    public int charaId;

    /// <summary>種別</summary>
    public int cate;

    /// <summary>選択台詞ID</summary>
    public int serifId;

    /// <summary>アビリティ装着可能枠数</summary>
    public int abilitySlotNum;

    /// <summary>元気の値</summary>
	public int happy;
    /// <summary>怒りの値</summary>
    public int angry;
    /// <summary>素直の値</summary>
    public int sorry;
    /// <summary>笑顔の値</summary>
    public int funny;
    /// <summary>愛情の値</summary>
    public int love;
    /// <summary>つんでれの値</summary>
    public int hate;
    /// <summary>ねつの値</summary>
    public int desire;
    /// <summary>クールの値</summary>
    public int brave;

    /// <summary>元気の成長アップ値</summary>
    public int happyGrow;
    /// <summary>怒りの成長アップ値</summary>
    public int angryGrow;
    /// <summary>素直の成長アップ値</summary>
    public int sorryGrow;
    /// <summary>笑顔の成長アップ値</summary>
    public int funnyGrow;
    /// <summary>愛情の成長アップ値</summary>
    public int loveGrow;
    /// <summary>つんでれの成長アップ値</summary>
    public int hateGrow;
    /// <summary>ねつの成長アップ値</summary>
    public int desireGrow;
    /// <summary>クールの成長アップ値</summary>
    public int braveGrow;
    
    /// <summary>元気のサインアップ値</summary>
    public int happySign;
    /// <summary>怒りのサインアップ値</summary>
    public int angrySign;
    /// <summary>素直のサインアップ値</summary>
    public int sorrySign;
    /// <summary>笑顔のサインアップ値</summary>
    public int funnySign;
    /// <summary>愛情のサインアップ値</summary>
    public int loveSign;
    /// <summary>つんでれのサインアップ値</summary>
    public int hateSign;
    /// <summary>ねつのサインアップ値</summary>
    public int desireSign;
    /// <summary>クールのサインアップ値</summary>
    public int braveSign;
}
