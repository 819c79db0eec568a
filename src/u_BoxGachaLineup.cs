/// <summary>
/// Per-player lineup row. u_BoxGacha.TotalNum sums num over the rows with its boxGachaId.
/// </summary>
public class u_BoxGachaLineup
{
    public int boxGachaId;
	public int prizeSetNo;
	public int num;
}
