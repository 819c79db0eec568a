/// <summary>
/// String constants naming UI parameters, each suffixed with its value type, plus integer step
/// codes. The codes are 0 for none, 1 for initialization, 10 and 20 to 22 for user phases, 11 and
/// 30 to 32 for enemy phases, and 18 and 19 for a round won by the user or by the enemy. They are
/// not in ascending phase order, so they should be compared by name rather than by range.
/// </summary>
class Btl2UiRoot {
    public static string End_bool = "End_bool";
    public static string Step_int = "Step_int";
    public static string ChangeBtn_int = "ChangeBtn_int";
    public static string FieldColor_int = "FieldColor_int";
    public static string ViewClear_bool = "ViewClear_bool";

    public static int STEP_INT_NONE = 0;

    public static int STEP_INT_INITIALIZE = 1;

    public static int STEP_INT_USER_WAIT = 10;
    public static int STEP_INT_USER_SELECT = 20;
    public static int STEP_INT_USER_PLAY = 21;
    public static int STEP_INT_USER_BURST = 22;

    public static int STEP_INT_ENEMY_WAIT = 11;
    public static int STEP_INT_ENEMY_SELECT = 30;
    public static int STEP_INT_ENEMY_PLAY = 31;
    public static int STEP_INT_ENEMY_BURST = 32;
    //↓ ユーザー側切る側/戻す側
    public static int STEP_INT_ROUND_USER_WIN = 18; 
    //↓ 敵側切る側/戻す側
    public static int STEP_INT_ROUND_ENEMY_WIN = 19;

    public static string SinglePlay_bool = "SinglePlay_bool";
    public static string BattleCount_int = "BattleCount_int";
    
}
