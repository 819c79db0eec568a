/// <summary>ユーザーデータ</summary>
public class u_User
{
    /// <summary>
    /// Age bracket choices; Unselected is 0, so a new user reads as Unselected until an age is set.
    /// </summary>
    public enum Age
    {
        Unselected = 0,
        Under16 = 1,
        Under19 = 2,
        Adult = 3,
    }

    /// <summary>ユーザーID</summary>
    public int id;

    /// <summary>プレイヤー名</summary>
    public string name;

    /// <summary>プロダクション名</summary>
    public string productionName;

    /// <summary>自己紹介文</summary>
    public string introduction {
        // A null or empty introduction is replaced by a default text from the CSV text list and
        // stored in the backing field, so later reads return it without another lookup.
        get { //データが無い場合のエラーを回避する為。
            if (_introduction == null || _introduction == string.Empty)
                _introduction = SingletonMonoBehaviour<AllCsvList>.instance.GetText(50901100, 1);
            return _introduction;
        }
        // Setting null or empty makes the next read fill in the default text again.
        set { _introduction = value; }
    }
    
    /// <summary>ターゲット</summary>
    public int charaId;

    /// <summary>お気に入り台詞ID</summary>
    public int favSerifId;

    /// <summary>無償コイン所持数</summary>
    public int freeCoin;

    /// <summary>有償コイン所持数</summary>
    public int payCoin;

    /// <summary>スケジュール編成上限数</summary>
    public int scheduleLimit;

    /// <summary>コーディ保存上限数</summary>
    public int coordiLimit;

    /// <summary>年齢</summary>
    public Age age;

    /// <summary>クレジットカード最終使用日</summary>
    public int rmLastUsedDate;

    /// <summary>クレジットカード参照月の決済金額合計</summary>
    public int rmAmountInMonth;

    /// <summary>チュートリアルの進行状態</summary>
    public int tutoProgress;

    /// <summary>ユーザーコード</summary>
    public string userCode;

    public string ky;

    /// <summary>初期化ベクトル</summary>
    public string iv;

    /// <summary>データ登録時間</summary>
    public int regTime;


    /// <summary>
    /// Backing field for introduction. Reads that should get the default text must go through the
    /// property.
    /// </summary>
    string _introduction;
}
