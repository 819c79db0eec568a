/*
 * Builds the window that confirms adding an ability to a dress with a chosen item. SetWindow looks
 * up the item's generation rate and shows the item count and crystal total left after one use. It
 * fills a scroll list with every ability the rate tables can produce, each showing its chance or a
 * no-rate text. The nested AbiliyRateClacManager keeps one AbilityRateCalcWork per grade and maps
 * a flat list index onto them. The make button, bound in Awake, hands the stored item to the
 * callback given to SetWindow.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Brinotor;
using MessagePack;

/// <summary>
/// ア追加の項目対象選択画面
/// </summary>
public class RoomDressAbilityListWindow2 : MonoBehaviour
{
	public UiLabelTextId infoLabel;
    public KotodamaItem itemComponent;
    public UiLabelTextId afterItemNumLabel;
    public UiLabelTextId afterCrystalNumLabel;

	public ScrollViewItemControll ScrViewContrll;
	public UIButton fixMakeButton;

	Dress TargetDress;
    m_Item mItemTarget;

    System.Action<m_Item> FixButtonAction;

    /// <summary>
    /// Stores the dress, item and callback used by the make button. If no rate row or no owned
    /// entry exists for the item, it returns early and leaves the labels, list and button as they
    /// were.
    /// </summary>
    public void SetWindow(Dress drs, m_Item mi, System.Action<m_Item> fb_act)
    {
        TargetDress = drs;
        mItemTarget = mi;
        FixButtonAction = fb_act;

		// アビリティ生成に必要な値を取得.
        m_AbilityGeneRate magr = AbilityEstimate.GetGenerateRate2Item(mi);
        if ( magr == null )
        {
            return;
        }

        //アイテム残数はこの後の処理で作成するため取得しておく
        var user_item = KotodamaDataManager.getUser<u_Item>()
			.Where(p => p.itemId == mi.id).FirstOrDefault();
        if ( user_item == null )
        {
            return;
        }

        //キットは現状数判定不要
        itemComponent.InitItemId(mi.id);

		// 減少所持数.
		int after_item_num = user_item.num - 1;

        afterItemNumLabel.LabelReplaceP1ReWrite(after_item_num);

		// 減少所持クリスタ量.
		int after_crystal = KotodamaDataManager.crystal - magr.crystal;

        // This value may be negative: 100 owned against a cost of 120 gives -20, which disables
        // the button below.
        afterCrystalNumLabel.LabelReplaceP1ReWrite( after_crystal );

		// ア追加の確率計算オブジェクト.
        AbiliyRateClacManager mgr = new AbiliyRateClacManager(magr);

        // One scroll entry is created for each rate-table row across all four grades, so entry n
        // matches the manager's flat index n.
        ScrViewContrll.CreateScrollViewItem( mgr.abilityNum );

		// ア追加の項目を生成ボタンが押せるか.
		bool is_ok = false;

        // アビリティ全部物を出す
        int idx = 0;
        var item_list = ScrViewContrll.ItemList;
        // idx walks the entries in order. is_ok becomes true as soon as any listed ability can be
        // added to the dress.
        foreach ( var item in item_list )
        {
            AbilityItem ai = item.GetComponent<AbilityItem>();
            // 第何階層のアビリティか
            float rate = mgr.GetRate(idx);
            // アビリティ.
            m_Ability ability = mgr.GetAbility(idx);
            
            ai.SetItem(ability);
            // ア追加出来るかどうか.
            if (KotodamaCommon.myAbility.IsDressAddAbility(TargetDress, ability) == true)
            {
                ai.SetRateLabel( rate );
                is_ok = true;
            } else {
                ai.SetNoRateLabel( 57005032 );
            }

            ++idx;
        }

		ScrViewContrll.ItemIn();

        // The no-addable-ability text takes priority over the crystal shortfall. The button is
        // enabled only when both checks pass, and the success text gets the crystal cost
        // substituted in.
        if ( is_ok == false )
        {
            // ア追加不可.
            infoLabel.SetText( 57005034 );
            fixMakeButton.isEnabled = false;
		}
		else if ( after_crystal < 0 )	// クリスタが足りない.
        {
			// クリスタが足りないのでア追加できない.
			infoLabel.SetText( 57005035 );
            fixMakeButton.isEnabled = false;
        } else {
            infoLabel.SetText( 57005033 );
            infoLabel.LabelReplaceP1ReWrite(magr.crystal);
            fixMakeButton.isEnabled = true;
        }
    }

	void Awake()
	{
        // A click before SetWindow finds FixButtonAction null and does nothing.
        EventDelegate.Add(fixMakeButton.onClick, MakeAbilityDelegate);
	}

    /// <summary>
    /// 作成ボタンを押されたときの処理
    /// </summary>
    void MakeAbilityDelegate()
    {
        if (FixButtonAction != null)
            FixButtonAction(mItemTarget);
    }

	void Update()
	{
	}


	/// <summary>
	/// アビリティ生成の為の確率計算処理計.
    /// 構造は作業を行う階層数分リスト化した AbilityRateCalcWork を管理するという物
	/// </summary>
	class AbiliyRateClacManager
	{
		// アビリティ排出率.
		m_AbilityGeneRate magRate;

		// 各作業.
		List<AbilityRateCalcWork> abilityWork = new List<AbilityRateCalcWork>();

		// コンストラクタ.
		public AbiliyRateClacManager(m_AbilityGeneRate magr)
		{
			magRate = magr;

			//作業オブジェクトの作成
			abilityWork = new List<AbilityRateCalcWork>();
			// Grades 1 to 4 take their base rate and rate-table number from the generation-rate
			// row in this fixed order, which fixes the order of the flat index.
			abilityWork.Add( new AbilityRateCalcWork(1, magr.rate1, magr.abilityRateNo1) );
			abilityWork.Add( new AbilityRateCalcWork(2, magr.rate2, magr.abilityRateNo2) );
			abilityWork.Add( new AbilityRateCalcWork(3, magr.rate3, magr.abilityRateNo3) );
			abilityWork.Add( new AbilityRateCalcWork(4, magr.rate4, magr.abilityRateNo4) );

			// アビリティ数再計算.
			abilityNum = 0;
			// abilityNum is the total row count: grades with 3, 2, 0 and 4 rows give 9.
			foreach(var work in abilityWork) {
				abilityNum += work.workNum;
			}
		}

		public int abilityNum { get; private set; }


		/// <summary>
		/// ア追加レートを返します.
		/// </summary>
		/// <returns>The rate.</returns>
		/// <param name="idx">Index.</param>
		public float GetRate(int idx)
		{
			//割当て数を超えない範囲でループ
			foreach(var work in abilityWork) {
				// The index is reduced by each grade's row count until it falls inside one. With
				// counts 3, 2, 0 and 4, index 4 skips grade 1 (4 becomes 1) and returns row 1 of
				// grade 2. An index at or past abilityNum yields 0.
				if ( idx < work.workNum ) {
					return work.GetRate(idx);
				}

				idx -= work.workNum;
			}

			return 0f;
		}

		/// <summary>
		/// アビリティを返します..
		/// </summary>
		/// <returns>The ability.</returns>
		/// <param name="idx">Index.</param>
		public m_Ability GetAbility(int idx)
		{
			//割当て数を超えない範囲でループ
			foreach(var work in abilityWork) {
				// Uses the same index walk as GetRate, but returns null past the last grade.
				if ( idx < work.workNum ) {
					return work.GetAbility(idx);
				}

				idx -= work.workNum;
			}

			return null;
		}


		/// <summary>
		/// ア追加レートシミュレート用の作業クラス.
		/// </summary>
		public class AbilityRateCalcWork
		{
			// 第何階層.
			public int gradeNo;

			// 階層の基礎レート.
			public int baseRate;

			// レート№.
			public int rateNo;

			// レートの元ネタ.
			public List<m_AbilityRate>	rateList;

			// アビリティの元ネタ.
			public List<m_Ability>		abilityList;

			// 合計レート.
			public int totalRate = 0;

			// コンストラクタ.
			public AbilityRateCalcWork(int grade, int base_rate, int rate_no)
			{
				// rateList holds every m_AbilityRate row whose no equals rate_no, and totalRate is
				// the sum of their weights.
				gradeNo = grade;
				baseRate = base_rate;
				rateNo = rate_no;

				// レート確率テーブルを参照しやすくする.
				rateList = KotodamaDataManager.getMst<m_AbilityRate>()
					.Where(p => p.no == rateNo).ToList();

				// 合計レート計算.
				totalRate = rateList.Sum( p => p.rate );

				// 当テーブル内のアビリティを回しやすくする.
				abilityList = new List<m_Ability>();
				foreach (var mar in rateList) {

					// アビリティ.
					m_Ability ma = KotodamaDataManager.getMst<m_Ability>()
						.Where(p => p.id == mar.abilityId).FirstOrDefault();

					// A missing ability is logged, but null is still added so that abilityList
					// stays aligned with rateList.
					if (ma == null) {
						Debug.LogError("m_Ability Not found! id=" + mar.abilityId);
					}

					abilityList.Add(ma);
				}
			}

			// 作業量.
			public int	workNum { get { return rateList.Count; } }


			/// <summary>
			/// ア追加レートを返します.
			/// </summary>
			/// <returns>The rate.</returns>
			/// <param name="idx">Index.</param>
			public float GetRate(int idx)
			{
				if ( idx < 0 || workNum <= idx ) {
					Debug.LogError("GetRate:idx error! idx=" + idx + "/" + workNum);
					return 0f;
				}

				// The row's weight is taken as a share of the table total and scaled by the base
				// rate. Base 50 with weights 10, 30 and 60 gives row 1 a rate of 50 * 30 / 100 =
				// 15.
				float rate = rateList[ idx ].rate;

				// ア追加レートの算出.
				return baseRate * rate / (float)totalRate;
			}


			/// <summary>
			/// アビリティを返します..
			/// </summary>
			/// <returns>The ability.</returns>
			/// <param name="idx">Index.</param>
			public m_Ability GetAbility(int idx)
			{
				if ( idx < 0 || workNum <= idx ) {
					Debug.LogError("GetRate:idx error! idx=" + idx + "/" + workNum);
					return null;
				}

				return abilityList[ idx ];
			}
		}

	}
}
