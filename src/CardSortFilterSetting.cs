/*
 * Builds a filtered, multi-key sorted list of cards. GetCardList picks a source deck list by
 * exFilter, removes each category whose filterList flag is false, then orders what is left through
 * a chain of sort keys. Ordering is recursive: okiniSort reads the key at one index of okiniList,
 * a SortGroup method orders and groups the cards by that key, and each group goes back to
 * okiniSort with the next index. When the keys run out, the group is appended to cdListWork, the
 * shared instance list that both GetCardList methods return. GetCardList rebuilds okiniList from
 * sortMode and sortOrder, while GetCardList2 uses keys queued with the Add methods after the bool
 * constructor or ListClear and SortClear.
 */
using UnityEngine;
using System.Collections;
using UniLinq;
using System.Collections.Generic;

public class CardSortFilterSetting
{
	/// <summary>
	/// Each value is an index into filterList, and Terminate equals the count of real modes (21).
	/// Chara04 is 20, after RarityFinish, so its slot is the last one.
	/// </summary>
	public enum FilterMode{
		AttrRed			= 0,
		AttrGreen		= 1,
		AttrBlue		= 2,
		Type01			= 3,
		Type02			= 4,
		Type03			= 5,
		Type04			= 6,
		Type05			= 7,
		Type06			= 8,
		Type07			= 9,
		Type08			= 10,
		Chara01			= 11,
		Chara02			= 12,
		Chara03			= 13,
		RarityN			= 14,
		RarityHN		= 15,
		RarityR			= 16,
		RaritySR		= 17,
		RarityUR		= 18,
		RarityFinish	= 19,
		Chara04			= 20,
		Terminate,
	}
	/// <summary>
	/// Holds one entry per FilterMode. True keeps cards of that category, and false makes
	/// GetCardList remove them.
	/// </summary>
	public List<FilterBool> filterList = new List<FilterBool>();

	public enum ExtraFilterMode{
		None			= 0,
		NowDeck			= 1,
		AllDeck			= 2,
		OtherDeck		= 3,
		OtherNowDeck	= 4,
	}
	/// <summary>
	/// Holds an ExtraFilterMode as an int. GetCardList uses it to choose which deck list it starts
	/// from.
	/// </summary>
	public int exFilter;

	public enum SortMode{
		Program		= 0,
		GetTime		= 1,
		Level		= 2,
		Power		= 3,
		Attr		= 4,
		Cost		= 5,
		Rarity		= 6,
		Type		= 7,
		Type01		= 8,
		Type02		= 9,
		Type03		= 10,
		Type04		= 11,
		Type05		= 12,
		Type06		= 13,
		Type07		= 14,
		Type08		= 15,
		Chara01		= 16,
		Chara02		= 17,
		Chara03		= 18,
		Chara04		= 19,
		ScoreCost	= 20,
	}
	/// <summary>
	/// Holds a SortMode as an int. Together with sortOrder it becomes the single sort key
	/// GetCardList uses.
	/// </summary>
	public int sortMode;

	public enum SortOrder{
		Asc		= 0,
		Desc	= 1,
	}
	public int sortOrder;

	/// <summary>
	/// A class rather than a bare bool, so ChangeFilter can set Flag on the element already stored
	/// in filterList.
	/// </summary>
	public class FilterBool
	{
		public bool Flag;

		public FilterBool(){
		}

		public FilterBool(bool f){
			Flag = f;
		}
	}

	public enum InitMode{ SORT_BY_DEFAULT }
	/// <summary>
	/// Leaves filterList empty. IsFilter, ChangeFilter and GetCardList index that list, so it must
	/// hold an entry for every FilterMode before any of them is called.
	/// </summary>
	public CardSortFilterSetting(){
	}
	public CardSortFilterSetting(InitMode mode) : this((int)mode){}
	/// <summary>
	/// dmy is never read. Every filter starts true, so nothing is filtered out, and the sort is
	/// Program ascending. The ChangeSort calls also leave IsChange set to true.
	/// </summary>
	public CardSortFilterSetting(int dmy){
		filterList.Clear();
		for( int i=0; i<(int)FilterMode.Terminate; i++ ){
			filterList.Add(new FilterBool(true));
		}

		ChangeSort(SortMode.Program, true);
		ChangeSortOrder(SortOrder.Asc);
	}

	/// <summary>
	/// dummy_flag only controls the log line. filterList stays empty here, so this form suits
	/// GetCardList2 with keys added through AddSortMode, AddSortModeType or AddSortModeChara.
	/// </summary>
	public CardSortFilterSetting(bool dummy_flag){
		if (dummy_flag) {
			Debug.Log ("dmini");
		}
		ListClear ();
		SortClear ();
	}

	/// <summary>
	/// Set to true by ChangeFilter, ChangeSort and ChangeSortOrder, and never reset in this class.
	/// </summary>
	public bool IsChange;

	public bool IsExtraFilter(ExtraFilterMode mode){
		return (exFilter == (int)mode ) ? true : false;
	}

	public bool IsFilter (FilterMode mode)
	{
		// Indexes filterList directly, so the list must be longer than (int)mode or the List
		// indexer throws.
		return filterList [(int)mode].Flag;
	}

	public bool IsSort (SortMode mode)
	{
		return ( sortMode == (int)mode ) ? true : false;
	}
	public SortMode GetSort(){
		return (SortMode)sortMode;
	}
	public SortOrder GetSortOrder(){
		return (SortOrder)sortOrder;
	}

	/// <summary>
	/// Unlike the other Change methods, this one leaves IsChange untouched.
	/// </summary>
	public void ChangeExtraFilter(ExtraFilterMode mode){
		exFilter = (int)mode;
	}

	public void ChangeFilter(FilterMode mode, bool flag){
		filterList [(int)mode].Flag = flag;
		IsChange = true;
	}

	/// <summary>
	/// Passing false does not keep the old mode. It falls back to 0, which is SortMode.Program.
	/// </summary>
	public void ChangeSort(SortMode mode, bool flag){
		if (flag) {
			sortMode = (int)mode;
		} else {
			sortMode = 0;
		}
		IsChange = true;
	}

	public void ChangeSortOrder(SortOrder order){
		sortOrder = (int)order;
		IsChange = true;
	}

	/// <summary>
	/// Picks the source list from exFilter, falling back to MyCardList for None or any unlisted
	/// value. It applies every disabled filter in turn and returns cdListWork, the shared work
	/// list, so the next call clears and refills the same list object.
	/// </summary>
	public List<Brinotor.Card> GetCardList(){
		List<Brinotor.Card> c_list;

		// 主にカードバトル用（エクストラフィルター）
		if ( IsExtraFilter (CardSortFilterSetting.ExtraFilterMode.NowDeck) ) {
			c_list = Brinotor.KotodamaCommon.myCardDeck.NowDeckCardList();
		} else if ( IsExtraFilter (CardSortFilterSetting.ExtraFilterMode.AllDeck) ) {
			c_list = Brinotor.KotodamaCommon.myCardDeck.AllDeckCardList();
		} else if ( IsExtraFilter (CardSortFilterSetting.ExtraFilterMode.OtherDeck) ) {
			c_list = Brinotor.KotodamaCommon.myCardDeck.OtherDeckCardList();
		} else if ( IsExtraFilter (CardSortFilterSetting.ExtraFilterMode.OtherNowDeck) ) {
			c_list = Brinotor.KotodamaCommon.myCardDeck.OtherNowDeckCardList();
		} else {
			c_list = Brinotor.KotodamaCommon.myCardDeck.MyCardList;
		}

		// 絞込み＆ソート

		cdListWork.Clear();
		// The work list has just been emptied. The sort chain is rebuilt to hold only the
		// sortMode/sortOrder key, which drops anything queued with AddSortMode.
		okiniList.Clear();
		okiniList.Add(new SortModeOrder(GetSort(), GetSortOrder()));

		// Each disabled flag removes matching cards from the running list, so cards survive only
		// if no disabled category matches them. For example, with AttrRed and RaritySR both false,
		// a green SR card is removed by the rarity step.
		if(!IsFilter(CardSortFilterSetting.FilterMode.AttrRed) ){
			c_list = FilterAttr(Brinotor.CardBase.Attribute.Red, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.AttrGreen)){
			c_list = FilterAttr(Brinotor.CardBase.Attribute.Green, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.AttrBlue)){
			c_list = FilterAttr(Brinotor.CardBase.Attribute.Blue, c_list);
		}
		
		// Type filters compare the numbers 1 to 8 against (int)Ctype, so Type01 removes cards
		// whose Ctype casts to 1.
		if(!IsFilter(CardSortFilterSetting.FilterMode.Type01)){
			c_list = FilterType(1, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.Type02)){
			c_list = FilterType(2, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.Type03)){
			c_list = FilterType(3, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.Type04)){
			c_list = FilterType(4, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.Type05)){
			c_list = FilterType(5, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.Type06)){
			c_list = FilterType(6, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.Type07)){
			c_list = FilterType(7, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.Type08)){
			c_list = FilterType(8, c_list);
		}

		// Chara filters compare 1 to 4 against CardCharaNo in the same way.
		if(!IsFilter(CardSortFilterSetting.FilterMode.Chara01)){
			c_list = FilterCharaNo(1, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.Chara02)){
			c_list = FilterCharaNo(2, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.Chara03)){
			c_list = FilterCharaNo(3, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.Chara04)){
			c_list = FilterCharaNo(4, c_list);
		}

		if(!IsFilter(CardSortFilterSetting.FilterMode.RarityN)){
			c_list = FilterRarity(Brinotor.CardBase.Rarity.Normal, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.RarityHN)){
			c_list = FilterRarity(Brinotor.CardBase.Rarity.HighNormal, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.RarityR)){
			c_list = FilterRarity(Brinotor.CardBase.Rarity.Rare, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.RaritySR)){
			c_list = FilterRarity(Brinotor.CardBase.Rarity.SuperRare, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.RarityUR)){
			c_list = FilterRarity(Brinotor.CardBase.Rarity.UltraRare, c_list);
		}
		if(!IsFilter(CardSortFilterSetting.FilterMode.RarityFinish)){
			c_list = FilterRarity(Brinotor.CardBase.Rarity.FinishRare, c_list);
		}

		// Appends the ordered cards to cdListWork. The boolean result is not needed here.
		okiniSort (0, c_list);

		return cdListWork;
	}

	/// <summary>
	/// Returns a new list without cards of not_attr and leaves the input list unchanged. The three
	/// sibling methods below do the same for type, character number and rarity.
	/// </summary>
	public List<Brinotor.Card> FilterAttr (Brinotor.CardBase.Attribute not_attr, List<Brinotor.Card> c_list){
		return c_list.Where (p => p.Attr != not_attr).ToList ();
	}
	public List<Brinotor.Card> FilterType (int not_type, List<Brinotor.Card> c_list){
		return c_list.Where (p => (int)p.Ctype != not_type).ToList ();
	}
	public List<Brinotor.Card> FilterCharaNo (int not_chara_no, List<Brinotor.Card> c_list){
		return c_list.Where (p => (int)p.CardCharaNo != not_chara_no).ToList ();
	}
	public List<Brinotor.Card> FilterRarity (Brinotor.CardBase.Rarity rare, List<Brinotor.Card> c_list){
		return c_list.Where (p => p.Rare != rare).ToList ();
	}

	/// <summary>
	/// One link in the sort chain. Its position in okiniList decides its priority, with index 0 as
	/// the primary key.
	/// </summary>
	public class SortModeOrder
	{
		public SortModeOrder (SortMode mode, SortOrder order)
		{
			Mode = mode;
			Order = order;
		}

		public SortMode Mode{ get; private set;}

		public SortOrder Order{ get; private set;}
	}

	/// <summary>
	/// Receives the final ordered cards. ListClear replaces it with a new list, so a list returned
	/// earlier keeps its contents, whereas GetCardList's Clear empties it.
	/// </summary>
	List<Brinotor.Card> cdListWork = new List<Brinotor.Card> ();
	/// <summary>
	/// The sort keys in priority order. okiniSort's list_idx indexes this list.
	/// </summary>
	List<SortModeOrder> okiniList = new List<SortModeOrder> ();

	/// <summary>
	/// Sorts parent_list by key list_idx, handing each group of equal keys to the next key.
	/// Example: keys (Cost Asc, Level Desc) and cards A(cost 2, lv 5), B(cost 1, lv 3), C(cost 2,
	/// lv 9). Cost gives groups {B} and {A,C}. B has no further key and is appended, then {A,C} by
	/// level descending appends C and then A, giving B, C, A.
	/// </summary>
	public bool okiniSort(int list_idx, List<Brinotor.Card> parent_list){
		// An empty group adds nothing. This also stops the recursion for the empty side of a
		// TypeEx or CharaNo split.
		if(parent_list.Count == 0){return true;}
		// Once every key has been used, the cards are appended in their current order. With an
		// empty okiniList, the input order is kept as is.
		if(okiniList.Count <= list_idx){
			cdListWork.AddRange(parent_list);
			return true;
		}

		SortMode sm = okiniList [list_idx].Mode;
		SortOrder so = okiniList [list_idx].Order;

		switch (sm) {

		// Program orders by SortNo.
		case SortMode.Program:
			if (so == SortOrder.Asc) {
				SortGroupID (list_idx, parent_list);
			} else {
				SortGroupIDDesc (list_idx, parent_list);
			}
			break;

		case SortMode.Rarity:
			if( so == SortOrder.Asc ){
				SortGroupRarity(list_idx, parent_list);
			}else{
				SortGroupRarityDesc(list_idx, parent_list);
			}
			break;

		case SortMode.Cost:
			if( so == SortOrder.Asc ){
				SortGroupCost(list_idx, parent_list);
			}else{
				SortGroupCostDesc(list_idx, parent_list);
			}
			break;

		case SortMode.Attr:
			if( so == SortOrder.Asc ){
				SortGroupAttr(list_idx, parent_list);
			}else{
				SortGroupAttrDesc(list_idx, parent_list);
			}
			break;

		// Power orders by the card's Score.
		case SortMode.Power:
			if( so == SortOrder.Asc ){
				SortGroupScore(list_idx, parent_list);
			}else{
				SortGroupScoreDesc(list_idx, parent_list);
			}
			break;

		case SortMode.Level:
			if( so == SortOrder.Asc ){
				SortGroupLevel(list_idx, parent_list);
			}else{
				SortGroupLevelDesc(list_idx, parent_list);
			}
			break;

		// GetTime orders by GetDate.
		case SortMode.GetTime:
			if( so == SortOrder.Asc ){
				SortGroupGetTime(list_idx, parent_list);
			}else{
				SortGroupGetTimeDesc(list_idx, parent_list);
			}
			break;

		case SortMode.Type:
			if( so == SortOrder.Asc ){
				SortGroupType(list_idx, parent_list);
			}else{
				SortGroupTypeDesc(list_idx, parent_list);
			}

			break;

		case SortMode.ScoreCost:
			if( so == SortOrder.Asc ){
				SortGroupScoreCost(list_idx, parent_list);
			}else{
				SortGroupScoreCostDesc(list_idx, parent_list);
			}
			break;

		// The Type and Chara keys ignore the sort order. They put cards matching the given type or
		// character first and all others after, and each part continues down the chain.
		case SortMode.Type01:
			SortGroupTypeEx(Brinotor.CharaType.Happy,list_idx, parent_list);
			break;
		case SortMode.Type02:
			SortGroupTypeEx(Brinotor.CharaType.Angry,list_idx, parent_list);
			break;
		case SortMode.Type03:
			SortGroupTypeEx(Brinotor.CharaType.Sorry,list_idx, parent_list);
			break;
		case SortMode.Type04:
			SortGroupTypeEx(Brinotor.CharaType.Funny,list_idx, parent_list);
			break;
		case SortMode.Type05:
			SortGroupTypeEx(Brinotor.CharaType.Love,list_idx, parent_list);
			break;
		case SortMode.Type06:
			SortGroupTypeEx(Brinotor.CharaType.Hate,list_idx, parent_list);
			break;
		case SortMode.Type07:
			SortGroupTypeEx(Brinotor.CharaType.Desire,list_idx, parent_list);
			break;
		case SortMode.Type08:
			SortGroupTypeEx(Brinotor.CharaType.Brave,list_idx, parent_list);
			break;

		case SortMode.Chara01:
			SortGroupCharaNo(1, list_idx, parent_list);
			break;
		case SortMode.Chara02:
			SortGroupCharaNo(2, list_idx, parent_list);
			break;
		case SortMode.Chara03:
			SortGroupCharaNo(3, list_idx, parent_list);
			break;
		case SortMode.Chara04:
			SortGroupCharaNo(4, list_idx, parent_list);
			break;

		// Every SortMode value has a case, so this is reached only when an int outside the enum is
		// stored in sortMode or cast in. Such a group adds no cards to cdListWork.
		default:
			break;

		}

		// True comes only from the base cases above. After a dispatch, the result is always false.
		return false;
	}

	/// <summary>
	/// All the ascending SortGroup methods share this pattern. LINQ's OrderBy is stable, and
	/// GroupBy yields groups in order of each key's first appearance, so groups come out smallest
	/// key first and ties keep their prior order. Each group then recurses with the next key.
	/// </summary>
	public void SortGroupScore(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<int, Brinotor.Card>> grAtGrups = c_list.OrderBy(p => p.Score).ToList().GroupBy(p =>  p.Score);
		foreach(IGrouping<int, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupAttr(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<Brinotor.CardBase.Attribute, Brinotor.Card>> grAtGrups = c_list.OrderBy(p => p.Attr).ToList().GroupBy(p =>  p.Attr);
		foreach(IGrouping<Brinotor.CardBase.Attribute, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupCost(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<int, Brinotor.Card>> grAtGrups = c_list.OrderBy(p => p.Cost).ToList().GroupBy(p =>  p.Cost);
		foreach(IGrouping<int, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupRarity(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<Brinotor.CardBase.Rarity, Brinotor.Card>> grAtGrups = c_list.OrderBy(p => p.Rare).ToList().GroupBy(p =>  p.Rare);
		foreach(IGrouping<Brinotor.CardBase.Rarity, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupType(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<Brinotor.CharaType, Brinotor.Card>> grAtGrups = c_list.OrderBy(p => p.Ctype).ToList().GroupBy(p =>  p.Ctype);
		foreach(IGrouping<Brinotor.CharaType, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupID(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<int, Brinotor.Card>> grAtGrups = c_list.OrderBy(p => p.SortNo).ToList().GroupBy(p =>  p.SortNo);
		foreach(IGrouping<int, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupLevel(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<int, Brinotor.Card>> grAtGrups = c_list.OrderBy(p => p.Level).ToList().GroupBy(p =>  p.Level);
		foreach(IGrouping<int, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupGetTime(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<int, Brinotor.Card>> grAtGrups = c_list.OrderBy(p => p.GetDate).ToList().GroupBy(p =>  p.GetDate);
		foreach(IGrouping<int, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupScoreCost(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<int, Brinotor.Card>> grAtGrups = c_list.OrderBy(p => p.ScoreCost).ToList().GroupBy(p =>  p.ScoreCost);
		foreach(IGrouping<int, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	//DESC
	public void SortGroupScoreDesc(int list_idx, List<Brinotor.Card> c_list){
		// The descending variants differ only in OrderByDescending, so groups come out largest key
		// first, while cards with equal keys still keep their input order.
		IEnumerable<IGrouping<int, Brinotor.Card>> grAtGrups = c_list.OrderByDescending(p => p.Score).ToList().GroupBy(p =>  p.Score);
		foreach(IGrouping<int, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupAttrDesc(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<Brinotor.CardBase.Attribute, Brinotor.Card>> grAtGrups = c_list.OrderByDescending(p => p.Attr).ToList().GroupBy(p =>  p.Attr);
		foreach(IGrouping<Brinotor.CardBase.Attribute, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupCostDesc(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<int, Brinotor.Card>> grAtGrups = c_list.OrderByDescending(p => p.Cost).ToList().GroupBy(p =>  p.Cost);
		foreach(IGrouping<int, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupRarityDesc(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<Brinotor.CardBase.Rarity, Brinotor.Card>> grAtGrups = c_list.OrderByDescending(p => p.Rare).ToList().GroupBy(p =>  p.Rare);
		foreach(IGrouping<Brinotor.CardBase.Rarity, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupTypeDesc(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<Brinotor.CharaType, Brinotor.Card>> grAtGrups = c_list.OrderByDescending(p => p.Ctype).ToList().GroupBy(p =>  p.Ctype);
		foreach(IGrouping<Brinotor.CharaType, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupIDDesc(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<int, Brinotor.Card>> grAtGrups = c_list.OrderByDescending(p => p.SortNo).ToList().GroupBy(p =>  p.SortNo);
		foreach(IGrouping<int, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupLevelDesc(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<int, Brinotor.Card>> grAtGrups = c_list.OrderByDescending(p => p.Level).ToList().GroupBy(p =>  p.Level);
		foreach(IGrouping<int, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupGetTimeDesc(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<int, Brinotor.Card>> grAtGrups = c_list.OrderByDescending(p => p.GetDate).ToList().GroupBy(p =>  p.GetDate);
		foreach(IGrouping<int, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}
	public void SortGroupScoreCostDesc(int list_idx, List<Brinotor.Card> c_list){
		IEnumerable<IGrouping<int, Brinotor.Card>> grAtGrups = c_list.OrderByDescending(p => p.ScoreCost).ToList().GroupBy(p =>  p.ScoreCost);
		foreach(IGrouping<int, Brinotor.Card> x in grAtGrups){
			okiniSort(list_idx + 1, x.ToList<Brinotor.Card>());
		}
	}

	/// <summary>
	/// Assigns a fresh list instead of clearing the old one, so a list returned earlier is left
	/// unchanged.
	/// </summary>
	public void ListClear(){
		cdListWork = new List<Brinotor.Card>();
	}

	/// <summary>
	/// Empties the sort chain. With no keys, okiniSort appends cards unsorted.
	/// </summary>
	public void SortClear(){
		okiniList.Clear ();
	}

	/// <summary>
	/// Appends a lower-priority key. Keys added first take precedence.
	/// </summary>
	public void AddSortMode(SortMode mode, SortOrder order){
		okiniList.Add( new SortModeOrder (mode, order));
	}

	public void AddSortModeType(Brinotor.CharaType c_type, SortOrder order){
		// Maps a CharaType onto the Type01 to Type08 modes by offset 7. A type whose int value is
		// 1 gives 8, Type01, and 8 gives 15, Type08. A value of 0 would give 7, the plain Type
		// sort.
		SortMode sm = ((SortMode)(7 + (int)c_type));
		okiniList.Add( new SortModeOrder (sm, order));
	}

	public void AddSortModeChara(){
		// Maps NowCharaNo onto Chara01 to Chara04 by offset. 1 gives 16, Chara01, and 4 gives 19,
		// Chara04. Asc is passed, although the Chara sort ignores the order.
		SortMode sm = ((SortMode)(16 + Brinotor.KotodamaCommon.NowCharaNo - 1));
		okiniList.Add( new SortModeOrder (sm, SortOrder.Asc));
	}


	/// <summary>
	/// Keeps only cards of the attribute named by attr_filter when it is AttrRed, AttrGreen or
	/// AttrBlue. Any other FilterMode leaves cd_list whole. Neither filterList nor sortMode is
	/// consulted.
	/// </summary>
	public List<Brinotor.Card> GetCardList2( FilterMode attr_filter, List<Brinotor.Card> cd_list){
		if (attr_filter == CardSortFilterSetting.FilterMode.AttrRed) {
			cd_list = TgtFilterAttr (Brinotor.CardBase.Attribute.Red, cd_list);
		}
		if (attr_filter == CardSortFilterSetting.FilterMode.AttrGreen) {
			cd_list = TgtFilterAttr (Brinotor.CardBase.Attribute.Green, cd_list);
		}
		if (attr_filter == CardSortFilterSetting.FilterMode.AttrBlue) {
			cd_list = TgtFilterAttr (Brinotor.CardBase.Attribute.Blue, cd_list);
		}
		// Uses whatever okiniList already holds. cdListWork is not cleared here, so callers start
		// from an empty list through ListClear or the bool constructor.
		okiniSort (0, cd_list);

		return cdListWork;
	}



	/// <summary>
	/// Splits the list into cards of c_type and the rest, then sorts each part by the next key.
	/// Matching cards always come first, and an empty part is skipped by okiniSort.
	/// </summary>
	public void SortGroupTypeEx(Brinotor.CharaType c_type, int list_idx, List<Brinotor.Card> c_list){

		List<Brinotor.Card> cd_list_work = c_list.Where (p => p.Ctype == c_type).ToList();
		List<Brinotor.Card> cd_list_work_out = c_list.Where (p => p.Ctype != c_type).ToList();

		okiniSort(list_idx+1, cd_list_work);
		okiniSort(list_idx+1, cd_list_work_out);
	}


	/// <summary>
	/// Same split as SortGroupTypeEx, but on CardCharaNo equal to c_no.
	/// </summary>
	public void SortGroupCharaNo(int c_no, int list_idx, List<Brinotor.Card> c_list){
		
		List<Brinotor.Card> cd_list_work = c_list.Where (p => p.CardCharaNo == c_no).ToList();
		List<Brinotor.Card> cd_list_work_out = c_list.Where (p => p.CardCharaNo != c_no).ToList();

		okiniSort(list_idx+1, cd_list_work);
		okiniSort(list_idx+1, cd_list_work_out);
	}

	/// <summary>
	/// The opposite of FilterAttr: returns a new list holding only cards whose Attr equals
	/// tgt_attr.
	/// </summary>
	public List<Brinotor.Card> TgtFilterAttr (Brinotor.CardBase.Attribute tgt_attr, List<Brinotor.Card> c_list){
		return c_list.Where (p => p.Attr == tgt_attr).ToList ();
	}

}
