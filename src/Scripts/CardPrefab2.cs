/*
 * Draws one card's face, back and score field. GraphicSet sets the sprites and queues the
 * illustration file name. Update starts queued loads while fewer than LOAD_MAX loads run across
 * all cards, counted in the static loadCount. The load callback frees the slot and drops results
 * for a file the card no longer shows. Update also redraws whenever the card reports a change.
 */
using UnityEngine;
using Brinotor;

// カード1枚の表示（カードプレハブにつける）
public class CardPrefab2 : MonoBehaviour {

	// スコア欄に出す値
	public enum ScoreMode {
		Normal,		// スコア
		Level,		// レベル
		ScoreCost,	// コストあたりのスコア
		Crystal,	// 売却で得るクリスタル
		Money,		// 強化価格
	}

	const int LOAD_MAX = 4;				// 同時に読み込むカード画像の数
	const int NONE_DEPTH = 0;			// 通常の表示順
	const int HOVER_DEPTH = 100;		// 持ち上げ中（一番手前）

	/// <summary>
	/// Shared by every instance: incremented when a load starts and decremented in its callback.
	/// </summary>
	static int loadCount = 0;			// 読み込み中のカード画像の数

	public GameObject frontObj;			// 表面
	public GameObject backObj;			// 裏面
	public UITexture cardTexture;		// カードイラスト
	public UISprite bgSprite;			// 属性の背景
	public UISprite bandSprite;			// 帯
	public UISprite catSprite;			// カテゴリ
	public UISprite typeSprite;			// タイプアイコン
	public UISprite costSprite;			// コストアイコン
	public UISprite rareSprite;			// レアリティアイコン
	public UISprite backSprite;			// 裏面の絵
	public UILabel scoreLabel;			// スコア欄
	public UILabel addScoreLabel;		// 加算スコア
	public GameObject chainIcon;		// チェインアイコン
	public GameObject costSealIcon;		// コスト不足
	public GameObject noSelectSealIcon;	// 選択不可

	ScoreMode scoreMode = ScoreMode.Normal;
	int addScore = 0;
	int extraBaseScore = 0;
	int depth = NONE_DEPTH;
	string textureFileName = string.Empty;	// 表示するカード画像
	string loadFileName = string.Empty;		// 読み込み待ちのカード画像

	public Card card {
		get;
		private set;
	}

	// 表面を出しているか
	public bool isFront {
		get;
		private set;
	}

	// 加算スコア
	public int GetAddScore {
		get { return addScore; }
	}

	// 加算スコアのうちタイプ相性の分
	public int GetExtraBaseScore {
		get { return extraBaseScore; }
	}

	// シーンが変わると読み込み待ちは捨てられるので数えなおし
	public static void ResetLoadCount() {
		loadCount = 0;
	}

	void Awake() {
		// Every card starts face up.
		Front();
	}

	void Update() {
		if (card == null) {
			return;
		}
		// バトル中にカードの属性などが変わったら表示しなおし
		if (card.CardPrefabUpdate) {
			GraphicSet(card);
		}
		// カード画像の読み込み（一度に読む数をおさえる）
		if (loadFileName != string.Empty && loadCount < LOAD_MAX) {
			loadCount++;
			string file_name = loadFileName;
			loadFileName = string.Empty;
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync(file_name, LoadFinishDelegate, CacheLevel.Normal);
		}
	}

	void LoadFinishDelegate(ResourceData resData) {
		// The slot is freed even when the result is thrown away below.
		loadCount--;
		// 読み込み中にカードが変わっていたら使わない
		if (resData.resourceName != textureFileName) {
			return;
		}
		cardTexture.mainTexture = resData.obj as Texture;
	}

	// カードを変える（加算スコアはなしに戻す）
	public void SetCard(Card cd) {
		// Only the score label is redrawn; the sprites and the illustration need GraphicSet.
		card = cd;
		addScore = 0;
		extraBaseScore = 0;
		ScoreLabelSet();
	}

	// 表面の表示
	public void GraphicSet(Card cd) {
		card = cd;
		card.CardPrefabUpdateClear();
		bgSprite.spriteName = card.AttrSpriteName;
		bandSprite.spriteName = card.BandIconSpriteName;
		catSprite.spriteName = card.CatIconSpriteName;
		typeSprite.spriteName = card.TypeIconSpriteName;
		costSprite.spriteName = card.CostIconSpriteName;
		rareSprite.spriteName = card.RareIconSpriteName;
		ScoreLabelSet();
		// The illustration is reloaded only when the file changes, and it is cleared meanwhile so
		// the previous card's picture is not shown.
		if (textureFileName != card.CardFileName) {
			textureFileName = card.CardFileName;
			cardTexture.mainTexture = null;
			loadFileName = textureFileName;
		}
	}

	// 裏面の表示
	public void GraphicSetReverce() {
		backSprite.spriteName = card.ReverseAttrSpriteName;
	}

	public void SetScoreMode(ScoreMode mode) {
		scoreMode = mode;
		ScoreLabelSet();
	}

	// バトルでの加算スコア
	public void AddScore(int add_score, int extra_base_score) {
		addScore = add_score;
		extraBaseScore = extra_base_score;
		ScoreLabelSet();
	}

	/// <summary>
	/// Needs a card set first; an added score of zero or less shows nothing, and 120 shows +120.
	/// </summary>
	void ScoreLabelSet() {
		switch (scoreMode) {
		case ScoreMode.Normal:
			scoreLabel.text = card.Score.ToString();
			break;
		case ScoreMode.Level:
			scoreLabel.text = card.Level.ToString();
			break;
		case ScoreMode.ScoreCost:
			scoreLabel.text = card.ScoreCost.ToString();
			break;
		case ScoreMode.Crystal:
			scoreLabel.text = card.ToCrystal.ToString();
			break;
		case ScoreMode.Money:
			scoreLabel.text = card.Price.ToString();
			break;
		}
		addScoreLabel.text = (addScore > 0) ? "+" + addScore : string.Empty;
	}

	public void Front() {
		isFront = true;
		frontObj.SetActive(true);
		backObj.SetActive(false);
	}

	public void Back() {
		isFront = false;
		frontObj.SetActive(false);
		backObj.SetActive(true);
	}

	// 相手側のカードは逆さま
	public void Set180Rotate() {
		// Sets the rotation outright, replacing any earlier local rotation.
		transform.localRotation = Quaternion.Euler(0f, 0f, 180f);
	}

	public void NoneDepth() {
		depth = NONE_DEPTH;
	}

	// ドラッグ中などは一番手前に
	public void HoverDepth() {
		depth = HOVER_DEPTH;
	}

	public void DispChainIcon(bool flag) {
		chainIcon.SetActive(flag);
	}

	public void DispCostSealIcon(bool flag) {
		costSealIcon.SetActive(flag);
	}

	public void DispNoSelectSealIcon(bool flag) {
		noSelectSealIcon.SetActive(flag);
	}
}
