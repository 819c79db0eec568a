/*
 * Models a card: CardBase binds a card id to its master rows (card, per-character line, growth by
 * level, cost) and, for owned cards, the user record, while Card adds texts, prices, crystal
 * values, sprite and asset names, scores and temporary changes. Either constructor runs InitCard
 * first, which resolves the rows and cost rate and then caches the growth row for the current
 * level. Card.Init then pulls texts through the AllCsvList instance. Attribute, type and cost come
 * from a CardChangeParam override when its mode flag is on, otherwise from the master row, and
 * every change raises CardPrefabUpdate until it is cleared.
 */
using UnityEngine;
using System.Linq;

namespace Brinotor
{
    public class CardBase
    {
        /// <summary>
        /// 属性
        /// </summary>
        public enum Attribute
        {
            /// <summary>
            /// Red, Green and Blue beat each other in a cycle in CheckAttrResult, and Almighty wins
            /// against any different attribute.
            /// </summary>
            Red = 1,
            Green = 2,
            Blue = 3,
            Almighty = 4,
        }


        /// <summary>
        /// 認定レア
        /// </summary>
        public enum Rarity
        {
            /// <summary>
            /// The values are not contiguous and are used directly as offsets in text ids, sprite
            /// names and crystal rows, so changing one changes all of those lookups.
            /// </summary>
            None = 0,
            Normal = 1,
            HighNormal = 2,
            Rare = 3,
            SuperRare = 5,
            UltraRare = 7,
            FinishRare = 99,
        }

        /// <summary>
        /// Master card row; most properties read it directly.
        /// </summary>
        m_Serif mSerif;
        m_SerifChara mSerifChara;
        /// <summary>
        /// Growth row for the cached level, refreshed by SetMasterSerifGrow.
        /// </summary>
        m_SerifGrow mSerifGrow;

        /// <summary>
        /// Ownership record; null for NPC cards, which makes level, date and card-count properties
        /// fall back to defaults.
        /// </summary>
        u_Serif uSerif;

        /// <summary>
        /// Holds the level of NPC cards and also the level whose growth row is cached.
        /// </summary>
        int _cardLevel = -1;

        /// <summary>
        /// Cost scaling factor, 1000 unless an m_Cost row for the card's cost supplies another
        /// rate.
        /// </summary>
        protected int mCostRate = 1000;

        /// <summary>
        /// User-card constructor: the model character is the user's current character and the level
        /// comes from the user's record for this card.
        /// </summary>
        public CardBase(int card_id)
        {
            DataType = Classification.User;

            int model_chara_no = KotodamaDataManager.u_chara.charaId;

            uSerif = KotodamaDataManager.getUser<u_Serif>().Where(p => p.serifId == card_id).FirstOrDefault();

            if (uSerif == null)
            {
                Debug.LogError("ユーザーデータ<uSerif>に存在しないカードIDが指定されました。ID=" + card_id);
            }

            InitCard(model_chara_no, card_id, uSerif.lv);
        }

        /// <summary>
        /// NPC constructor: the caller supplies model character, card id and level, and no user
        /// record is read.
        /// </summary>
        public CardBase(int model_chara_no, int card_id, int level)
        {
            DataType = Classification.Npc;

            InitCard(model_chara_no, card_id, level);
        }

        public int CardId
        {
            get
            {
                return mSerif.id;
            }
        }

        /// <summary>
        /// FinishRare (99) marks finish cards, which switch the card's sprite ids to a 99 suffix.
        /// </summary>
        public bool IsFinishCard
        {
            get
            {
                return (Rare == Rarity.FinishRare);
            }
        }

        public int ImageNo
        {
            get
            {
                return mSerif.imgId;
            }
        }

        public int TextId
        {
            get
            {
                return mSerif.textId;
            }
        }

        public int PgTextId
        {
            get
            {
                return mSerif.pgTextId;
            }
        }

        public int PgCharaTextId
        {
            get
            {
                return mSerif.pgCharaTextId;
            }
        }

        /// <summary>
        /// Unmodified attribute from the master row; Attr applies any override on top.
        /// </summary>
        public Attribute BaseAttr
        {
            get
            {
                return (Attribute)mSerif.kind;
            }
        }

        public CharaType BaseCtype
        {
            get
            {
                return (CharaType)mSerif.type;
            }
        }

        public int BaseCost
        {
            get
            {
                return mSerif.cost;
            }
        }

        public Rarity Rare
        {
            get
            {
                return (Rarity)mSerif.rarity;
            }
        }

        public int SkillId
        {
            get
            {
                return mSerif.skillId;
            }
        }

        public int BasePrice
        {
            get
            {
                return mSerif.basePrice;
            }
        }

        public int SortNo
        {
            get
            {
                return mSerif.sortNo;
            }
        }

        /// <summary>
        /// This and the voice, motion and dress getters below return empty or 0 when no line row
        /// exists for this model character and direction.
        /// </summary>
        public string Voice
        {
            get
            {
                if(mSerifChara == null) return string.Empty;

                return mSerifChara.voiceFile1;
            }
        }

        public string VoiceBurst
        {
            get
            {
                if(mSerifChara == null) return string.Empty;

                return mSerifChara.voiceFile2;
            }
        }

        public string ExMotionScript
        {
            get
            {
                if(mSerifChara == null) return string.Empty;

                return mSerifChara.motionScript1;
            }
        }

        public string ExMotionScriptBurst
        {
            get
            {
                if(mSerifChara == null) return string.Empty;

                return mSerifChara.motionScript2;
            }
        }

        public int MotionId
        {
            get
            {
                if(mSerifChara == null) return 0;

                return mSerifChara.motionId1;
            }
        }

        public int MotionIdBurst
        {
            get
            {
                if(mSerifChara == null) return 0;

                return mSerifChara.motionId2;
            }
        }

        public int DressSetId
        {
            get
            {
                if(mSerifChara == null) return 0;

                return mSerifChara.coordiId;
            }
        }

        protected int BaseScore
        {
            get
            {
                // NPC cards refresh their growth row before use; user cards rely on the row cached
                // at construction.
                if (DataType == Classification.Npc)
                {
                    SetMasterSerifGrow();
                }

                // Growth scales with cost: e.g. scoreGrowRate 15 and cost rate 1000 add 15 * 2 *
                // 1000 / KotodamaCommon.BaseCalcRate, with integer division after the products.
                return mSerif.baseScore + mSerifGrow.scoreGrowRate * 2 * mCostRate / KotodamaCommon.BaseCalcRate;
            }
        }

        // 取得日
        public int GetDate
        {
            get
            {
                // NPC cards have no registration time and report 0.
                if (uSerif != null)
                {
                    return uSerif.regTime;
                }

                return 0;
            }
        }

        public int Level
        {
            get
            {
                // Owned cards always report the user record's level, so the private setter only
                // affects NPC cards.
                if (uSerif != null) return uSerif.lv;

                return _cardLevel;
            }

            private set
            {
                _cardLevel = value;
            }
        }


        // 自分が作成したカードであるか
        public Classification DataType
        {
            get;
            private set;
        }

        // モデルキャラNo
        public int ModelCharaNo
        {
            get;
            private set;
        }

        // カード側のキャラNo
        public int CardCharaNo
        {
            get
            {
                return mSerif.charaId;
            }
        }

        // 方向キャラID
        public int DirectionId
        {
            get
            {
                return mSerif.directionId;
            }
        }

        // 現在のレベル時点までの最大枚数
        public int NowLevel2TotalCardNum
        {
            get
            {
                // Counts the cards needed to reach the current level, taken from the growth row
                // one level below; 1 is the fallback when there is no record, the level is 0 or no
                // row exists.
                if (uSerif == null) return 1;
                if (uSerif.lv == 0) return 1;
                if (mSerifGrow == null) return 1;

                int tgt_lv = uSerif.lv - 1;

                var temp = KotodamaDataManager.getMst<m_SerifGrow>().Where(p => p.type == mSerif.serifGrowType && p.lv == tgt_lv).FirstOrDefault();

                if (temp == null) return 1;

                return temp.nextSerifNum;
            }
        }

        // 次のレベル時に向けての最大枚数
        public int NextLevel2TotalCardNum
        {
            get
            {
                if (uSerif == null) return 1;
                // Reads the current level's growth row; 1 when there is no record or row.
                if (mSerifGrow == null) return 1;

                return mSerifGrow.nextSerifNum;
            }
        }

        // 現在のレベル時から取得枚数
        public int NowLevel2Num
        {
            get
            {
                if (uSerif == null) return 0;
                if (mSerifGrow == null) return 0;

                // Example: level 3 whose level 2 row has nextSerifNum 5, with 7 cards owned, gives
                // 2 cards collected since reaching level 3.
                return uSerif.num - NowLevel2TotalCardNum;
            }
        }

        // 次のレベルアップに必要な枚数
        public int NextLevel2Num
        {
            get
            {
                if (uSerif == null) return 1;
                if (mSerifGrow == null) return 1;

                // Continuing the example, with the level 3 row's nextSerifNum at 9 and 7 owned, 2
                // more cards are needed.
                return (mSerifGrow.nextSerifNum - uSerif.num);
            }
        }

        void InitCard(int model_chara_no, int card_id, int level)
        {
            ModelCharaNo = model_chara_no;

            Level = level;

            mSerif = KotodamaDataManager.getMst<m_Serif>().Where(p => p.id == card_id).FirstOrDefault();

            if (mSerif == null)
            {
                Debug.LogError("マスターデータ<m_Serif>に存在しないカードIDが指定されました。ID=" + card_id);
            }

            // The line row depends on both the card's direction id and the model character, so one
            // card id resolves to different voice and motion data per character.
            mSerifChara = KotodamaDataManager.getMst<m_SerifChara>().Where(p => p.directionId == mSerif.directionId && p.charaId == ModelCharaNo).FirstOrDefault();

            if (mSerifChara == null)
            {
                Debug.LogError("マスターデータ<m_SerifChara>に存在しないカードIDが指定されました。chara_no=" + ModelCharaNo + "/ID=" + card_id);
            }

            // Reset to the default before the lookup, so a missing m_Cost row leaves 1000.
            mCostRate = 1000;

            if (BaseCost > 0)
            {
                var temp = KotodamaDataManager.getMst<m_Cost>().Where(p => p.id == BaseCost).FirstOrDefault();

                if (temp == null)
                {
                    Debug.LogError("マスターデータ<m_Cost>に存在しないコストが指定されました。" + BaseCost);
                }
                else
                {
                    mCostRate = temp.rate;
                }
            }

            SetMasterSerifGrow();
        }

        // 点数上昇率によるマスターデータ取得
        void SetMasterSerifGrow()
        {
            // Skips the lookup while the level matches the cached one and a row is held; for owned
            // cards Level follows the user record, so a level change there causes a reload.
            if (Level == _cardLevel && mSerifGrow != null) return;

            _cardLevel = Level;
            mSerifGrow = KotodamaDataManager.getMst<m_SerifGrow>().Where(p => p.type == mSerif.serifGrowType && p.lv == Level).FirstOrDefault();

            if (mSerifGrow == null)
            {
                Debug.LogError("マスターデータ<mSerifGrow>に存在しないタイプ、Lvが指定されました。ID=" + mSerif.serifGrowType + "/" + Level);
            }
        }
    }

    /*
	 * カードクラス
	 */
    public class Card : CardBase
    {
        /// <summary>
        /// Cached after the first successful lookup in CardSkillInfo.
        /// </summary>
        CardSkill cardSkillInfo;

        /// <summary>
        /// The base constructor finishes InitCard before Init runs, so texts and finish params can
        /// use the master rows.
        /// </summary>
        public Card(int card_id)
            : base(card_id)
        {
            Init();
        }

        public Card(int model_chara_no, int card_id, int level)
            : base(model_chara_no, card_id, level)
        {
            Init();
        }

        // 強化必要価格
        public int Price
        {
            get
            {
                // Level 1 pays exactly BasePrice; each further level adds BasePrice *
                // serifDisposeMoneyCoef / KotodamaCommon.BaseCalcRate, with one integer division
                // over the whole product.
                int nLevel = Level - 1;
                int nPrice = (BasePrice + (BasePrice * KotodamaDataManager.m_general.serifDisposeMoneyCoef * nLevel / KotodamaCommon.BaseCalcRate));
                return nPrice;
            }
        }

        // 売却時で取得できるクリスタル
        public int ToCrystal
        {
            get
            {
                int rarity = (int)Rare;
                int disposal_crystal = Level;

                // Crystal rows keyed by the plain rarity value give the sale amount, scaled by
                // level over KotodamaCommon.BaseCalcRate; no row gives 0.
                var temp = KotodamaDataManager.getMst<m_SerifCrystalNum>().Where(p => p.rarity == rarity).FirstOrDefault();

                if (temp == null) return 0;

                return temp.num * disposal_crystal / KotodamaCommon.BaseCalcRate;
            }
        }

        // レベルアップクリスタル
        public int LvUpCrystal
        {
            get
            {
                // Level-up rows are keyed by rarity plus 100, so Rare (3) reads row 103; the total
                // is that row's num times the cards still needed for the next level.
                int rarity = (int)Rare + 100;

                var temp = KotodamaDataManager.getMst<m_SerifCrystalNum>().Where(p => p.rarity == rarity).FirstOrDefault();

                if (temp == null) return 0;

                return temp.num * NextLevel2Num;
            }
        }

        public int TypeCostRate
        {
            get
            {
                return mCostRate;
            }
        }

        // カード名
        public string CardName
        {
            get;
            private set;
        }

        // プログラムキャラ登場人物名
        public string ProgCharaName
        {
            get;
            private set;
        }

        // プログラム形式
        public string Programs
        {
            get;
            private set;
        }

        // セリフ
        public string Words
        {
            get;
            private set;
        }

        // スキル名
        public string SkillName
        {
            get;
            private set;
        }

        // スキル
        public CardSkill CardSkillInfo
        {
            get
            {
                // A skill id of 0 or less means no skill; null is returned after logging.
                if (SkillId <= 0)
                {
                    Debug.LogError("CardSkillNotFound:Card_id=" + CardId + "skill_id=" + SkillId);
                    return null;
                }

                // Looked up once through AllCsvList and reused; a failed lookup stays null and is
                // retried on the next read.
                if (cardSkillInfo == null)
                {
                    cardSkillInfo = SingletonMonoBehaviour<AllCsvList>.instance.GetCardSkill2Id(SkillId);
                }

                if (cardSkillInfo == null)
                {
                    Debug.LogError("CardSkillNotFound:Card_id=" + CardId + "skill_id=" + SkillId);
                }

                return cardSkillInfo;
            }
        }

        void Init()
        {
            // Columns 1 to 3 of the card's text id feed the name, words and skill name.
            CardName = SingletonMonoBehaviour<AllCsvList>.instance.GetText(TextId, 1);
            Words = SingletonMonoBehaviour<AllCsvList>.instance.GetText(TextId, 2);
            SkillName = SingletonMonoBehaviour<AllCsvList>.instance.GetText(TextId, 3);
            ProgCharaName = SingletonMonoBehaviour<AllCsvList>.instance.GetText(PgCharaTextId, 1);
            Programs = SingletonMonoBehaviour<AllCsvList>.instance.GetText(PgTextId, 1);

            // Ctype and Cost already work here because ccp comes from a field initializer, which
            // runs before any constructor body; e.g. cost 4 and SuperRare (5) store 9 for the
            // card's type.
            FinishScoreAddParam = new CharaTypeParam();
            FinishScoreAddParam.TypeParamSet(Ctype, Cost + (int)Rare);
        }

        // スキル効果テキスト
        public string SkillText
        {
            get
            {
                if (CardSkillInfo != null)
                {
                    return CardSkillInfo.SkillText();
                }
                return string.Empty;
            }
        }

        // 属性テキスト
        public string AttrName
        {
            get
            {
                return GetAttrText(Attr, 1);
            }
        }

        // レアリティテキスト
        public string RarityName
        {
            get
            {
                return GetRarityText(Rare, 1);
            }
        }

        // キャラクタータイプテキスト
        public string TypeName
        {
            get
            {
                return GetTypeText((int)Ctype, 1);
            }
        }

        /// <summary>
        /// Text ids are a base plus the enum value, e.g. Blue (3) reads 50000073; the int overloads
        /// accept raw values for the same lookups.
        /// </summary>
        public static string GetAttrText(Attribute request, int no)
        {
            return SingletonMonoBehaviour<AllCsvList>.instance.GetText(50000070 + (int)request, no);
        }

        public static string GetRarityText(Rarity request, int no)
        {
            return SingletonMonoBehaviour<AllCsvList>.instance.GetText(50000020 + (int)request, no);
        }

        public static string GetAttrText(int request, int no)
        {
            return SingletonMonoBehaviour<AllCsvList>.instance.GetText(50000070 + request, no);
        }

        public static string GetRarityText(int request, int no)
        {
            return SingletonMonoBehaviour<AllCsvList>.instance.GetText(50000020 + request, no);
        }

        public static string GetTypeText(int request, int no)
        {
            return SingletonMonoBehaviour<AllCsvList>.instance.GetText(50000010 + request, no);
        }

        // カード画像ファイル名（アセットバンドルのファイル名）
        public string CardFileName
        {
            get
            {
                return KotodamaCommon.CardFileName(ImageNo);
            }
        }

        // L画像ファイル
        public string CardLsizeFileName
        {
            get
            {
                return KotodamaCommon.CardLsizeFileName(ImageNo);
            }
        }

        // カード音声ファイル名（アセットバンドルのファイル名）
        public string VoiceFileName
        {
            get
            {
                return KotodamaCommon.VoiceFileName(Voice);
            }
        }

        public string VoiceFileNameBurst
        {
            get
            {
                return KotodamaCommon.VoiceFileName(VoiceBurst);
            }
        }

        // カード会話シーン（アセットバンドルのファイル名）
        public string SceneFileName
        {
            get
            {
                // Scene asset names combine the model character with a motion id, so the normal
                // and burst scenes differ only by motion.
                return CardSceneFileName(ModelCharaNo, MotionId);
            }
        }
        public string SceneFileNameBurst
        {
            get
            {
                return CardSceneFileName(ModelCharaNo, MotionIdBurst);
            }
        }

        public static string CardSceneFileName(int model_chara_no, int motion_id)
        {
            return KotodamaCommon.SceneFileName(model_chara_no, motion_id);
        }

        public string ReverseAttrSpriteName
        {
            get
            {
                return "CardBG" + "0000";
            }
        }

        public string CostIconSpriteName
        {
            get
            {
                // Cost is zero-padded to four digits, e.g. cost 12 gives CardCost0012.
                return ("CardCost" + string.Format("{0:0000}", Cost));
            }
        }

        public string RareIconSpriteName
        {
            get
            {
                return RareAtlasSpriteName(Rare);
            }
        }

        /// <summary>
        /// Static, so rarity icons can be named without a card instance, e.g. UltraRare gives
        /// CardRare0007.
        /// </summary>
        public static string RareAtlasSpriteName(Rarity rarity)
        {
            return ("CardRare" + string.Format("{0:0000}", (int)rarity));
        }

        string FinishModeSpriteId(int param1, int param2)
        {
            // Finish cards always end in 99, e.g. attribute 2 gives 0299.
            if(IsFinishCard) return string.Format("{0:00}", param1) + "99";

            // With a second parameter each part takes two digits, so attribute 2 and rarity 3 give
            // 0203; with 0 the attribute alone is padded to 0002.
            if (param2 > 0)
            {
                return string.Format("{0:00}", param1) + string.Format("{0:00}", param2);
            }
            return string.Format("{0:0000}", param1);
        }

        public string AttrSpriteName
        {
            get
            {
                return ("CardBG" + FinishModeSpriteId((int)Attr, (int)Rare));
            }
        }

        public string BandIconSpriteName
        {
            get
            {
                return ("CardBand" + FinishModeSpriteId((int)Attr, (int)Rare));
            }
        }

        public string CatIconSpriteName
        {
            get
            {
                // Passing 0 drops the rarity, so category icons vary only by attribute, except
                // that finish cards still get the 99 suffix.
                return ("CardCat" + FinishModeSpriteId((int)Attr, 0));
            }
        }

        public string TypeIconSpriteName
        {
            get
            {
                return ("TypeIcon" + string.Format("{0:0000}", (int)Ctype));
            }
        }

        // 変更スコア
        public CharaTypeParam FinishScoreAddParam
        {
            get;
            private set;
        }

        public DressSet DressSetData
        {
            get
            {
                // Builds a new DressSet on each read.
                return new Brinotor.DressSet(this.DataType, this.DressSetId);
            }
        }


        // 保有時のタイプスコアを取得（コスト補正もかける）
        public int GetCompatibilityScore(CharaTypeParam type_param)
        {
            // Reads the value for the card's current type and scales it by the cost rate over
            // KotodamaCommon.BaseCalcRate.
            return (type_param.TypeParamGet(Ctype) * TypeCostRate / KotodamaCommon.BaseCalcRate);
        }

        public AttrResult CheckAttrResult(Card check_card, bool attr_reverse)
        {
            // With no opponent card the result is First.
            if(check_card == null) return AttrResult.First;

            // Equality is checked first, so Almighty against Almighty is a Draw rather than a Win.
            if (Attr == check_card.Attr)
            {
                return AttrResult.Draw;
            }

            if(Attr == Attribute.Almighty || check_card.Attr == Attribute.Almighty) 
            {
                return AttrResult.Win;
            }

            // Red beats Green, Green beats Blue and Blue beats Red; attr_reverse swaps win and
            // loss for these pairs and for the remaining losing pairs, but never for a Draw or the
            // Almighty case.
            if ((Attr == Attribute.Red && check_card.Attr == Attribute.Green) ||
                (Attr == Attribute.Green && check_card.Attr == Attribute.Blue) ||
                (Attr == Attribute.Blue && check_card.Attr == Attribute.Red))
            {
                if (attr_reverse)
                {
                    return AttrResult.Lost;
                }

                return AttrResult.Win;
            }

            if (attr_reverse)
            {
                return AttrResult.Win;
            }

            return AttrResult.Lost;
        }

        /// <summary>
        /// Once set by SetFriendCard it is never cleared, and Score applies the friend revision
        /// from then on.
        /// </summary>
        bool isFriend = false;

        public void SetFriendCard()
        {
            isFriend = true;
        }
        
        // 評価用スコア
        public int ScoreCost
        {
            get
            {
                // A cost of 0 is replaced by 10000 so the division cannot fail; e.g. score 5000
                // and cost 5 give 1000.
                int scrCost = ( Cost != 0 ) ? Cost : 10000;
                return Score / scrCost;
            }
        }

        // スコア
        public int Score
        {
            get
            {
                // The extra score is added before the friend revision, so the revision scales it
                // too.
                int score = BaseScore;

                score += ExtraScore;

                if (isFriend && KotodamaDataManager.m_general.friendScoreRevise != 0)
                {
                    // Skipped when friendScoreRevise is 0, which would otherwise zero the score.
                    score = (score * KotodamaDataManager.m_general.friendScoreRevise / KotodamaCommon.BaseCalcRate);
                }

                return score;
            }
        }

        /// <summary>
        /// Holds the temporary attribute, type, cost and extra-score overrides; the properties
        /// below only forward to it.
        /// </summary>
        CardChangeParam ccp = new CardChangeParam();

        public Attribute Attr
        {
            get
            {
                // The override is used only while its mode flag is on; Ctype and Cost follow the
                // same pattern.
                return (ChangeAttrMode == true) ? ChangeAttr : BaseAttr;
            }
        }

        public CharaType Ctype
        {
            get
            {
                return (ChangeTypeMode == true) ? ChangeType : BaseCtype;
            }
        }

       
        public int Cost
        {
            get
            {
                return (ChangeCostMode == true) ? ChangeCost : BaseCost;
            }
        }

        public bool ChangeAttrMode
        {
            get
            {
                return ccp.ChangeAttrMode;
            }
        }

 
        public bool ChangeTypeMode
        {
            get
            {
                return ccp.ChangeTypeMode;
            }
        }

        public bool ChangeCostMode
        {
            get
            {
                return ccp.ChangeCostMode;
            }
        }

        public bool ExtraScoreMode
        {
            get
            {
                return ccp.ExtraScoreMode;
            }
        }

        public Attribute ChangeAttr
        {
            get
            {
                return ccp.ChangeAttr;
            }
        }

        public CharaType ChangeType {
            get
            {
                return ccp.ChangeType;
            }
        }

        public int ChangeCost {
            get
            {
                return ccp.ChangeCost;
            }
        }

        public int ExtraScore
        {
            get
            {
                return ccp.ExtraScore;
            }
        }


        public void ChangeAttribute(Attribute attr)
        {
            // Each change method raises CardPrefabUpdate before updating ccp, and the flag stays
            // raised until CardPrefabUpdateClear.
            this.CardPrefabUpdate = true;
            ccp.ChangeAttribute(attr);
        }

        public void ChangeCharaType(CharaType c_type)
        {
            this.CardPrefabUpdate = true;
            ccp.ChangeCharaType(c_type);
        }

        public void ChangeCostParam(int cost)
        {
            this.CardPrefabUpdate = true;
            ccp.ChangeCostParam(cost);
        }

        public void SetExtraScore(int ex_score)
        {
            this.CardPrefabUpdate = true;
            ccp.SetExtraScore(ex_score);
        }

        public bool CardPrefabUpdate
        {
            get;
            private set;
        }

        public void CardPrefabUpdateClear()
        {
            CardPrefabUpdate = false;
        }

        public void AuditionEndChangeReset()
        {
            // Saved before ResetExtraParam and re-applied after it, so the extra score survives
            // the reset.
            int ex_score = ExtraScore;

            ccp.ResetExtraParam();

            // ExtraScoreは初回表示時のみ継続
            ccp.SetExtraScore(ex_score);
        }
    }
}
