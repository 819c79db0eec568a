/*
 * Gathers app-wide constants: target OS, keys, limits, service close time, and enums for battle
 * results and resource kinds. It also holds the server domain and environment used to build
 * request URLs. On first access, the domain, env and abDomain properties fill their backing fields
 * with built-in defaults. Each setter also writes the new value to a text file under DATA_DIR.
 * urlBase and abUrlBase join these values into base URLs.
 */
using System;

public static class KotodamaSetting
{
	//ゲーム側で使用しているOS
	public const OS_TYPE OS = OS_TYPE.ANDROID_GOOGLE;
	
    // --- for HTTP. ---
    public const string HTTP_COMMON_KEY = "YOUR_HTTP_COMMON_KEY";
    public const string HTTP_COMMON_IV  = "YOUR_HTTP_COMMON_IV";
  

    // --- for DB. ---
    public const int LESSON_LOG_MAX_SHOW_NUM = 30;

    public const int SERIF_DISPOSE_MONEY_COEF = 10;

	public enum OS_TYPE{
		ANDROID_GOOGLE = 1,
		ANDROID_RAKUTEN = 11,
		IOS = 2,
	}
	
	public const string GOOGLE_IAB_KEY = "YOUR_GOOGLE_IAB_PUBLIC_KEY";

	// アプリ公開鍵(キー管理画面に表示されるキー)
	public const string RAKUTEN_LICENSE_KEY = "";

	public const int REGULAR_HTTP_INTERVAL = 600;

    // サービスの終了日(2016/09/30 15:00:00 JST)
    public const int SERVICE_CLOSE_UNIXTIME = (int)1475215200;

    //勝利判定
	public enum BattleResult{
		None = -1,
		Win = 2,
		Draw = 1,
		Lose = 0
	}
	
	//主に消費リソースを判定させるときに使用
	public enum ResourceKind{
		None = 0,
		Coin,	//まごこころ
		Money,	//かたみ
		Crystal,//わだま
		Stamina,//かなで(なかよし)
		Serif,	//ことのは
		Dress,	//ころも
		Fan,	//おうぎ
		Item,	//熟語
		Bp,		//かけら
		PvpBp,	//対人かけら
		Type	//属性
	}
    //--------------------------------------------
    private static bool initialized = false;

    private static void initialize() {
        _domain = "game.studio.example";
        _env    = "a";
        _abDomain = "contents.studio.example";
        initialized = true;
        return; 
    }

    //--------------------------------------------
    public static string _domain, _env, _abDomain;

    public static string domain {
        get {
            if (!initialized) initialize();
            return _domain;
        }
        set {
			// Initializing before storing matters: otherwise the next get would run initialize and
			// overwrite the value just set with the default.
			if (!initialized) initialize();
			_domain	= value;
			KotodamaFileManager.writeTextFile(value, KotodamaFilePath.DATA_DIR, "domain");
        }
    }

    public static string env {
        get {
            if (!initialized) initialize();
            return _env;
        }
        set {
			if (!initialized) initialize();
			_env	= value;
			KotodamaFileManager.writeTextFile(value, KotodamaFilePath.DATA_DIR, "env");
        }
    }

    public static string abDomain {
        get {
            if (!initialized) initialize();
            return _abDomain;
        }
        set {
			if (!initialized) initialize();
			_abDomain	= value;
			KotodamaFileManager.writeTextFile(value, KotodamaFilePath.DATA_DIR, "abDomain");
        }
    }

    public static string urlBase {
        get {
            return "http://" + domain + "/" + env + "/play_";
        }
    }

    public static string abUrlBase {
        get {
            return "http://" + abDomain + "/unityab/" + env + "/";
        }
    }
}
