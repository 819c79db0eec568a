/// <summary>こえったグループマスター<summary>
public class m_KoettaGroup
{
    /// <summary>
    /// Named values for the group id field; 98 and 99 stand apart from the numbered groups 1 to 4.
    /// </summary>
    public enum GroupId {
        GROUP_ID_1 = 1,
        GROUP_ID_2 = 2,
        GROUP_ID_3 = 3,
        GROUP_ID_4 = 4,
        GROUP_ID_98 = 98,
        GROUP_ID_99 = 99
    }

    /// <summary>グループID</summary> 
    public int id;

    /// <summary>アイコンID</summary> 
    public int iconId;

    /// <summary>表示名テキストID</summary> 
    public int textId;

    /// <summary>ユーザーが表示するのに必要なストーリーID（0だとストーリー必要なし）</summary> 
    public int needStoryId;
}
