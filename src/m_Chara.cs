/// <summary>キャラマスタ</summary>
public class m_Chara
{
    /// <summary>キャラID</summary>
    public int id;
    /// <summary>
    /// Names for the id values of the four characters, 1 to 4. The general settings hold one
    /// release-story field and one last-story field per character in this same 1 to 4 numbering and
    /// have no fields for a fifth character.
    /// </summary>
    public enum Id
    {
        Subaru = 1,
        Natsuhi = 2,
        Kotomi = 3,
        Sora = 4,
    }

    /// <summary>キャラクタ名のテキストID</summary>
    public int textId;

    /// <summary>規定コーディID</summary>
    public int coordiId;

    /// <summary>キャラ基礎パラメータ（元気）</summary>
    public int happy;
    /// <summary>キャラ基礎パラメータ（怒り）</summary>
    public int angry;
    /// <summary>キャラ基礎パラメータ（素直）</summary>
    public int sorry;
    /// <summary>キャラ基礎パラメータ（笑顔）</summary>
    public int funny;
    /// <summary>キャラ基礎パラメータ（愛情）</summary>
    public int love;
    /// <summary>キャラ基礎パラメータ（つんでれ）</summary>
    public int hate;
    /// <summary>キャラ基礎パラメータ（ねつい）</summary>
    public int desire;
    /// <summary>キャラ基礎パラメータ（クール）</summary>
    public int brave;

    /// <summary>登録時のキャラのレベル</summary>
    public int charaLv;

    /// <summary>モデルデータのキャラ利用ID</summary>
    public int modelCharaId;

    /// <summary>AIパターン番号</summary>
    public int aiPattern;

    public int useFin;

    /// <summary>Burst不可フラグ</summary>
    public bool unableBurst;

    /// <summary>身長</summary>
    public int height;

    /// <summary>台詞デッキID</summary>
    public int deckId;
}
