/*
 * Groups one participant's character, card deck, outfits and abilities for battles and user info.
 * One of the Init methods must run before GetSeiyu or the derived properties are used.
 */
using UnityEngine;

namespace Brinotor
{
	/// <summary>
	/// UserStatus オーディション用編成データを管理する
	/// バトル、ユーザー情報、
	/// </summary>
	public class UserStatusParam
	{
		/// <summary>
		/// This is null until InitSeiyu, InitNpcSeiyu or InitEnemySeiyu runs, and each of them
		/// replaces it.
		/// </summary>
		private Seiyu seiyu;
		public CardDeckSet MyCardDeckSet = new CardDeckSet();
		public DressSetList MyDressSetList = new DressSetList();
		public UserAbility MyAbility = new UserAbility();
		
		public UserStatusParam(){}
		
		public string Name
		{
			get;set;
		}
		
		public string OfficeName
		{
			get;set;
		}
		
		public string Introduction
		{
			get;set;
		}
		
		public Card FinishCard
		{
			// Both values are read again on every access, so they follow any outfit change.
			get{ return GetSeiyu().MyDressSet.FinishCard(GetSeiyu().ModelCharaId); }
		}
		
		public CharaTypeParam TypesParam
		{
			get{ return GetSeiyu().TotalTypesParam; }
		}
		
		public Seiyu GetSeiyu()
		{
			return seiyu;
		}
		
		public void InitSeiyu()
		{
			seiyu = new Seiyu(KotodamaDataManager.u_chara.charaId, Classification.User);
		}
		
		public void InitNpcSeiyu(int chara_id)
		{
			seiyu = AllCsvList.instance.GetSeiyu2Id(chara_id);
		}
		
		public void InitEnemySeiyu()
		{
			// Uses the first enemy character record.
			seiyu = new Seiyu(KotodamaDataManager.getEnemy<u_Chara>()[0].charaId, Classification.Enemy);
		}
	}
}
