/// <summary>
/// Home screen badge data: new flags and counts for reports, presents and friend offers.
/// </summary>
public class u_HomeParameter
{
    //レポート
    public bool reportNew;
    public int reportNum;

    //プレゼント
    public int presentNum;

    //フレンド申請
    public bool friendOfferNew;
    public int friendOfferNum;
}
