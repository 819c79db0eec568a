/*
 * Names of the files and folders used for locally stored data. The two const values are fixed at
 * compile time, while the others are static fields that can be reassigned while the app runs.
 */
using LitJson;

public static class KotodamaFilePath
{
    public const string USER_IDENTIFY = "registerdiddata";
    public const string DATA_DIR = "data";
	
    public static string MST_TIME = "msttime";
    public static string MST_NAME_LIST = "mstnamelist";
    public static string OPTION = "option";
	public static string CARD_SORT_FILTER	= "cardsortfilter";
	public static string CARD_OPTION		= "cardoption";
	public static string NOTIFICATION_SETTING = "notificationseting";
	public static string KOETTA_DATA_POST	= "koettadatapost";
	public static string KOETTA_DATA_GROUP	= "koettadatagroup";
    public static string CACHE_FOLDER = "cache";
}
