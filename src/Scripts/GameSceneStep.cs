/// <summary>
/// シーン内のステップ(背景の場所番号 m_RoomBg.place も兼ねる)
/// </summary>
public enum GameSceneStep
{
	None = 0,

	// ホーム
	HomeTop = 100,

	// ストーリー
	StoryTop = 200,
	/// <summary>
	/// Members without a value count up from the one before, so StoryStepMain is 201, StoryStepSub
	/// 202 and StoryStepPart 203.
	/// </summary>
	StoryStepMain,
	StoryStepSub,
	StoryStepPart,

	// キャラ作成
	CreateUser = 300,

	// おしごと
	WorkTop = 400,
	WorkStepCategory,
	WorkStepSelect,

	// オーディション
	Audition2TopNormal = 500,
	Audition2TopTutorial,
	Audition2TopEvent,
	Audition2TopBattle,
	AuditionDifficult,
	AuditionDifficultBattle,
	AuditionGuestCard,
	/// <summary>
	/// AuditionReady is 507; every group ends below the next hundred, so no two groups share a
	/// value.
	/// </summary>
	AuditionReady,

	// リーグ
	LeagueTopNormal = 600,
	LeagueTopClass1,
	LeagueTopClass2,
	LeagueTopClass3,
	LeagueTopEvent,

	// ルーム
	RoomTop = 700,
	RoomDressSelect,
	RoomDressCategory,
	RoomAbilityTop,
	RoomAbilityTop2,
	RoomAbilityCardSelect,
	RoomPreview,

	// レッスン
	LessonNormal = 800,
	LessonRare,
	LessonLimited,

	// カード
	CardTop = 900,
	CardList,
	CardMoney,
	CardCrystal,
	CardDeck2,
	/// <summary>
	/// CardLevelUp is 905.
	/// </summary>
	CardLevelUp,

	// ショップ
	ShopTop = 1000,
	ShopCoin,
	ShopCrystal,
	ShopEvent,

	// マネージャー
	ManagerTop = 1100,

	// 声たった(グループの背景は 1500 + groupId)
	KoettaTop = 1500,
}
