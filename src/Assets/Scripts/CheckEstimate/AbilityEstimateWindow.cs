/*
 * Fills an ability-generation estimate panel from one m_AbilityGeneRate record: a rarity display,
 * four stacked fill bars with percentage labels, one ability item per grade, and the crystal cost
 * with the balance left after paying it. SetAbilityEstimate is the entry point and calls
 * GradeIconSet once per grade. GradeIconSet turns the grade's rate number into an m_Ability id
 * through the m_AbilityRate master. Every UI reference is optional and is skipped when it is not
 * assigned in the inspector.
 */
using UnityEngine;
using UniLinq;
public class AbilityEstimateWindow : MonoBehaviour 
{
	//--------------------------------------------------------------
	public RarityYard rarityYard;

	public UISprite rateSprite1;
	public UISprite rateSprite2;
	public UISprite rateSprite3;
	public UISprite rateSprite4;

	public UiLabelTextId rateLabel1;
	public UiLabelTextId rateLabel2;
	public UiLabelTextId rateLabel3;
	public UiLabelTextId rateLabel4;

	public UiLabelTextId afterCrystal;

	public UiLabelTextId infoLabel;

	public AbilityItem abilityItemGrade1;
	public AbilityItem abilityItemGrade2;
	public AbilityItem abilityItemGrade3;
	public AbilityItem abilityItemGrade4;


	//--------------------------------------------------------------
	public void SetAbilityEstimate(m_AbilityGeneRate magr)
	{
		if( magr == null )
		{
			// A null record is swapped for a fresh instance so the rest of the method can read its
			// fields without further null checks.
			magr = new m_AbilityGeneRate();
		}
		if( rarityYard )
		{
			rarityYard.SetRarity((Brinotor.CardBase.Rarity)magr.rarity);
		}
		if( rateSprite1 )
		{
			// Bars are cumulative, so each one covers its own rate plus all higher grades: with
			// rate1..rate4 = 40, 30, 20, 10 the fills are 1.0, 0.6, 0.3 and 0.1.
			rateSprite1.fillAmount = (magr.rate4 + magr.rate3 + magr.rate2 + magr.rate1)/100.0f;
		}
		if( rateSprite2 )
		{
			rateSprite2.fillAmount = (magr.rate4 + magr.rate3 + magr.rate2)/100.0f;
		}
		if( rateSprite3 )
		{
			rateSprite3.fillAmount = (magr.rate4 + magr.rate3)/100.0f;
		}
		if( rateSprite4 )
		{
			rateSprite4.fillAmount = (magr.rate4)/100.0f;
		}
		if(rateLabel1)
		{
			rateLabel1.LabelReplaceP1ReWrite(magr.rate1);
		}
		if(rateLabel2)
		{
			rateLabel2.LabelReplaceP1ReWrite(magr.rate2);
		}
		if(rateLabel3)
		{
			rateLabel3.LabelReplaceP1ReWrite(magr.rate3);
		}
		if(rateLabel4)
		{
			rateLabel4.LabelReplaceP1ReWrite(magr.rate4);
		}

		GradeIconSet(abilityItemGrade1, magr, 1);
		GradeIconSet(abilityItemGrade2, magr, 2);
		GradeIconSet(abilityItemGrade3, magr, 3);
		GradeIconSet(abilityItemGrade4, magr, 4);

		if( infoLabel)
		{
			infoLabel.LabelReplaceP1ReWrite(magr.crystal);
		}
		if(afterCrystal)
		{
			// This can go negative when the cost exceeds the current balance: a balance of 100 and
			// a cost of 300 shows -200.
			int after_num = KotodamaDataManager.crystal - magr.crystal;
			afterCrystal.LabelReplaceP1ReWrite(after_num);
		}
	}
	//--------------------------------------------------------------
	void GradeIconSet(AbilityItem a_item, m_AbilityGeneRate magr, int grade)
	{
		if(!a_item)
		{
			return ;
		}

		int rate_no = 0;
		// A grade outside 1-4 leaves rate_no at 0, and the lookup then runs with that value.
		switch(grade)
		{
			case 1: rate_no = magr.abilityRateNo1;		break;
			case 2: rate_no = magr.abilityRateNo2;		break;
			case 3: rate_no = magr.abilityRateNo3;		break;
			case 4: rate_no = magr.abilityRateNo4;		break;
		}

		// When either master lookup finds no row, the item is left exactly as it was, so an
		// ability shown earlier stays visible.
		m_AbilityRate m_abr = KotodamaDataManager.getMst<m_AbilityRate>().Where(p => p.no == rate_no).FirstOrDefault();
		if( m_abr != null)
		{
			m_Ability ma = KotodamaDataManager.getMst<m_Ability>().Where(p => p.id == m_abr.abilityId).FirstOrDefault();
			if( ma != null )
			{
				a_item.SetItem(ma.id);
			}
		}
	}

}
