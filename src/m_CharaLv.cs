/// <summary>キャラLVマスタ</summary>
public class m_CharaLv
{
    /// <summary>キャラLVタイプ × レベル</summary>
    public int id;

    /// <summary>次のレベルに必要なファン数</summary>
    public int nextFunNum;

    /// <summary>スタミナ最大値</summary>
    public int maxStamina;

    /// <summary>キャラLVの成長テーブルに利用するタイプ番号</summary>
    public int typeGrow;

    /// <summary> 仲良しLv.最大値 </summary>
    public int maxRelashipLv;

    /// <summary> ステータスポイント数 </summary>
    public int maxStatusTypeVol;

    /// <summary> カテゴリ別重みつけ数値の合計最大値 </summary>
    public int maxWorkTypeVol;
}
