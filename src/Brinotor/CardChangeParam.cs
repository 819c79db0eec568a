/*
 * Holds optional overrides for a card's attribute, chara type and cost, plus an extra score. Each
 * override has a mode flag, and only that override's setter turns the flag on. The copy
 * constructor copies all seven stored values, so a copy keeps the same overrides active.
 */
using UnityEngine;


namespace Brinotor
{
	public class CardChangeParam
	{
		public CardChangeParam ()
		{
		}
		public CardChangeParam (CardChangeParam copy)
		{
			this.ChangeAttrMode	= copy.ChangeAttrMode;
			this.ChangeTypeMode	= copy.ChangeTypeMode;
			this.ChangeCostMode	= copy.ChangeCostMode;

			this.ChangeAttr		= copy.ChangeAttr;
			this.ChangeType		= copy.ChangeType;
			this.ChangeCost		= copy.ChangeCost;

			this.ExtraScore		= copy.ExtraScore;
		}

		public bool ChangeAttrMode {
			get;
			private set;
		}

		public bool ChangeTypeMode {
			get;
			private set;
		}

		public bool ChangeCostMode {
			get;
			private set;
		}

		/// <summary>
		/// This is derived, not stored: any nonzero score counts as active, negative ones included,
		/// so SetExtraScore(0) switches it off.
		/// </summary>
		public bool ExtraScoreMode {
			get { return ExtraScore != 0; }
		}


		public CardBase.Attribute ChangeAttr {
			get;
			private set;
		}

		public CharaType ChangeType {
			get;
			private set;
		}

		public int ChangeCost {
			get;
			private set;
		}

		public int ExtraScore {
			get;
			private set;
		}

		/// <summary>
		/// Turns every mode off but leaves ChangeAttr, ChangeType and ChangeCost holding their old
		/// values, so readers must check the mode flags before trusting those values.
		/// </summary>
		public void ResetExtraParam ()
		{
			this.ChangeAttrMode	= false;
			this.ChangeTypeMode	= false;
			this.ChangeCostMode	= false;
			this.ExtraScore		= 0;
		}

		public void ChangeAttribute (CardBase.Attribute attr)
		{
			ChangeAttr 		= attr;
			ChangeAttrMode	= true;
		}

		public void ChangeCharaType (CharaType c_type)
		{
			ChangeType 		= c_type;
			ChangeTypeMode	= true;
		}

		public void ChangeCostParam (int cost)
		{
			ChangeCost 		= cost;
			ChangeCostMode	= true;
		}

		public void SetExtraScore (int ex_score)
		{
			ExtraScore		= ex_score;
		}
	}
}
