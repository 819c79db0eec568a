/*
 * Builds the program popup map by grouping owned cards by PgTextId and keeping one card per group.
 * The cards are sorted by SortNo, and each card's Programs text is mapped to its PgTextId. An
 * optional leading "all" entry maps to 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Brinotor;

public class CardProgramListMaker {
	
	public static Dictionary<string, int> MakePgDict(bool all_pg_flag = true) {
			var ret_dic = new Dictionary<string, int>();
			var group1 = from p in KotodamaCommon.myCardDeck.MyCardList
						group p by p.PgTextId into q
						select q;
			List<Card> card_list = new List<Card>();
			foreach (var pg in group1) {
				card_list.Add(pg.FirstOrDefault());
			}
			card_list = card_list.OrderBy(p =>p.SortNo).ToList();
			
			if (all_pg_flag) {
				ret_dic.Add(SingletonMonoBehaviour<AllCsvList>.instance.GetText(50200022,1), 0);
			}
			
			foreach (Card p in card_list) {
				ret_dic.Add(p.Programs, p.PgTextId);
			}
			return ret_dic;
	}
}
