/// <summary>
/// Day and week counters with their dates for league switching.
/// </summary>
public class s_LeagueSwitch{
	public int dayNo;
	public int dayDate;
	public int weekNo;
	public int weekDate;
}
