/// <summary>
/// Holds a user prize or report entry: category, reward kind with two parameters, cause, title and
/// body texts, read/receive state, and registration and receive times. The Cate enum names the cate
/// values, 1 for report and 2 for present. The State enum names the state values from registered
/// through looked to received.
/// </summary>
public class u_Prize
{
    //このプロパティは、データ取得の必要な、ないの判断に使われる
    //POSTのリクエストデータにはこの情報は設定しないこと。
    public bool prizeExist;

    /// <summary>プレゼントID</summary>
    public int id;

    /// <summary>種類</summary>
    public int cate;
    public enum Cate {
        /// <summary>報告書</summary>
        Report = 1,
        /// <summary>プレゼント</summary>
        Present = 2,
    }

    /// <summary>報酬の種類</summary>
    public int kind;

    /// <summary>パラメータ1</summary>
    public int prm1;

    /// <summary>パラメータ2</summary>
    public int prm2;

    /// <summary>報酬発生理由</summary>
    public int prizeCauseId;

    /// <summary>テキストID</summary>
    public int textId;

    /// <summary>タイトルテキスト</summary>
    public string titleText;

    /// <summary>本文テキスト</summary>
    public string bodyText;

    /// <summary>テキスト用パラメータ1</summary>
    public int textPrm1;
    
    /// <summary>テキスト用パラメータ2</summary>
    public int textPrm2;

    /// <summary>状態</summary>
    public int state;
    public enum State
    {
        /// <summary>新規登録</summary>
        Registerd = 1,
        /// <summary>読んだ</summary>
        Looked = 2,
        /// <summary>受取済み</summary>
        Received = 3,
    }

    /// <summary>登録日時</summary>
    public int regTime;

    /// <summary>受取日時</summary>
    public int getTime;
}
