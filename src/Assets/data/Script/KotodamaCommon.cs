//
//	KotodamaCommon.cs　ことだま汎用クラス
//
using UnityEngine;

namespace Brinotor {
	//
	// Kotodamaで使用する汎用パブリック関数群
	//
	public class KotodamaCommon {
		
		// プロパティ
		public static int	MAX_MONEY = 9999999;		// お金最大
		public static int	MAX_CRYSTAL = 9999999;		// クリスタル最大
		public static int	BaseCalcRate = 1000;		// 基準計算レート
		public static int	BaseCalcRateSkillBuf = 100;	// 基準計算レート
		public static int	ICON_ASSET_BUNDLE_GREATER_ID = 100;
		
		//
		// ユーザーステータスへのアクセッサ
		//
		// ユーザーステータス
		public static UserStatus myStatus {
			get{
				// Each read goes through the GameMain singleton instance rather than a cached
				// copy, so after SeiyuChange replaces the status, this accessor and every accessor
				// built on it return the new object.
				return SingletonMonoBehaviour<GameMain>.instance.myStatus;
			}
		}
		
		// ユーザーデッキ情報
		public static CardDeckSet myCardDeck {
			get {
				return myStatus.MyCardDeckSet;
			}
		}
		
		// 所持衣装リスト
		public static DressSetList myDressSetList {
			get {
				return myStatus.MyDressSetList;
			}
		}
		
		// 基礎能力値
		public static UserAbility myAbility {
			get {
				return myStatus.MyAbility;
			}
		}
		
		//
		// 声優変更処理
		//
		public static void SeiyuChange() {
			// The new UserStatus must be stored before InitCardAndDeck runs, because the next line
			// reaches it again through the singleton. Card and deck setup therefore acts on the
			// fresh status, while objects read earlier from myCardDeck or myDressSetList still
			// point at the old one.
			SingletonMonoBehaviour<GameMain>.instance.myStatus = new UserStatus();
			SingletonMonoBehaviour<GameMain>.instance.myStatus.InitCardAndDeck();
		}
		
		// 現在の声優No. プロパティ
		public static int NowCharaNo {
			get{
				return myStatus.GetSeiyu().CharaNo;
			}
		}
		
		// 敵の声優No. プロパティ
		public static int EnemyCharaNo {
			get{
				return enemyStatus.GetSeiyu().CharaNo;
			}
		}
		
		// 敵ステータス
		public static UserStatus enemyStatus {
			get{
				return SingletonMonoBehaviour<GameMain>.instance.enemyStatus;
			}
			set{
				// Assigning here replaces the status held by the GameMain singleton, which
				// EnemyCharaNo and enemyCardDeck read again on every access.
				SingletonMonoBehaviour<GameMain>.instance.enemyStatus = value;
			}
		}
		
		// 敵デッキ情報
		public static CardDeckSet enemyCardDeck {
			get {
				return enemyStatus.MyCardDeckSet;
			}
		}
		
		// 構造体基準時間
		private static readonly System.DateTime timeSpan = new System.DateTime(0);
		
		//
		// 現在秒数から時間文字列を取得
		//
		public static string GetDateTimeString ( int add_sec, string format ) {
			// The seconds value is handed to CommonUtil.ut2dt unchanged, and the resulting
			// DateTime is formatted with the caller's .NET format string.
			System.DateTime dt = CommonUtil.ut2dt ( add_sec );
			
			return( dt.ToString( format ) );
		}
		
		//
		// 現在秒数から経過時間文字列を取得
		//
		public static string GetTimeSpanString ( int add_sec, string format ) {

			// Adding the seconds to DateTime tick zero turns a duration into a date whose time
			// part is the elapsed time. With HH:mm:ss, 3725 seconds gives 01:02:05, but 90000
			// seconds gives 01:00:00 because the full day moves into the date part. A negative
			// value would go below DateTime.MinValue, so AddSeconds throws
			// ArgumentOutOfRangeException.
			System.DateTime dt = timeSpan.AddSeconds( (double)add_sec );
			return( dt.ToString( format ) );
		}
		
		//
		// 現在日付の取得
		//
		public static System.DateTime NowDateTime() {
			return( CommonUtil.ut2dt( KotodamaDataManager.nowTime ) );
		}
		
		//
		// 無期限判定
		//
		public static bool EndDateForeverCheck( int target_time ) {
			// 2035年より大きな日付指定をしたら無期限とする
			if( target_time == 0 || target_time >= CommonUtil.dt2ut( new System.DateTime( 2035 , 1 , 1 ))) {
				// 無期限
				return( true );
			}
			
			// 非無期限
			return( false );
		}
		
		//--- UIアクセサ ---//
		// HTTPアクセスへのショートカット
		public static UiHttpAccess uiHttpAccess {
			get {
				return( SingletonMonoBehaviour<KotodamaUiAccess>.instance.uiHttpAccess );
			}
		}
		
		// チュートリアルシステムアクセスへのショートカット
		public static TutorialSystem uiTutorial {
			get {
				return( SingletonMonoBehaviour<KotodamaUiAccess>.instance.tutorialSystem );
			}
		}
		
		// シーン名取得
		public static string GameSceneName( GameScene scene ) {
			// The enum type is looked up by its name string at run time. Enum.GetName then returns
			// the member name, or null when scene holds a value that no member defines.
			System.Type enumType = System.Type.GetType("GameScene");
			string name = System.Enum.GetName( enumType, scene );
			return name;
		}
		
		//--- ファイル名取得API ---//
		////////////////////////////
		// モーションファイル名
		public static string BaseAnimationName( int ch_no ) {
			// The {0:00} format pads to at least two digits and never truncates. So ch_no 3 gives
			// Motion/Common/CH03/acCh03MotionGeneral and 123 gives CH123/acCh123MotionGeneral. The
			// Body and Face variants below differ only in the suffix.
			return( "Motion/Common/CH" + string.Format ("{0:00}", ch_no) + "/acCh" + string.Format ("{0:00}", ch_no) + "MotionGeneral" );
		}
		
		public static string BaseAnimationNameBody( int ch_no ) {
			return( "Motion/Common/CH" + string.Format ("{0:00}", ch_no) + "/acCh" + string.Format ("{0:00}", ch_no) + "MotionBody" );
		}
		
		public static string BaseAnimationNameFace( int ch_no ) {
			return( "Motion/Common/CH" + string.Format ("{0:00}", ch_no) + "/acCh" + string.Format ("{0:00}", ch_no) + "MotionFace" );
		}
		
		// ログインボーナスパターン名
		public static string LoginBonusPatternName( int id ) {
			return ( "LoginBonusPattern/Pattern" + string.Format( "{0:0000}", id ));
		}
		
		// ホームバナー名
		public static string HomeBannerName( string filename ) {
			return( "HomeBanner/" + filename );
		}

		// チュートリアル画像名
		public static string TutorialImageName( int id, int no ) {
			return ( "Tutorial/Image" + string.Format( "{0:00000000}", id ) + "_" + string.Format( "{0:00}", no ));
		}

		// ガチャ画面ガチャ画像
		public static string GachaImgName( int id ) {
			return ( "GachaImg/GachaImg" + string.Format( "{0:00000000}", id ));
		}
			
		// ガチャ演出ファイル名
		public static string GachaStagingFileName( int id ) {
			return ( "Staging/Staging" + string.Format( "{0:00000000}", id ));
		}
		
		// ボックスガチャ画面ガチャ画像
		public static string BoxGachaImgName( int id ) {
			return ( "BoxGachaImg/GachaImg" + string.Format( "{0:00000000}", id ));
		}
			
		// アイコン名
		public static string IconName( int id ) {
			return ( "Icon/Icon" + string.Format( "{0:0000}", id ));
		}
		public static string IconEtc {
			// IconEtc is IconName(20), which gives Icon/Icon0020; IconPlus and IconMinus below do
			// the same with 21 and 22.
			get{ return( IconName( 20 )); }
		}
		public static string IconPlus {
			get{ return( IconName( 21 )); }
		}
		public static string IconMinus {
			get{ return( IconName( 22 )); }
		}

		// アイコンテクスチャ
		public static string IconTextureName( int id ) {
			return ( "IconTexture/IconTexture" + string.Format( "{0:0000}", id ));
		}

		// オーディションロゴ
		public static string AuditionLogoName( int id ) {
			return ( "AuditionLogo" + string.Format( "{0:0000}", id ));
		}

		// 難易度アイコン
		public static string AuditionDifficultNameS( int id ) {
			return ( "DifficultIcon/sIcon" + string.Format( "{0:0000}", id ));
		}
		
		// 難易度アイコン
		public static string AuditionDifficultNameM( int id ) {
			return ( "DifficultIcon/mIcon" + string.Format( "{0:0000}", id ));
		}
		
		// 難易度アイコン
		public static string AuditionDifficultNameL( int id ) {
			return ( "DifficultIcon/lIcon" + string.Format( "{0:0000}", id ));
		}
		
		// エフェクトオブジェクト
		public static string EffectObjectFileName( int id ) {
			return ( "Effect/Effect" + string.Format( "{0:0000}", id ));
		}
		
		// ＢＧＭリスト
		public static string BgmListFileName {
			get {
				return( "BGMList/bgm_list" );
			}
		}
		
		// ＳＥ
		public static string SeFileName( int id ) {
			return( "SE/se" + string.Format( "{0:0000}", id ));
		}
		
		// ＳＥループ
		public static string SeLoopFileName( int id ) {
			return( "SELoop/se" + string.Format( "{0:0000}", id ) + "_Loop" );
		}

		// ＢＧＭ
		public static string BgmFileName( int id ) {
			return( "BGM/BGM" + string.Format( "{0:0000}", id ) + "_Loop" );
		}
		
		// ＥＮＶ
		public static string EnvFileName( int id ) {
			return( "Env/env" + string.Format( "{0:0000}", id ));
		}
		
		// ボイスファイル名
		public static string VoiceFileName( string filename ) {
			// The @ADV@ marker is what AdvVoiceFileNameLabelSet puts in front of scenario voice
			// paths. When the marker appears anywhere, every occurrence is removed and no Voice/
			// prefix is added. So @ADV@Scenario/Scenario00012/Voice/v01 becomes
			// Scenario/Scenario00012/Voice/v01, while a plain v01 becomes Voice/v01.
			if( filename.IndexOf( "@ADV@" ) >= 0 ) {
				string convert_filename = filename.Replace( "@ADV@", string.Empty );
				
				return( convert_filename );
			}
			
			return( "Voice/" + filename );
		}
		
		// リップファイル名
		public static string VoiceLipFileName( string filename ) {
			// The _LIP suffix is added after VoiceFileName has resolved the marker, so a lip file
			// sits in the same folder as its voice file.
			return( VoiceFileName( filename ) + "_LIP" );
		}
		
		// ADVボイスファイル名ラベル
		public static string AdvVoiceFileNameLabelSet( int id, string filename ) {
			// The marker prefix makes VoiceFileName strip it later and keep the scenario folder
			// path built by AdvPath, instead of adding Voice/ in front.
			return( "@ADV@" + AdvPath( id ) + "Voice/" + filename );
		}
		
		// ADVパス
		private static string AdvPath( int id ) {
			// Every scenario asset lives in a folder named from the five-digit id with a trailing
			// slash; id 12 gives Scenario/Scenario00012/.
			return( "Scenario/Scenario" + string.Format( "{0:00000}", id ) + "/" );
		}
		
		// ADVワークテキストファイル名
		public static string AdvWorkTextFileName() {
			return( "Scenario/ScTxtWork" );
		}
		
		// ADVテキストファイル名
		public static string AdvTextFileName( int id ) {
			return( AdvPath( id ) + "ScTxt" + string.Format( "{0:00000}", id ));
		}
		
		// ADVスクリプトファイル名
		public static string AdvScriptFileName( int id ) {
			return( AdvPath( id ) + "Script" + string.Format( "{0:00000}", id ));
		}
		
		// ADVタイトルファイル名
		public static string AdvTitleFileName( int id ) {
			return( AdvPath( id ) + "ScenarioTitle" + string.Format( "{0:00000}", id ));
		}
		
		// ADV BGファイル名
		public static string AdvBGFileName( int id ) {
			return( "BG/BG" + string.Format( "{0:0000}", id ));
		}
		
		// 次回予告アドベンチャーファイル名
		public static string NextTrailerFileName( int scene_id , int id ){
			// The folder comes from scene_id and the file number from id, so the two can differ:
			// scene 3 with id 7 gives Scenario/Scenario00003/NextTrailer00007.
			return( AdvPath( scene_id ) + "NextTrailer" + string.Format( "{0:00000}", id ));
		}
		
		// BG素材ファイル名
		public static string BGMaterialFileName( int id ) {
			return( "BGMaterial/BG" + string.Format( "{0:0000}", id ));
		}
		
		// BGサムネイルファイル名
		public static string BGThumbnailFileName( int id ) {
			return( "BGThumbnail/BG" + string.Format( "{0:0000}", id ) + "_s" );
		}
		
		// 衣装カテゴリアイコンファイル名
		public static string DressCategoryIconFileName( int categ_no ) {
			return( "DressCategory/Category" + string.Format( "{0:00}", categ_no ));
		}
		
		// 衣装アイコンファイル名
		public static string DressIconFileName( int id ) {
			return( "DressIcon/DressIcon" + string.Format( "{0:000000000}", id ));
		}
		
		// シーンファイル名
		public static string SceneFileName( int ch_no, int id ) {
			// The ch_no argument is overwritten, so the caller's value has no effect. The
			// character number is taken from the ten-millions and hundred-millions digits of id:
			// for 123456789, 123456789 / 10000000 is 12 and 12 % 100 is 12, giving
			// Motion/Append/CH12/acCM123456789.
			ch_no	= ( id / 10000000 ) % 100;
		
			var cbuf = new System.Text.StringBuilder ();
			cbuf.Append ("Motion/Append/CH");
			cbuf.Append (string.Format ("{0:00}", ch_no));
			cbuf.Append ("/acCM");
			cbuf.Append (string.Format ("{0:000000000}", id));
			
			return( cbuf.ToString() );
		}
		
		// カード画像ファイル名
		public static string CardFileName( int id ) {
			return( "CardImg/CARD" + string.Format( "{0:000000000}", id ));
		}
		
		// カード画像Ｌサイズファイル名
		public static string CardLsizeFileName( int id ) {
			return( "CardImgLsize/CARD" + string.Format( "{0:000000000}", id ));
		}
		
		// 3D立ち絵差分ファイル名（声優IDはNPCなどで３けた超えをすることあり）
		public static string ModelFileName( int ch_id, int category, int model_id ) {
			// Categories 10 and 11 both map to category 7, and ch_id 4 maps to ch_id 1 for every
			// category except 2. These remaps happen before cate_str is built, so the path shows
			// the remapped category.
			if(category == 10){ category = 7; }
			if(category == 11){ category = 7; }
			if(ch_id == 4 && category != 2 ){ ch_id = 1; }	// NPCは一部しかない
			
			string ch_str	= "CH" + string.Format( "{0:00}", ch_id );
			string cate_str = string.Format( "{0:00}", category );
			// Ids of 100 or more keep all three digits only for category 2. Other categories fall
			// back to ch_id / 100, so 305 with category 1 becomes CH03.
			if( ch_id >= 100 ){
				if(category == 2){
					ch_str	= "CH" + string.Format( "{0:000}", ch_id );
				}else{
					ch_id	= ch_id / 100;
					ch_str	= "CH" + string.Format( "{0:00}", ch_id );
				}
			}
			
			var cbuf = new System.Text.StringBuilder ();
			cbuf.Append ("Model/");
			cbuf.Append (ch_str);
			cbuf.Append ("/");
			cbuf.Append (ch_str);
			cbuf.Append ("_");
			cbuf.Append (cate_str);
			cbuf.Append ("/");
			cbuf.Append (ch_str);
			cbuf.Append ("_MDL");
			cbuf.Append (cate_str);
			cbuf.Append ("_");
			cbuf.Append (string.Format( "{0:00000}",  model_id));
			// Example: (305, 1, 7) gives Model/CH03/CH03_01/CH03_MDL01_00007, and (305, 2, 7)
			// gives Model/CH305/CH305_02/CH305_MDL02_00007.
			return (cbuf.ToString ());
		}
		
		//カテゴライズファイル名からカテゴリ番号を取得
		public static int ModelFileName2Category(string model_filename){
			// Expects the layout ModelFileName builds, with _MDL followed by two digits. The
			// folder segment CH03_01 has no _MDL, so the first match is in the file part. For
			// Model/CH03/CH03_01/CH03_MDL01_00007, the text after _MDL is 01_00007, Remove(2)
			// keeps 01, and the result is 1.
			int start_num = model_filename.IndexOf("_MDL");
			string s = model_filename.Remove(0, start_num + "_MDL".Length );
			string t = s.Remove(2);
			
			return int.Parse(t);
		}
		
		//カテゴリ番号を変えたファイル名の作成
		public static string ModelCategory2FileName(string model_filename, int new_cate){
			string current_cate = "_MDL" + string.Format( "{0:00}", ModelFileName2Category(model_filename));
			string replace_cate = "_MDL" + string.Format( "{0:00}", new_cate );
			
			// Replace changes only the _MDLnn text, so the folder segments keep the old category:
			// setting the example above to 5 gives Model/CH03/CH03_01/CH03_MDL05_00007.
			return model_filename.Replace(current_cate, replace_cate);
		}
		
		// オブジェクトの親子付け
		public static void	SetParent( GameObject obj, Transform t_parent ) {
			// Assigning Transform.parent keeps the world position. The local values are therefore
			// reset afterwards, which puts obj at the parent's origin with unit scale and no
			// rotation.
			obj.transform.parent = t_parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.transform.localRotation = Quaternion.identity;
		}
	}
}
