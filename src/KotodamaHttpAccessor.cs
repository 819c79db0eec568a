/*
 * Wraps each server endpoint of the game in a pair of static methods. A public request method
 * stores the caller's callback in a per-endpoint static field, builds the matching HttpSendData
 * object and posts it through goWWW, which hands a private handler to
 * KotodamaHttpServer.PostWWWText as the completion callback. On a successful result code the
 * handler merges the response into the client caches in KotodamaDataManager, then passes it to
 * wwwEnd, which adds shared prize notices, tutorial progress and voice-group data before calling
 * the stored callback. On any other result code the merge is skipped and wwwEnd hands the response
 * on unchanged. PointUpdate, ItemUpdate and UpdateResourceAndPrizeData hold the merge rules most
 * handlers share.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Ionic.Zlib;
using LitJson;
using UniLinq;

/// <summary>
/// Static holder for all request/response glue. It keeps no instance state: everything shared
/// between a request and its handler sits in the static fields below, so only one request per
/// endpoint can have its caller remembered at a time.
/// </summary>
public static class KotodamaHttpAccessor
{

	/*----------------------- コールバック保持用Func -----------------------*/
	private static Func<HttpRecvData_start_NameCheck, int> onFinish_start_NameCheckFunc;
	private static Func<HttpRecvData_start_InviteCheck, int> onFinish_start_InviteCheckFunc;
	private static Func<HttpRecvData_start_Invite, int> onFinish_start_InviteFunc;
	private static Func<HttpRecvData_account_Regist, int> onFinish_account_RegistFunc;
	private static Func<HttpRecvData_account_Restore, int> onFinish_account_RestoreFunc;
    private static Func<HttpRecvData_audition_AssistUserList, int> onFinish_audition_AssistUserListFunc;
	private static Func<HttpRecvData_audition_Start, int> onFinish_audition_StartFunc;
	private static Func<HttpRecvData_audition_Cancel, int> onFinish_audition_CancelFunc;
	private static Func<HttpRecvData_data_GetEnemyData, int> onFinish_data_GetEnemyDataFunc;
	private static Func<HttpRecvData_data_UpdateTutoProgress, int> onFinish_data_UpdateTutoProgressFunc;
	private static Func<HttpRecvData_friend_List, int> onFinish_friend_ListFunc;
	private static Func<HttpRecvData_friend_OfferList, int> onFinish_friend_OfferListFunc;
	private static Func<HttpRecvData_friend_OfferedList, int> onFinish_friend_OfferedListFunc; 
	private static Func<HttpRecvData_friend_Search, int> onFinish_friend_SearchFunc; 
	private static Func<HttpRecvData_friend_Offer, int> onFinish_friend_OfferFunc;
	private static Func<HttpRecvData_friend_OfferCancel, int> onFinish_friend_OfferCancelFunc; 
	private static Func<HttpRecvData_friend_Agree, int> onFinish_friend_AgreeFunc;
	private static Func<HttpRecvData_friend_Break, int> onFinish_friend_BreakFunc;
	private static Func<HttpRecvData_league_Top, int> onFinish_league_TopFunc;
	private static Func<HttpRecvData_league_BattleStart, int> onFinish_league_BattleStartFunc;
	private static Func<HttpRecvData_league_BattleEnd, int> onFinish_league_BattleEndFunc;
	private static Func<HttpRecvData_league_BattleCancel, int> onFinish_league_BattleCancelFunc;
	private static Func<HttpRecvData_league_Setting, int> onFinish_league_BattleSettingFunc; 
	private static Func<HttpRecvData_league_EnemyList, int> onFinish_league_EnemyListFunc;
	private static Func<HttpRecvData_league_Ranking, int> onFinish_league_RankingFunc;
	private static Func<HttpRecvData_lesson_Attend, int> onFinish_lesson_AttendFunc;
	private static Func<HttpRecvData_chara_AllotStatus, int> onFinish_chara_AllotStatusFunc; 
	private static Func<HttpRecvData_report_List, int> onFinish_report_ListFunc; 
	private static Func<HttpRecvData_report_Receive, int> onFinish_report_ReceiveFunc;
	private static Func<HttpRecvData_report_Delete, int> onFinish_report_DeleteFunc;
	private static Func<HttpRecvData_serial_Use, int> onFinish_serial_UseFunc;
	private static Func<HttpRecvData_chara_PresentToChara, int> onFinish_chara_PresentToCharaFunc; 
	private static Func<HttpRecvData_chara_StaminaRecover, int> onFinish_chara_StaminaRecoverFunc;
	private static Func<HttpRecvData_dress_UpCoordiLimit, int> onFinish_dress_UpCoordiLimitFunc; 
	private static Func<HttpRecvData_dress_SetAbility, int> onFinish_dress_SetAbilityFunc;
	private static Func<HttpRecvData_dress_DeleteAbility, int> onFinish_dress_DeleteAbilityFunc; 
	private static Func<HttpRecvData_dress_ChangeDress, int> onFinish_dress_ChangeDressFunc; 
	private static Func<HttpRecvData_home_Regular, int> onFinish_home_RegularFunc; 
	private static Func<HttpRecvData_koetta_Look, int> onFinish_koetta_LookFunc;
	private static Func<HttpRecvData_koetta_Choice, int> onFinish_koetta_ChoiceFunc;
	private static Func<HttpRecvData_koetta_Input, int> onFinish_koetta_InputFunc;
	private static Func<HttpRecvData_manager_Edit, int> onFinish_manager_EditFunc;
	private static Func<HttpRecvData_purchase_AgeSelect, int> onFinish_purchase_AgeSelectFunc;
	private static Func<HttpRecvData_purchase_PurchaseAndroid, int> onFinish_purchase_PurchaseFunc;
	private static Func<HttpRecvData_purchase_PurchaseRakuten, int> onFinish_purchase_PurchaseRakutenFunc;
	private static Func<HttpRecvData_purchase_PurchaseIos, int> onFinish_purchase_PurchaseIosFunc;
	private static Func<HttpRecvData_serif_Deck, int> onFinish_serif_DeckFunc; 
	private static Func<HttpRecvData_serif_Favorite, int> onFinish_serif_FavoriteFunc;
	private static Func<HttpRecvData_shop_Buy, int> onFinish_shop_BuyFunc; 
	private static Func<HttpRecvData_shop_Look, int> onFinish_shop_LookFunc;
	private static Func<HttpRecvData_shop_BoxGacha, int> onFinish_shop_BoxGachaFunc; 
	private static Func<HttpRecvData_shop_BoxReset, int> onFinish_shop_BoxResetFunc; 	
	private static Func<HttpRecvData_start_GetNewChara, int> onFinish_start_GetNewCharaFunc; 
	private static Func<HttpRecvData_start_ChangeChara, int> onFinish_start_ChangeCharaFunc; 
	private static Func<HttpRecvData_story_Clear, int> onFinish_story_ClearFunc; 
	private static Func<HttpRecvData_story_ClearedList, int> onFinish_story_ClearedListFunc; 
	private static Func<HttpRecvData_audition_End, int> onFinish_audition_EndFunc; 
	private static Func<HttpRecvData_work_Start, int> onFinish_work_StartFunc; 
	private static Func<HttpRecvData_work_End, int> onFinish_work_EndFunc; 
	private static Func<HttpRecvData_work_Cancel, int> onFinish_work_CancelFunc; 
	private static Func<HttpRecvData_work_TimeShortening, int> onFinish_work_TimeShorteningFunc; 
	private static Func<HttpRecvData_work_UpScheduleLimit, int> onFinish_work_UpScheduleLimitFunc;
	private static Func<HttpRecvData_work_StartMiniGame, int> onFinish_work_StartMiniGameFunc;
	private static Func<HttpRecvData_work_EndMiniGame, int> onFinish_work_EndMiniGameFunc;
	private static Func<HttpRecvData_serif_Dispose, int> onFinish_serif_DisposeFunc; 
	private static Func<HttpRecvData_serif_LevelUp, int> onFinish_serif_LevelUpFunc; 		
	private static Func<HttpRecvData_start_Regist, int> onFinish_start_RegistFunc; 
	private static Func<HttpRecvData_debug_DebugProcess, int> onFinish_debug_DebugProcessFunc; 

	/// <summary>
	/// Pending tutorial progress value to piggyback on the next request. Zero means nothing is
	/// pending; goWWW only copies values greater than zero and resets the field afterwards.
	/// </summary>
	private static int tutoProgress = 0;

	//CPが何を押したかでデータが消失しないように更新の直前に呼び出す
	public static void setTutoProgress(int arg){
		// Stored as-is and consumed by the next goWWW call, not sent on its own. Calling this
		// twice before a request keeps only the second value; passing 0 or a negative number
		// effectively cancels a pending value.
		tutoProgress = arg;
	}

	/* コルーチン処理の委譲
	 * KotodamaApp上からGameObjectを取得して
	 * StartCoroutineするスマートな技が見つかるまで悪しからず
	 */	
	public static void goWWW<T>(HttpSendDataBase sendData, Func<T, int> onFinish)
		where T : HttpRecvDataBase, new()
	{
		AuditionUtil.checkNewAuditionSetBefore();

		if (tutoProgress > 0){
			// A pending progress value is copied onto this one request and then cleared, so it is
			// sent exactly once. Example: setTutoProgress(5) then league_Top sends tutoProgress=5,
			// and a following friend_List sends nothing. Requests that call PostWWWText directly
			// (data_GetMstData, data_GetUserData, data_GetTime, debug_DebugProcess) never carry
			// this value and skip AuditionUtil.checkNewAuditionSetBefore.
			sendData.tutoProgress = tutoProgress;
			tutoProgress = 0;
		}

		SingletonMonoBehaviour<KotodamaHttpServer>.instance.PostWWWText<T>(sendData, onFinish);
	}

	/*-------------------------- WWW終了処理 --------------------------*/
	public static void wwwEnd<T>(Func<T, int> onFinish, T recvData) where T : HttpRecvDataBase
	{
		// Convenience overload that always allows the new-audition prize notice; only story_Clear
		// calls the three-argument form with false.
		wwwEnd(onFinish, true, recvData);
	}
	/// <summary>
	/// Final step shared by every handler except the debug one. It runs the common post-processing
	/// for successful responses and then calls the caller's callback exactly once, with the same
	/// recvData object it was given, now possibly augmented with showPrizeCommon entries.
	/// </summary>
	public static void wwwEnd<T>(Func<T, int> onFinish, bool enableShowPrizeAudition, T recvData) where T : HttpRecvDataBase
	{
		// Any result code other than Succeed (authentication errors, WorkUpdated, friend-offer
		// codes and so on) bypasses all shared post-processing; the caller receives the raw
		// response and must inspect r itself.
		if(recvData.r != HttpRecvDataBase.RCode.Succeed)
		{
			onFinish(recvData);
			return;
		}

		// A non-null list from AuditionUtil means new auditions were detected since
		// checkNewAuditionSetBefore ran in goWWW; a null list adds nothing.
		List<int> newSetIdList = AuditionUtil.getNewAutidionIdList();
		if(newSetIdList != null){
			// The notice is appended as one ShowPrize whose newAutidionIdArr holds every new id,
			// creating showPrizeCommon on demand so an absent list from the server is not
			// dereferenced.
			if(enableShowPrizeAudition){
				if(recvData.showPrizeCommon == null){
					recvData.showPrizeCommon = new List<ShowPrize>();
				}
				ShowPrize newAuditionShowPrize = new ShowPrize();
				newAuditionShowPrize.newAutidionIdArr = newSetIdList;
				recvData.showPrizeCommon.Add(newAuditionShowPrize);
			}
		}

		// getNewStoryShowPrize always returns two slots that may be null, which is why each item
		// is null-checked before being appended. It also records the new stories in the user cache
		// as a side effect, so this must run before the caller inspects stored stories.
		List<ShowPrize> showPrizeExStoryList = getNewStoryShowPrize(recvData.newShowableStoryIdArr, recvData.newReadableStoryIdArr, recvData.serverTime);
		foreach (ShowPrize showPrizeExStory in showPrizeExStoryList) {
			if (showPrizeExStory != null) {
				if(recvData.showPrizeCommon == null){
					recvData.showPrizeCommon = new List<ShowPrize>();
				}
				recvData.showPrizeCommon.Add(showPrizeExStory);
			}
		}
		if(recvData.showPrizeCommon != null){
			Debug.Log("共通チェック後showPrizeCommon=" + JsonMapper.ToJson(recvData.showPrizeCommon));
		} else {
			Debug.Log("共通チェック後showPrizeCommon=null");
		}

		// Server progress overwrites the cached user's tutoProgress only when positive; a zero or
		// missing value leaves the local progress untouched. Requires at least one cached u_User.
		if (recvData.tutoProgress > 0) {
			KotodamaDataManager.getUser<u_User>()[0].tutoProgress = recvData.tutoProgress;
		}

		// Each voice data set with a group updates that group and its posts one at a time; sets
		// whose u_koettaGroup is null are skipped entirely. Both stores are saved once after the
		// loop, even if the list was empty.
		if (recvData.koettaDataSetArr != null) {
			foreach (KoettaDataSet koettaDataSet in recvData.koettaDataSetArr) {
				if (koettaDataSet.u_koettaGroup != null) {
					SingletonMonoBehaviour<KotodamaNotification>.instance.updateGroupData(new List<u_KoettaGroup>(new u_KoettaGroup[] { koettaDataSet.u_koettaGroup }));
					SingletonMonoBehaviour<KotodamaNotification>.instance.updatePostData(koettaDataSet.u_koettaGroup.groupId, koettaDataSet.u_koettaPostArr, koettaDataSet.u_koettaProvisionalPostArr);
				}
			}
			SingletonMonoBehaviour<KotodamaNotification>.instance.saveGroupData();
			SingletonMonoBehaviour<KotodamaNotification>.instance.savePostData();
		}

		// Called last so the callback sees caches and prize lists already updated.
		onFinish(recvData);
	}

	//既読未読をまとめて
	public static List<ShowPrize> getNewStoryShowPrize(List<int> newShowableStoryIdArr, List<int> newReadableStoryIdArr, int serverTime){
		// The two slots start null and stay null when there is nothing to show, which keeps the
		// returned list at a fixed length of two: index 0 for newly showable stories and index 1
		// for newly readable ones.
		ShowPrize newShowStoryShowPrize = null;
		ShowPrize newReadStoryShowPrize = null;
		List<ShowPrize> showPrizeList = new List<ShowPrize>();

		// Each newly showable id becomes a fresh u_Story for the current character with
		// showableTime set to the server time. No duplicate check is done here, so the same id
		// sent twice is added twice.
		if (newShowableStoryIdArr != null) {
			foreach (int newStoryId in newShowableStoryIdArr){
				u_Story newUStory = new u_Story();
				newUStory.charaId = KotodamaDataManager.u_user.charaId;
				newUStory.storyId = newStoryId;
				newUStory.showableTime = serverTime;
				KotodamaDataManager.Add<u_Story>(newUStory);
			}
			
			// Stories that are both showable and readable in the same response are left out of the
			// "new story" notice, since the readable notice below covers them. Example: showable
			// [5,6], readable [6] gives newStoryIdArr [5] and newReadableStoryIdArr [6].
			List<int> newShowStoryIdList = new List<int>();
			foreach (int newStoryId in newShowableStoryIdArr){
				if(newReadableStoryIdArr == null || !newReadableStoryIdArr.Contains(newStoryId)){
					newShowStoryIdList.Add(newStoryId);
				}
			}
			if(newShowStoryIdList.Count > 0){
				newShowStoryShowPrize = new ShowPrize();
				newShowStoryShowPrize.newStoryIdArr = newShowStoryIdList;
			}
		}

		// Readable ids must already exist in the stored u_Story list; ids added in the block above
		// count, so a story that appears in both lists is found.
		if (newReadableStoryIdArr != null) {
			foreach (int newStoryId in newReadableStoryIdArr){
				// First throws InvalidOperationException when no stored story has this id. Only
				// the first match is stamped, and the match ignores charaId.
				u_Story newUStory = KotodamaDataManager.getUser<u_Story>().Where (p=>p.storyId == newStoryId).First();
				newUStory.readableTime = serverTime;
			}

			// Any non-null readable list produces a notice, even an empty one.
			newReadStoryShowPrize = new ShowPrize();
			newReadStoryShowPrize.newReadableStoryIdArr = newReadableStoryIdArr;
		}

		// Both slots are added unconditionally, so callers receive nulls rather than a shorter
		// list.
		showPrizeList.Add(newShowStoryShowPrize);
		showPrizeList.Add(newReadStoryShowPrize);
		return showPrizeList;
	}

	// --------------------------------------- 認証・サーバ情報  ---------------------------------------

	/// <summary>
	/// [サーバからデータを取得] 名前チェック
	/// </summary>
	public static void start_NameCheck(string userName, string productionName, Func<HttpRecvData_start_NameCheck, int> onFinish)
	{
		// Follows the same pattern as every request method below: remember the caller, fill the
		// send object and post through goWWW. The handler ignores the server's echoed values and
		// changes no cache.
		onFinish_start_NameCheckFunc = onFinish;
		HttpSendData_start_NameCheck sendData = new HttpSendData_start_NameCheck();
		sendData.u_user = new u_User ();
		sendData.u_user.name = userName;
		sendData.u_user.productionName = productionName;
		goWWW<HttpRecvData_start_NameCheck>(sendData, onFinish_start_NameCheck);
	}

	/// <summary>
	/// NameCheckのコールバック
	/// </summary>
	private static int onFinish_start_NameCheck(HttpRecvData_start_NameCheck recvData)
	{
		// Both branches do the same thing; the success path has nothing to merge, so the caller
		// gets the response unchanged apart from wwwEnd's common additions.
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_start_NameCheckFunc, recvData);
			return 0;
		}

		wwwEnd (onFinish_start_NameCheckFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] 招待コードチェック
	/// </summary>
	public static void start_InviteCheck(string inviteCode, Func<HttpRecvData_start_InviteCheck, int> onFinish)
	{
		// Only the invite code is sent; whether it is valid comes back in the response's result
		// code.
		onFinish_start_InviteCheckFunc = onFinish;
		HttpSendData_start_InviteCheck sendData = new HttpSendData_start_InviteCheck();
		sendData.inviteCode = inviteCode;
		goWWW<HttpRecvData_start_InviteCheck>(sendData, onFinish_start_InviteCheck);
	}

	/// <summary>
	/// InviteCheckのコールバック
	/// </summary>
	private static int onFinish_start_InviteCheck(HttpRecvData_start_InviteCheck recvData)
	{
		// No local state changes in either branch.
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_start_InviteCheckFunc, recvData);
			return 0;
		}
		
		wwwEnd (onFinish_start_InviteCheckFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] 招待成功通知
	/// </summary>
	public static void start_Invite(string inviteCode, Func<HttpRecvData_start_Invite, int> onFinish)
	{
		// Reports that the invite code was used; unlike start_InviteCheck, success changes cached
		// data.
		onFinish_start_InviteFunc = onFinish;
		HttpSendData_start_Invite sendData = new HttpSendData_start_Invite();
		sendData.inviteCode = inviteCode;
		goWWW<HttpRecvData_start_Invite>(sendData, onFinish_start_Invite);
	}
	
	/// <summary>
	/// InviteのWWW処理終了
	/// </summary>
	private static int onFinish_start_Invite(HttpRecvData_start_Invite recvData)
	{
		// On failure the cached invite record and home counters stay as they were.
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_start_InviteFunc, recvData);
			return 0;
		}

		// Indexes the first u_Invite record directly, so a cached invite record must exist before
		// this response arrives.
		KotodamaDataManager.getUser<u_Invite>()[0].usedCode = recvData.inviteCode;

		// Home counters are refreshed only when a home parameter record is cached; with none, the
		// counts from this response are dropped and the next home_Regular supplies them.
		List<u_HomeParameter> u_homeParameterList = KotodamaDataManager.getUser<u_HomeParameter>();
		if(u_homeParameterList != null && u_homeParameterList.Count > 0){
			u_HomeParameter u_homeParameter = KotodamaDataManager.getUser<u_HomeParameter>()[0];
			u_homeParameter.reportNum = recvData.reportNum;
			u_homeParameter.presentNum = recvData.presentNum;
			u_homeParameter.reportNew = recvData.reportNew;
		}
		
		wwwEnd (onFinish_start_InviteFunc, recvData);
		return 0;
	}
	
	/*-------------------- ユーザー名登録 ----------------------*/

	/// <summary>
	/// ユーザー名を登録
	/// </summary>
	public static void start_Regist(string userName,string productionName, int charaId, Func<HttpRecvData_start_Regist, int> onFinish){
		// Registers without an invite code by forwarding string.Empty, so the server always
		// receives the inviteCode field.
		start_Regist (userName, productionName, charaId, string.Empty, onFinish);
	}

	/// <summary>
	/// ユーザー名を登録(招待コードあり)
	/// </summary>
	public static void start_Regist(string userName,string productionName, int charaId, string inviteCode, Func<HttpRecvData_start_Regist, int> onFinish)
		{
		// Builds a new u_User carrying only name, productionName and charaId; the server's full
		// record comes back in the response.
		onFinish_start_RegistFunc = onFinish;
		HttpSendData_start_Regist sendData = new HttpSendData_start_Regist ();
		sendData.u_user = new u_User ();
		sendData.u_user.name = userName;
		sendData.u_user.productionName = productionName;
		sendData.u_user.charaId = charaId;
		sendData.inviteCode = inviteCode;
		goWWW<HttpRecvData_start_Regist>(sendData, onFinish_start_Regist);
	}

	/// <summary>
	/// Success replaces the user caches and persists the returned user to disk; failure leaves both
	/// untouched.
	/// </summary>
	private static int onFinish_start_Regist(HttpRecvData_start_Regist recvData){
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd(onFinish_start_RegistFunc, recvData);
			return 0;
		}
		// Caching must happen before wwwEnd, since wwwEnd reads the cached u_User to store
		// tutorial progress.
		KotodamaDataManager.CacheUserDataSet (recvData.userDataSet);

		// Writes the returned u_User through KotodamaFileManager.writeEncFile under
		// "data"/"registerdiddata"; account_Restore writes the same location, so a restore
		// overwrites a registration.
		KotodamaFileManager.writeEncFile (recvData.u_user, "data", "registerdiddata");
		
		wwwEnd (onFinish_start_RegistFunc, recvData);
		return 0;
	}

	/// <summary>
	/// Defaults change to true, so the new character also becomes the active one.
	/// </summary>
	public static void start_GetNewChara(int charaId, Func<HttpRecvData_start_GetNewChara, int> onFinish){
		start_GetNewChara (charaId, true, onFinish);
	}
	
	// --------------------------------------- キャラクター選択系  ---------------------------------------

	/// <summary>
	/// [サーバからデータを取得] 新キャラ配布
	/// </summary>
	public static void start_GetNewChara(int charaId, bool change, Func<HttpRecvData_start_GetNewChara, int> onFinish)
	{
		// The change flag is sent and echoed back; the handler acts on the echoed value, not the
		// argument.
		onFinish_start_GetNewCharaFunc = onFinish;
		HttpSendData_start_GetNewChara sendData = new HttpSendData_start_GetNewChara();
		sendData.charaId = charaId;
		sendData.change = change;
		goWWW<HttpRecvData_start_GetNewChara>(sendData, onFinish_start_GetNewChara);
	}

	/// <summary>
	/// GetCharaのコールバック
	/// </summary>
	private static int onFinish_start_GetNewChara(HttpRecvData_start_GetNewChara recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_start_GetNewCharaFunc, recvData);
			return 0;
		}

		
		// Switching the active charaId happens before the data set is cached, so the cached chara
		// data is stored with the new selection already in place.
		if (recvData.change) {
			KotodamaDataManager.u_user.charaId = recvData.charaId;
		}
		// Requires at least one element in u_itemArr; the first item record replaces any cached
		// record with the same itemId so stock counts are not doubled.
		KotodamaDataManager.CacheUserDataSet (recvData.userDataSet);

		// RemoveAll then Add keeps exactly one record for that itemId, whether or not it was
		// cached before.
		KotodamaDataManager.getUser<u_Item>().RemoveAll(p=>p.itemId == recvData.u_itemArr[0].itemId);
		KotodamaDataManager.Add<u_Item>(recvData.u_itemArr[0]);
		
		wwwEnd (onFinish_start_GetNewCharaFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] キャラ選択
	/// </summary>
	public static void start_ChangeChara(int charaId, Func<HttpRecvData_start_ChangeChara, int> onFinish)
	{
		// Unlike start_GetNewChara, this always switches the active character on success.
		onFinish_start_ChangeCharaFunc = onFinish;
		HttpSendData_start_ChangeChara sendData = new HttpSendData_start_ChangeChara();
		sendData.charaId = charaId;
		goWWW<HttpRecvData_start_ChangeChara>(sendData, onFinish_start_ChangeChara);
	}

	/// <summary>
	/// ChangeCharaのコールバック
	/// </summary>
	private static int onFinish_start_ChangeChara(HttpRecvData_start_ChangeChara recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_start_ChangeCharaFunc, recvData);
			return 0;
		}

		// Sets the active charaId first so code reading KotodamaDataManager.u_chara after caching
		// resolves to the new character.
		KotodamaDataManager.u_user.charaId = recvData.charaId;
		KotodamaDataManager.CacheUserDataSet (recvData.userDataSet);
		
		wwwEnd (onFinish_start_ChangeCharaFunc, recvData);
		return 0;
	}

	// --------------------------------------- アカウント系  ---------------------------------------

	/// <summary>
	/// [サーバからデータを取得] アカウント作成
	/// </summary>
	public static void account_Regist(string pw, Func<HttpRecvData_account_Regist, int> onFinish)
	{
		// Sends only the password; the server returns the account record to keep.
		onFinish_account_RegistFunc = onFinish;
		HttpSendData_account_Regist sendData = new HttpSendData_account_Regist();
		sendData.pw = pw;
		goWWW<HttpRecvData_account_Regist>(sendData, onFinish_account_Regist);
	}

	/// <summary>
	/// RegistのWWW処理終了
	/// </summary>
	private static int onFinish_account_Regist(HttpRecvData_account_Regist recvData)
	{
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_account_RegistFunc, recvData);
			return 0;
		}

		// Clear then Add leaves exactly one u_Account in the cache.
		KotodamaDataManager.getUser<u_Account>().Clear();
		KotodamaDataManager.Add<u_Account> (recvData.u_account);
		
		wwwEnd (onFinish_account_RegistFunc, recvData);
		return 0;
	}

	//復元確認
	public static void account_Restore(string productionName, string pw, Func<HttpRecvData_account_Restore, int> onFinish){
		// Defaults restoreForce to true.
		account_Restore (productionName, pw, true, onFinish);
	}
	/// <summary>
	/// [サーバからデータを取得] アカウント復元
	/// </summary>
	public static void account_Restore(string productionName, string pw,  bool restoreForce, Func<HttpRecvData_account_Restore, int> onFinish)
	{
		// productionName and pw identify the account; restoreForce is sent as-is and interpreted
		// by the server.
		onFinish_account_RestoreFunc = onFinish;
		HttpSendData_account_Restore sendData = new HttpSendData_account_Restore();
		sendData.productionName = productionName;
		sendData.pw = pw;
		sendData.restoreForce = restoreForce;
		goWWW<HttpRecvData_account_Restore>(sendData, onFinish_account_Restore);
	}

	/// <summary>
	/// RestoreのWWW処理終了
	/// </summary>
	private static int onFinish_account_Restore(HttpRecvData_account_Restore recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_account_RestoreFunc, recvData);
			return 0;
		}

		// A successful restore replaces the whole cached user data set with the restored account's
		// data.
		KotodamaDataManager.CacheUserDataSet (recvData.userDataSet);
		// Same file location as start_Regist, so the restored user becomes the one persisted on
		// the device.
		KotodamaFileManager.writeEncFile (recvData.u_user, "data", "registerdiddata");
		
		wwwEnd (onFinish_account_RestoreFunc, recvData);
		return 0;
	}

	/// <summary>
	/// Sends no parameters; the new limit and the coin balances after payment come back in the
	/// response.
	/// </summary>
	public static void dress_UpCoordiLimit(Func<HttpRecvData_dress_UpCoordiLimit, int> onFinish)
	{
		onFinish_dress_UpCoordiLimitFunc = onFinish;
		HttpSendData_dress_UpCoordiLimit sendData = new HttpSendData_dress_UpCoordiLimit();
		goWWW<HttpRecvData_dress_UpCoordiLimit>(sendData, onFinish_dress_UpCoordiLimit);
	}
	
	/// <summary>
	/// UpCoordiLimitのWWW処理終了
	/// </summary>
	/// <param name="recvData">Received data.</param>
	private static int onFinish_dress_UpCoordiLimit(HttpRecvData_dress_UpCoordiLimit recvData)
	{
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_dress_UpCoordiLimitFunc, recvData);
			return 0;
		}
		
		// Only coordiLimit and the two coin fields are copied; other fields of the returned u_user
		// are ignored.
		u_User user = KotodamaDataManager.u_user;
		user.coordiLimit = recvData.newLimit;
		user.freeCoin = recvData.u_user.freeCoin;
		user.payCoin = recvData.u_user.payCoin;
		
		wwwEnd (onFinish_dress_UpCoordiLimitFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] coordi着せ替え
	/// </summary>
	public static void dress_ChangeDress(int no, List<int> dressIdList, Func<HttpRecvData_dress_ChangeDress, int> onFinish)
	{
		// Defaults defNo to 0, which the handler treats as "do not change the default outfit".
		dress_ChangeDress(no, dressIdList, 0, onFinish);
	}
	/// <summary>
	/// no selects the outfit slot to overwrite and defNo the slot to mark as default; either may be
	/// 0 to leave that part alone.
	/// </summary>
	public static void dress_ChangeDress(int no, List<int> dressIdList, int defNo, Func<HttpRecvData_dress_ChangeDress, int> onFinish)
	{
		// The dress id list is sent as-is.
		onFinish_dress_ChangeDressFunc = onFinish;
		HttpSendData_dress_ChangeDress sendData = new HttpSendData_dress_ChangeDress();
		sendData.no = no;
		sendData.dressIdArr = dressIdList;
		sendData.defNo = defNo;
		goWWW<HttpRecvData_dress_ChangeDress>(sendData, onFinish_dress_ChangeDress);
	}
	
	/// <summary>
	/// ChangeDressのコールバック
	/// </summary>
	private static int onFinish_dress_ChangeDress(HttpRecvData_dress_ChangeDress recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_dress_ChangeDressFunc, recvData);
			return 0;
		}
				
		// A slot number of 0 or less skips the outfit update, which lets callers change only the
		// default slot.
		if (recvData.no > 0) {
			int charaId = KotodamaDataManager.u_user.charaId;
			
			// 既存コーデと同番だった物の置き換え
			u_Coordi existingUCoordi = KotodamaDataManager.getUser<u_Coordi>().Where (p=>p.charaId == charaId && p.no == recvData.no).FirstOrDefault();
			
			// A slot is identified by charaId plus no, using the current character; a missing slot
			// gets the received object added, an existing one is handed to copy2existingObj so no
			// second record appears.
			if (existingUCoordi == null) {
				KotodamaDataManager.Add<u_Coordi> (recvData.u_coordi);
			} else {
				recvData.u_coordi.copy2existingObj(existingUCoordi);
			}
		}
		
		// Only a positive echoed defNo updates the current character's default outfit slot.
		if (recvData.defNo > 0) {
			KotodamaDataManager.u_chara.defCoordiNo = recvData.defNo;
		}
		
		wwwEnd (onFinish_dress_ChangeDressFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] できることを追加
	/// </summary>
	public static void dress_SetAbility(int dressId, List<int> serifIdList, Func<HttpRecvData_dress_SetAbility, int> onFinish)
	{
		// Sends the dress and the serif ids to attach; those serifs are removed from the local
		// cache on success.
		onFinish_dress_SetAbilityFunc = onFinish;
		HttpSendData_dress_SetAbility sendData = new HttpSendData_dress_SetAbility();
		sendData.serifIdArr = serifIdList;
		sendData.dressId = dressId;
		goWWW<HttpRecvData_dress_SetAbility>(sendData, onFinish_dress_SetAbility);
	}
	
	/// <summary>
	/// SetAbilityのコールバック
	/// </summary>
	private static int onFinish_dress_SetAbility(HttpRecvData_dress_SetAbility recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_dress_SetAbilityFunc, recvData);
			return 0;
		}
				
		// Runs before the serif removal below, so any serif the server returns in u_serifArr is
		// merged first and then removed if its id is in serifIdArr.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);

		// The ability record is appended without a duplicate check.
		KotodamaDataManager.Add<u_Ability> (recvData.u_ability);
		
		// Every cached record of each listed serif id is removed, regardless of count. serifIdArr
		// must not be null.
		foreach (int serifId in recvData.serifIdArr) {
			KotodamaDataManager.getUser<u_Serif>().RemoveAll(p=>p.serifId == serifId);
		}
		
		wwwEnd (onFinish_dress_SetAbilityFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] できるコトの削除
	/// </summary>
	public static void dress_DeleteAbility(int dressId, int abilityId, Func<HttpRecvData_dress_DeleteAbility, int> onFinish)
	{
		// Identifies the ability by dressId and abilityId together.
		onFinish_dress_DeleteAbilityFunc = onFinish;
		HttpSendData_dress_DeleteAbility sendData = new HttpSendData_dress_DeleteAbility();
		sendData.dressId = dressId;
		sendData.abilityId = abilityId;
		goWWW<HttpRecvData_dress_DeleteAbility>(sendData, onFinish_dress_DeleteAbility);
	}
	
	/// <summary>
	/// DeleteAbilityのコールバック
	/// </summary>
	private static int onFinish_dress_DeleteAbility(HttpRecvData_dress_DeleteAbility recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_dress_DeleteAbilityFunc, recvData);
			return 0;
		}
		
		// Resources are merged before the ability is removed.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);
		
		// Works on the list returned by getUser directly, so removals change the cache itself.
		List<u_Ability> abilityList = KotodamaDataManager.getUser<u_Ability> ();
		// Scans from the end and stops at the first hit, so only one matching record is removed
		// even if duplicates exist.
		for(int i=abilityList.Count-1; i >=0; --i) {
			if(abilityList[i].dressId == recvData.dressId && abilityList[i].abilityId == recvData.abilityId) {
				abilityList.Remove(abilityList[i]);
				break;
			}
		}
		
		wwwEnd (onFinish_dress_DeleteAbilityFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] ホーム画面定期通信
	/// </summary>
	public static void home_Regular(Func<HttpRecvData_home_Regular, int> onFinish, string notificationRegistrationId)
	{
		// Periodic home-screen request; it also sends the push-notification registration id.
		onFinish_home_RegularFunc = onFinish;
		HttpSendData_home_Regular sendData = new HttpSendData_home_Regular ();
		sendData.notificationRegistrationId = notificationRegistrationId;
		goWWW<HttpRecvData_home_Regular>(sendData, onFinish_home_Regular);
	}

	/// <summary>
	/// HomeRegularのWWW処理終了
	/// </summary>
	private static int onFinish_home_Regular(HttpRecvData_home_Regular recvData)
	{
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_home_RegularFunc, recvData);
			return 0;
		}

		//ログインボーナス受け取り状況
		if (recvData.u_loginBonusArr != null) {
			// Login bonus records are merged by loginBonusId: unknown ids are added, known ones
			// only get time and totalDay updated.
			foreach(u_LoginBonus recvRec in recvData.u_loginBonusArr) {
				u_LoginBonus saveRec = KotodamaDataManager.getUser<u_LoginBonus>().Where (p=>p.loginBonusId == recvRec.loginBonusId).FirstOrDefault();
				
				// Other fields of a known bonus record keep their cached values.
				if (saveRec == null) {
					KotodamaDataManager.Add<u_LoginBonus> (recvRec);
				} else {
					saveRec.time = recvRec.time;
					saveRec.totalDay = recvRec.totalDay;
				}
			}
		}
		
		// 置き換え
		if (KotodamaDataManager.getUser<u_HomeParameter> () != null) {
			// The null check guards Clear only; Add below still runs either way.
			KotodamaDataManager.getUser<u_HomeParameter> ().Clear ();
		}
		// Takes element 0 of u_homeParameterArr, so the server must send at least one home
		// parameter; extra elements are ignored.
		KotodamaDataManager.Add<u_HomeParameter> (recvData.u_homeParameterArr [0]);
		
		// Friend data is replaced wholesale, leaving exactly one u_Friend record.
		KotodamaDataManager.getUser<u_Friend> ().Clear ();
		KotodamaDataManager.Add<u_Friend> (recvData.u_friend);
		
		wwwEnd (onFinish_home_RegularFunc, recvData);
		return 0;
	}

    // --------------------------------------- 声たった系  ---------------------------------------
    
	/// <summary>
	/// [サーバからデータを取得] 声たった確認
	/// </summary>
	public static void koetta_Look(Dictionary<int, int> lookTimeDict, Func<HttpRecvData_koetta_Look, int> onFinish)
	{
		// lookTimeDict maps a group id to a time value.
		onFinish_koetta_LookFunc = onFinish;
		HttpSendData_koetta_Look sendData = new HttpSendData_koetta_Look();
		
		// The int keys are turned into their decimal text because JSON object keys are strings.
		// Example: {3: 1700} is sent as {"3": 1700}. The source dictionary already has unique
		// keys, so Add cannot collide.
		Dictionary<string, int> sendLookTimeDict = new Dictionary<string, int>();
		foreach (KeyValuePair<int, int> pair in lookTimeDict) {
			sendLookTimeDict.Add(pair.Key.ToString(), pair.Value);
		}
		
		sendData.lookTimeArr = sendLookTimeDict;
		goWWW<HttpRecvData_koetta_Look>(sendData, onFinish_koetta_Look);
	}
	
	/// <summary>
	/// KoettaLookのコールバック
	/// </summary>
	private static int onFinish_koetta_Look(HttpRecvData_koetta_Look recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_koetta_LookFunc, recvData);
			return 0;
		}
		
		// Resources are merged first, then the group data is updated and saved to
		// KotodamaNotification's store before wwwEnd runs.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);
		
		// 声たちデータに反映
		SingletonMonoBehaviour<KotodamaNotification>.instance.updateGroupData(recvData.u_koettaGroupArr);

		// 保存
		SingletonMonoBehaviour<KotodamaNotification>.instance.saveGroupData();

		wwwEnd (onFinish_koetta_LookFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] 声たった選択
	/// </summary>
	public static void koetta_Choice(int groupId, int time, int choice, Func<HttpRecvData_koetta_Choice, int> onFinish)
	{
		// groupId, time and choice are sent as given.
		onFinish_koetta_ChoiceFunc = onFinish;
		HttpSendData_koetta_Choice sendData = new HttpSendData_koetta_Choice();
		sendData.groupId = groupId;
		sendData.time = time;
		sendData.choice = choice;
		goWWW<HttpRecvData_koetta_Choice>(sendData, onFinish_koetta_Choice);
	}
	
	/// <summary>
	/// KoettaChoiceのコールバック
	/// </summary>
	private static int onFinish_koetta_Choice(HttpRecvData_koetta_Choice recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			// On success only the posts of the echoed group are updated and saved; the group list
			// itself is untouched.
			wwwEnd (onFinish_koetta_ChoiceFunc, recvData);
			return 0;
		}

		// 声データに反映
		SingletonMonoBehaviour<KotodamaNotification>.instance.updatePostData(recvData.groupId, recvData.u_koettaPostArr, recvData.u_koettaProvisionalPostArr);

		// 保存
		SingletonMonoBehaviour<KotodamaNotification>.instance.savePostData();

		wwwEnd (onFinish_koetta_ChoiceFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] 声たった入力
	/// </summary>
	public static void koetta_Input(int groupId, string input, Func<HttpRecvData_koetta_Input, int> onFinish)
	{
		// The free text input is sent as-is for the given group.
		onFinish_koetta_InputFunc = onFinish;
		HttpSendData_koetta_Input sendData = new HttpSendData_koetta_Input();
		sendData.groupId = groupId;
		sendData.input = input;
		goWWW<HttpRecvData_koetta_Input>(sendData, onFinish_koetta_Input);
	}
	
	/// <summary>
	/// KoettaInputのコールバック
	/// </summary>
	private static int onFinish_koetta_Input(HttpRecvData_koetta_Input recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_koetta_InputFunc, recvData);
			return 0;
		}
				
		// No local update on success; the caller reads the response itself.
		wwwEnd (onFinish_koetta_InputFunc, recvData);
		return 0;
	}

	/*-------------------- マネージャー編集 ----------------------*/
	
	/// <summary>
	/// [サーバからデータを取得] プロフィール編集
	/// </summary>
	public static void manager_Edit(string name, string introduction, Func<HttpRecvData_manager_Edit, int> onFinish){
		// Sends the new name and introduction.
		onFinish_manager_EditFunc = onFinish;
		HttpSendData_manager_Edit sendData = new HttpSendData_manager_Edit();
		sendData.name = name;
		sendData.introduction = introduction;
		goWWW<HttpRecvData_manager_Edit>(sendData, onFinish_manager_Edit);
	}
	
	/// <summary>
	/// ManagerEditのコールバック
	/// </summary>
	private static int onFinish_manager_Edit(HttpRecvData_manager_Edit recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_manager_EditFunc, recvData);
			return 0;
		}
				
		if (recvData.r == HttpRecvDataBase.RCode.Succeed) {
			// The echoed values, not the arguments, are written to the cached user.
			KotodamaDataManager.u_user.name = recvData.name;
			KotodamaDataManager.u_user.introduction = recvData.introduction;
		}
		
		wwwEnd (onFinish_manager_EditFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] 現在時刻を取得する
	/// </summary>
	public static void data_GetTime(Func<HttpRecvData_data_GetTime, int> onFinish){
		// Posts without a send object and without goWWW, so no pending tutorial progress is
		// attached and the caller's callback is called directly, without wwwEnd.
		SingletonMonoBehaviour<KotodamaHttpServer>.instance.PostWWWTextEmpty<HttpRecvData_data_GetTime>(onFinish);
	}
	/// <summary>
	/// [サーバからデータを取得] MSTデータの初期取得または更新
	/// </summary>
	public static void data_GetMstData(Dictionary<string, string> hashArr,Func<HttpRecvData_data_GetMstData, int> onFinish){
		// hashArr is passed through as-is. The caller's callback is handed straight to
		// PostWWWText, so no wwwEnd post-processing runs.
		HttpSendData_data_GetMstData sendData = new HttpSendData_data_GetMstData();
		sendData.hashArr = hashArr;
		SingletonMonoBehaviour<KotodamaHttpServer>.instance.PostWWWText<HttpRecvData_data_GetMstData>(sendData, onFinish);
	}
	/// <summary>
	/// [サーバからデータを取得] userData取得
	/// </summary>
	public static void data_GetUserData(Func<HttpRecvData_data_GetUserData, int> onFinish){
		// Also bypasses goWWW and wwwEnd; the callback receives the raw user data.
		HttpSendData_data_GetUserData sendData = new HttpSendData_data_GetUserData();
		
		//声たちへのいいね取得のために最後に投稿した声の時間を送る
		sendData.koettaLastPostTimeArr = SingletonMonoBehaviour<KotodamaNotification>.instance.getLastPostTimeList();

		// The last-post times gathered above go out with this request.
		SingletonMonoBehaviour<KotodamaHttpServer>.instance.PostWWWText<HttpRecvData_data_GetUserData>(sendData, onFinish);
	}
	
	/*-------------------- 対戦相手ユーザー情報取得(ライバルページ見た時に) ----------------------*/
	/// <summary>
	/// [サーバからデータを取得] 対戦相手プロフィール取得
	/// </summary>
	public static void data_GetEnemyData(int enemyUserId, Func<HttpRecvData_data_GetEnemyData, int> onFinish){
		// Stores the opponent in the enemy caches, not the user caches; the friend handlers below
		// read getEnemy<u_User>()[0] from these.
		onFinish_data_GetEnemyDataFunc = onFinish;
		HttpSendData_data_GetEnemyData sendData = new HttpSendData_data_GetEnemyData();
		sendData.enemyUserId = enemyUserId;
		goWWW<HttpRecvData_data_GetEnemyData>(sendData, onFinish_data_GetEnemyData);
	}
	
	/// <summary>
	/// GetEnemyDataのコールバック
	/// </summary>
	private static int onFinish_data_GetEnemyData(HttpRecvData_data_GetEnemyData recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_data_GetEnemyDataFunc, recvData);
			return 0;
		}
		
		// Replaces the enemy data set with the received one.
		KotodamaDataManager.CacheEnemyDataSet (recvData.userDataSet);
		
		wwwEnd (onFinish_data_GetEnemyDataFunc, recvData);
		return 0;
	}

	/*-------------------- リーグトップ(だけ使うかもしれない) ----------------------*/
	/// <summary>
	/// [サーバからデータを取得] LeagueTop
	/// </summary>
	public static void league_Top(Func<HttpRecvData_league_Top, int> onFinish){
		// No parameters; the handler replaces the player's own ranking record.
		onFinish_league_TopFunc = onFinish;
		HttpSendData_league_Top sendData = new HttpSendData_league_Top();
		goWWW<HttpRecvData_league_Top>(sendData, onFinish_league_Top);
	}
	
	/// <summary>
	/// LeagueTopのコールバック
	/// </summary>
	private static int onFinish_league_Top(HttpRecvData_league_Top recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_league_TopFunc, recvData);
			return 0;
		}
		
		// Clear then Add leaves exactly one u_LeagueMyRanking record.
		KotodamaDataManager.getUser<u_LeagueMyRanking>().Clear();
		KotodamaDataManager.Add<u_LeagueMyRanking> (recvData.u_leagueMyRanking);
		
		wwwEnd (onFinish_league_TopFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] チュートリアル進捗更新
	/// </summary>
	public static void data_UpdateTutoProgress(Func<HttpRecvData_data_UpdateTutoProgress, int> onFinish)
	{
		// The request carries no fields of its own; its purpose is the tutorial progress that
		// goWWW attaches, and wwwEnd writes the server's progress back.
		onFinish_data_UpdateTutoProgressFunc = onFinish;
		HttpSendData_data_UpdateTutoProgress sendData = new HttpSendData_data_UpdateTutoProgress();
		goWWW<HttpRecvData_data_UpdateTutoProgress>(sendData, onFinish_data_UpdateTutoProgress);
	}

	/// <summary>
	/// data_UpdateTutoProgressのコールバック
	/// </summary>
	private static int onFinish_data_UpdateTutoProgress(HttpRecvData_data_UpdateTutoProgress recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_data_UpdateTutoProgressFunc, recvData);
			return 0;
		}
		
		// Nothing to merge here; the stored progress is updated inside wwwEnd.
		wwwEnd (onFinish_data_UpdateTutoProgressFunc, recvData);
		return 0;
	}

	/*------------ リーグバトル開始 ----------------*/
	/// <summary>
	/// [サーバからデータを取得] リーグバトル開始
	/// </summary>
	public static void league_BattleStart(int enemyUserId, int enemyCharaId, Func<HttpRecvData_league_BattleStart, int> onFinish){
		// Sends the opponent's user and character ids.
		onFinish_league_BattleStartFunc = onFinish;
		HttpSendData_league_BattleStart sendData = new HttpSendData_league_BattleStart ();
		sendData.enemyUserId = enemyUserId;
		sendData.enemyCharaId = enemyCharaId;
		goWWW<HttpRecvData_league_BattleStart>(sendData, onFinish_league_BattleStart);
	}

	/// <summary>
	/// Unlike most handlers, this one changes cache state on failure too.
	/// </summary>
	private static int onFinish_league_BattleStart(HttpRecvData_league_BattleStart recvData){
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			// A failed start may still include league state; when present it replaces the cached
			// u_League record before the failure is passed on.
			if(recvData.u_league != null){
				KotodamaDataManager.getUser<u_League>().Clear();
				KotodamaDataManager.Add<u_League>(recvData.u_league);
			}

			wwwEnd (onFinish_league_BattleStartFunc, recvData);
			return 0;
		}

		// Only the character record is merged on success (stamina and battle points); the nulls
		// skip every other category.
		UpdateResourceAndPrizeData(
			null,
			recvData.u_chara,
			null,
			null,
			null,
			null,
			null);
		
		wwwEnd (onFinish_league_BattleStartFunc, recvData);
		return 0;
	}

	//ゲストが死んだ時とか
	public static void league_BattleEnd(int enemyUserId, int enemyCharaId, KotodamaSetting.BattleResult result, Func<HttpRecvData_league_BattleEnd, int> onFinish){
		//引数をダミーで実行してサーバーではじいてもらう
		league_BattleEnd(enemyUserId, enemyCharaId, 1, "test", 1, 1, 1, 1, 1, 1, result, onFinish);
	}

	/// <summary>
	/// [サーバからデータを取得] リーグバトル終了
	/// </summary>
	public static void league_BattleEnd(int enemyUserId, int enemyCharaId, int auditionId, string log, int totalScore, int maxSerifScore, int maxChain, int useSign, int judgeNum, int damage, KotodamaSetting.BattleResult result, Func<HttpRecvData_league_BattleEnd, int> onFinish){
		// Only the outcome and the opponent identify the battle; the remaining values are log
		// fields passed through to the server unchanged.
		onFinish_league_BattleEndFunc = onFinish;
		HttpSendData_league_BattleEnd sendData = new HttpSendData_league_BattleEnd ();
		sendData.enemyUserId = enemyUserId;
		sendData.enemyCharaId = enemyCharaId;
		sendData.result = result;

		//ログに必要な引数
		sendData.auditionId = auditionId;
		sendData.log = log;
		sendData.totalScore = totalScore;
		sendData.maxSerifScore = maxSerifScore;
		sendData.maxChain = maxChain;
		sendData.useSign = useSign;
		sendData.judgeNum = judgeNum;
		sendData.damage = damage;
		goWWW<HttpRecvData_league_BattleEnd>(sendData, onFinish_league_BattleEnd);
	}

	/// <summary>
	/// On success league state, resources and the opponent list are all refreshed from this one
	/// response.
	/// </summary>
	private static int onFinish_league_BattleEnd(HttpRecvData_league_BattleEnd recvData){
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_league_BattleEndFunc, recvData);
			return 0;
		}

		// Clear then Add leaves exactly one u_League record.
		KotodamaDataManager.getUser<u_League>().Clear();
		KotodamaDataManager.Add<u_League>(recvData.u_league);

		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);

		// A null opponent list leaves the cached list in place (see
		// uLeagueEnemyMinUserDataUpdate).
		uLeagueEnemyMinUserDataUpdate (recvData.u_leagueEnemyMinUserDataSetArr);
		
		wwwEnd (onFinish_league_BattleEndFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] リーグバトル停止
	/// </summary>
	public static void league_BattleCancel(int enemyUserId, int enemyCharaId, int auditionId, Func<HttpRecvData_league_BattleCancel, int> onFinish){
		// Same identifying values as league_BattleEnd, without result or log.
		onFinish_league_BattleCancelFunc = onFinish;
		HttpSendData_league_BattleCancel sendData = new HttpSendData_league_BattleCancel ();
		sendData.enemyUserId = enemyUserId;
		sendData.enemyCharaId = enemyCharaId;
		sendData.auditionId = auditionId;
		goWWW<HttpRecvData_league_BattleCancel>(sendData, onFinish_league_BattleCancel);
	}
	
	/// <summary>
	/// On success only the opponent list is refreshed.
	/// </summary>
	private static int onFinish_league_BattleCancel(HttpRecvData_league_BattleCancel recvData){
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_league_BattleCancelFunc, recvData);
			return 0;
		}
		
		// The cancel response carries a fresh opponent list.
		uLeagueEnemyMinUserDataUpdate (recvData.u_leagueEnemyMinUserDataSetArr);
		
		wwwEnd (onFinish_league_BattleCancelFunc, recvData);
		return 0;
	}
	
	/*------------ リーグ対戦相手一覧取得 ----------------*/
	/// <summary>
	/// [サーバからデータを取得] 対戦相手一覧取得
	/// </summary>
	public static void league_EnemyList(Func<HttpRecvData_league_EnemyList, int> onFinish){
		// Sends no parameters; the response brings the opponent list.
		onFinish_league_EnemyListFunc = onFinish;
		HttpSendData_league_EnemyList sendData = new HttpSendData_league_EnemyList ();
		goWWW<HttpRecvData_league_EnemyList>(sendData, onFinish_league_EnemyList);
	}
	
	private static int onFinish_league_EnemyList(HttpRecvData_league_EnemyList recvData){
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_league_EnemyListFunc, recvData);
			return 0;
		}
		
		// Same replacement path as after a battle end or cancel.
		uLeagueEnemyMinUserDataUpdate (recvData.u_leagueEnemyMinUserDataSetArr);
		
		wwwEnd (onFinish_league_EnemyListFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// Shared by the three league handlers above.
	/// </summary>
	private static void uLeagueEnemyMinUserDataUpdate(List<u_LeagueEnemyMinUserDataSet> u_leagueEnemyMinUserDataSetArr){
		// A null list is treated as a failed update: the cached opponents are kept and a warning
		// is logged instead of clearing them.
		if (u_leagueEnemyMinUserDataSetArr == null) {
			Debug.LogWarning("対戦相手情報リスト更新に失敗しました");
			return;
		}
		
		// A non-null list, even an empty one, replaces every cached opponent record.
		KotodamaDataManager.getUser<u_LeagueEnemyMinUserDataSet>().Clear();
		foreach(u_LeagueEnemyMinUserDataSet u in u_leagueEnemyMinUserDataSetArr){
			KotodamaDataManager.Add<u_LeagueEnemyMinUserDataSet>(u);
		}
	}

	/*---------------------- リーグランキング取得 -------------------*/
	/// <summary>
	/// [サーバからデータを取得] リーグランキングを取得する
	/// </summary>
	public static void league_Ranking(bool forEvent, bool forPremium, Func<HttpRecvData_league_Ranking, int> onFinish){
		// forEvent and forPremium are sent as-is to choose the ranking.
		onFinish_league_RankingFunc = onFinish;
		HttpSendData_league_Ranking sendData = new HttpSendData_league_Ranking ();
		sendData.forEvent = forEvent;
		sendData.forPremium = forPremium;
		goWWW<HttpRecvData_league_Ranking>(sendData, onFinish_league_Ranking);
	}
	
	private static int onFinish_league_Ranking(HttpRecvData_league_Ranking recvData){
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_league_RankingFunc, recvData);
			return 0;
		}
		
		// Same replacement as in onFinish_league_Top.
		KotodamaDataManager.getUser<u_LeagueMyRanking>().Clear();
		KotodamaDataManager.Add<u_LeagueMyRanking> (recvData.u_leagueMyRanking);
		
		wwwEnd (onFinish_league_RankingFunc, recvData);
		return 0;
	}

    /*---------------------- リーグ設定更新 -------------------*/
    /// <summary>
    /// [サーバからデータを取得] リーグ設定を更新する
    /// </summary>
    public static void league_BattleSetting(int deckNo, int coordiNo, Func<HttpRecvData_league_Setting, int> onFinish) {
        // Sends the deck slot and outfit slot used for league battles.
        onFinish_league_BattleSettingFunc = onFinish;
        var sendData = new HttpSendData_league_Setting();
        sendData.deckNo = deckNo;
        sendData.coordiNo = coordiNo;
        goWWW<HttpRecvData_league_Setting>(sendData, onFinish_league_BattleSetting);
    }

    /// <summary>
    /// No local state is updated on success.
    /// </summary>
    private static int onFinish_league_BattleSetting(HttpRecvData_league_Setting recvData) {
        // 認証に失敗した場合は N R C のいずれかが入る
        if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
            wwwEnd(onFinish_league_BattleSettingFunc, recvData);
            return 0;
        }

        wwwEnd(onFinish_league_BattleSettingFunc, recvData);
        return 0;
    }

    /// <summary>
    /// [サーバからデータを取得] レッスン参加
    /// </summary>
    public static void lesson_Attend(int lessonId, int resourceType, int num, Func<HttpRecvData_lesson_Attend, int> onFinish){
		// resourceType and num are sent as given; the merge below uses whatever the server
		// returns.
		onFinish_lesson_AttendFunc = onFinish;
		HttpSendData_lesson_Attend sendData = new HttpSendData_lesson_Attend();
		sendData.lessonId = lessonId;
		sendData.resourceType = resourceType;
		sendData.num = num;
		goWWW<HttpRecvData_lesson_Attend>(sendData, onFinish_lesson_Attend);
	}
	
	/// <summary>
	/// LessonAttendのコールバック
	/// </summary>
	private static int onFinish_lesson_Attend(HttpRecvData_lesson_Attend recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_lesson_AttendFunc, recvData);
			return 0;
		}
				
		// Resources are merged before the lesson record.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);
		
		// 置き換え
		u_Lesson existingULesson = KotodamaDataManager.getUser<u_Lesson>().Where (p=>p.lessonId == recvData.u_lesson.lessonId).FirstOrDefault();
		
		// Lessons are keyed by lessonId: a new id is added, a known one is handed to
		// copy2existingObj. recvData.u_lesson must not be null.
		if (existingULesson == null) {
			KotodamaDataManager.Add<u_Lesson> (recvData.u_lesson);
		} else {
			recvData.u_lesson.copy2existingObj(existingULesson);
		}
		
		wwwEnd (onFinish_lesson_AttendFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] BOXガチャ更新
	/// </summary>
	public static void shop_BoxGacha(int boxGachaId, int resourceType, int num, Func<HttpRecvData_shop_BoxGacha, int> onFinish)
	{
		// Same merge pattern as shop_BoxReset below, plus a resource update for the cost.
		onFinish_shop_BoxGachaFunc = onFinish;
		HttpSendData_shop_BoxGacha sendData = new HttpSendData_shop_BoxGacha();
		sendData.boxGachaId = boxGachaId;
		sendData.resourceType = resourceType;
		sendData.num = num;
		// The client clock value from KotodamaDataManager.nowTime goes with the request.
		sendData.clientTime = KotodamaDataManager.nowTime;
		goWWW<HttpRecvData_shop_BoxGacha>(sendData, onFinish_shop_BoxGacha);
	}
	
	/// <summary>
	/// ShopBoxGachaのWWW処理終了
	/// </summary>
	private static int onFinish_shop_BoxGacha(HttpRecvData_shop_BoxGacha recvData)
	{
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_shop_BoxGachaFunc, recvData);
			return 0;
		}
		
		// The friend slot is null here, so cached friend data is left unchanged.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			null,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);
		
		//---ボックスガチャを更新 start---
		u_BoxGacha existingUBoxGacha = KotodamaDataManager.getUser<u_BoxGacha>().Where (p=>p.boxGachaId == recvData.u_boxGacha.boxGachaId).FirstOrDefault();
		// The matched record gets the new lastPlayTime, but the next step replaces it anyway.
		if (existingUBoxGacha != null) {
			existingUBoxGacha.lastPlayTime = recvData.u_boxGacha.lastPlayTime;
		} else {
			KotodamaDataManager.Add<u_BoxGacha>(recvData.u_boxGacha);
		}
		
		//ガチャは最新を取得
		KotodamaDataManager.getUser<u_BoxGacha>().RemoveAll(p=>p.boxGachaId == recvData.u_boxGacha.boxGachaId);
		// After removing every record with this boxGachaId and adding the received object, exactly
		// one record remains for the gacha, holding the server's values.
		KotodamaDataManager.Add<u_BoxGacha>(recvData.u_boxGacha);
		
		// The lineup is replaced for this gacha only; lineups of other gachas stay.
		// u_boxGachaLineupArr must not be null.
		KotodamaDataManager.getUser<u_BoxGachaLineup>().RemoveAll(p=>p.boxGachaId == recvData.u_boxGacha.boxGachaId);
		foreach( u_BoxGachaLineup l in recvData.u_boxGachaLineupArr) {
			KotodamaDataManager.Add<u_BoxGachaLineup>(l);
		}
		//---ボックスガチャを更新 end---
		
		wwwEnd (onFinish_shop_BoxGachaFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] BOXガチャリセット
	/// </summary>
	public static void shop_BoxReset(int boxGachaId, Func<HttpRecvData_shop_BoxReset, int> onFinish)
	{
		// Resets one box gacha; unlike shop_BoxGacha, no resources are merged on success.
		onFinish_shop_BoxResetFunc = onFinish;
		HttpSendData_shop_BoxReset sendData = new HttpSendData_shop_BoxReset();
		sendData.boxGachaId = boxGachaId;
		sendData.clientTime = KotodamaDataManager.nowTime;
		goWWW<HttpRecvData_shop_BoxReset>(sendData, onFinish_shop_BoxReset);
	}
	
	/// <summary>
	/// ShopBoxResetのWWW処理終了
	/// </summary>
	private static int onFinish_shop_BoxReset(HttpRecvData_shop_BoxReset recvData)
	{
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_shop_BoxResetFunc, recvData);
			return 0;
		}
		
		//---ボックスガチャを更新 start---
		u_BoxGacha existingUBoxGacha = KotodamaDataManager.getUser<u_BoxGacha>().Where (p=>p.boxGachaId == recvData.u_boxGacha.boxGachaId).FirstOrDefault();
		
		// As in onFinish_shop_BoxGacha, the update here is overwritten by the replacement that
		// follows.
		if (existingUBoxGacha != null) {
			existingUBoxGacha.lastPlayTime = recvData.u_boxGacha.lastPlayTime;
		} else {
			KotodamaDataManager.Add<u_BoxGacha>(recvData.u_boxGacha);
		}
		
		//ガチャは最新を取得
		KotodamaDataManager.getUser<u_BoxGacha>().RemoveAll(p=>p.boxGachaId == recvData.u_boxGacha.boxGachaId);
		// One record per boxGachaId remains, equal to the received object.
		KotodamaDataManager.Add<u_BoxGacha>(recvData.u_boxGacha);
		
		// The refilled lineup replaces the old one for this gacha.
		KotodamaDataManager.getUser<u_BoxGachaLineup>().RemoveAll(p=>p.boxGachaId == recvData.u_boxGacha.boxGachaId);
		foreach( u_BoxGachaLineup l in recvData.u_boxGachaLineupArr) {
			KotodamaDataManager.Add<u_BoxGachaLineup>(l);
		}
		//---ボックスガチャを更新 end---
		
		wwwEnd (onFinish_shop_BoxResetFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] 商品購入
	/// </summary>
	public static void shop_Buy(int shopLineupId, Func<HttpRecvData_shop_Buy, int> onFinish)
	{
		// Sends only the lineup id; price and stock come from the server.
		onFinish_shop_BuyFunc = onFinish;
		HttpSendData_shop_Buy sendData = new HttpSendData_shop_Buy();
		sendData.shopLineupId = shopLineupId;
		goWWW<HttpRecvData_shop_Buy>(sendData, onFinish_shop_Buy);
	}
	
	/// <summary>
	/// ShopBuyのWWW処理終了
	/// </summary>
	/// <param name="recvData">Received data.</param>
	private static int onFinish_shop_Buy(HttpRecvData_shop_Buy recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_shop_BuyFunc, recvData);
			return 0;
		}
		
		// Coins, points and received goods are merged before the shop records.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);
		
		// 置き換え
		u_Shop existingUShop = KotodamaDataManager.getUser<u_Shop>().Where (p=>p.shopLineupId == recvData.shopLineupId).FirstOrDefault();
		
		// As with the box gacha handlers, this update is superseded by the removal and re-add
		// below.
		if (existingUShop == null) {
			KotodamaDataManager.Add<u_Shop> (recvData.u_shop);
		} else {
			existingUShop.latestTime = recvData.u_shop.latestTime;
		}
		
		//個数は最新を取得
		KotodamaDataManager.getUser<u_Shop>().RemoveAll(p=>p.shopLineupId == recvData.shopLineupId);
		// Leaves one u_Shop per shopLineupId, equal to the received record.
		KotodamaDataManager.Add<u_Shop> (recvData.u_shop);
		
		// Purchase counts for this lineup are replaced by the received list, which must not be
		// null.
		KotodamaDataManager.getUser<u_ShopBuyNum>().RemoveAll(p=>p.shopLineupId == recvData.shopLineupId);
		foreach( u_ShopBuyNum l in recvData.u_shopBuyNumArr) {
			KotodamaDataManager.Add<u_ShopBuyNum>(l);
		}
		
		wwwEnd (onFinish_shop_BuyFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得]未読表示に
	/// </summary>
	public static void shop_Look(List<int>shopLineupIdArr, Func<HttpRecvData_shop_Look, int> onFinish)
	{
		// Forwards an empty box gacha list, never null, so the handler's foreach over
		// boxGachaIdArr is safe for the echoed value.
		shop_Look (shopLineupIdArr, new List<int> (), onFinish);
	}
	
	public static void shop_Look(List<int>shopLineupIdArr, List<int>boxGachaIdArr, Func<HttpRecvData_shop_Look, int> onFinish)
	{
		// Both id lists are sent as given; the handler uses the lists echoed in the response.
		onFinish_shop_LookFunc = onFinish;
		HttpSendData_shop_Look sendData = new HttpSendData_shop_Look();
		sendData.shopLineupIdArr = shopLineupIdArr;
		sendData.boxGachaIdArr = boxGachaIdArr;
		goWWW<HttpRecvData_shop_Look>(sendData, onFinish_shop_Look);
	}
	
	/// <summary>
	/// ShopLookのコールバック
	/// </summary>
	private static int onFinish_shop_Look(HttpRecvData_shop_Look recvData)
	{
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_shop_LookFunc, recvData);
			return 0;
		}
		
		// Every listed lineup ends up with isNew false: existing records are flagged, and missing
		// ones are created with only the id and flag set, so the item stays marked as seen.
		foreach (int id in recvData.shopLineupIdArr) {
			u_Shop u_shop = KotodamaDataManager.getUser<u_Shop>().Where (p=>p.shopLineupId == id).FirstOrDefault();
			if (u_shop == null) {
				u_shop = new u_Shop();
				u_shop.shopLineupId = id;
				u_shop.isNew = false;
				KotodamaDataManager.Add<u_Shop>(u_shop);
			} else {
				u_shop.isNew = false;
			}
		}
		
		// Missing box gachas get an empty record holding only the id; existing ones are left as
		// they are.
		foreach (int id in recvData.boxGachaIdArr) {
			u_BoxGacha u_boxGacha = KotodamaDataManager.getUser<u_BoxGacha>().Where (p=>p.boxGachaId == id).FirstOrDefault();
			if (u_boxGacha == null) {
				u_boxGacha = new u_BoxGacha();
				u_boxGacha.boxGachaId = id;
				KotodamaDataManager.Add<u_BoxGacha>(u_boxGacha);
			}
		}
		
		wwwEnd (onFinish_shop_LookFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] ストーリークリア通知
	/// </summary>
	public static void story_Clear(int storyId, int u_workId, List<int> advPrmList, Func<HttpRecvData_story_Clear, int> onFinish)
	{
		// u_workId links the story to a work entry; the handler removes that work when the id is
		// positive.
		onFinish_story_ClearFunc = onFinish;
		HttpSendData_story_Clear sendData = new HttpSendData_story_Clear();
		sendData.storyId = storyId;
		sendData.u_workId = u_workId;
		sendData.advPrmArr = advPrmList;
		goWWW<HttpRecvData_story_Clear>(sendData, onFinish_story_Clear);
	}
	
	/// <summary>
	/// StoryClearのコールバック
	/// </summary>
	private static int onFinish_story_Clear(HttpRecvData_story_Clear recvData)
	{
		// Three fixed story ids; clearing one of them while the tutorial is unfinished suppresses
		// the new-audition notice in wwwEnd.
		List<int> tutoProgressStoryIdArr = new List<int> ();
		tutoProgressStoryIdArr.Add (11011);
		tutoProgressStoryIdArr.Add (21011);
		tutoProgressStoryIdArr.Add (31011);

		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_story_ClearFunc, recvData);
			return 0;
		}

		// Resources are merged before the work and story records.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);
		
		// 置き換え
		if (recvData.u_workId > 0) {
			// A u_workId of 0 or less means no work is linked and nothing is removed.
			KotodamaDataManager.getUser<u_Work> ().RemoveAll (p => p.id == recvData.u_workId);
		}
		
		// Story records are keyed by storyId plus charaId; a new pair is added, a known one only
		// gets clearedTime. u_storyArr must not be null.
		foreach (u_Story u_storyRecv in recvData.u_storyArr) {
			u_Story u_story = KotodamaDataManager.getUser<u_Story> ().Where (p => p.storyId == u_storyRecv.storyId && p.charaId == u_storyRecv.charaId).FirstOrDefault ();
			if (u_story == null) {
				KotodamaDataManager.Add<u_Story> (u_storyRecv);
			} else {
				u_story.clearedTime = u_storyRecv.clearedTime;
			}
		}

		// Condition flags are only added, keyed by no; an existing flag is never overwritten.
		if (recvData.u_conditionFlagArr != null) {
			foreach (u_ConditionFlag u_conditionFlag in recvData.u_conditionFlagArr) {
				u_ConditionFlag savedU_ConditionFlag = KotodamaDataManager.getUser<u_ConditionFlag> ().Where (p => p.no == u_conditionFlag.no).FirstOrDefault ();
				if (savedU_ConditionFlag == null) {
					KotodamaDataManager.Add<u_ConditionFlag> (u_conditionFlag);
				}
			}
		}
		
		// The notice is hidden only when both hold: the story is in the list above and the cached
		// tutoProgress is below m_general.tutoEndProgNo. Example: a listed story with progress 3
		// and an end number of 10 gives false.
		bool enableShowPrizeAudition = true;
		if (tutoProgressStoryIdArr.Contains (recvData.storyId) && KotodamaDataManager.u_user.tutoProgress < KotodamaDataManager.m_general.tutoEndProgNo) {
			enableShowPrizeAudition = false;
		}
		
		// Uses the three-argument wwwEnd so the flag reaches the common post-processing.
		wwwEnd (onFinish_story_ClearFunc, enableShowPrizeAudition, recvData);

		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] クリアしたストーリーリストを取得する
	/// </summary>
	public static void story_ClearedList(Func<HttpRecvData_story_ClearedList, int> onFinish)
	{
		// No parameters and no local merge; the caller reads the list from the response.
		onFinish_story_ClearedListFunc = onFinish;
		HttpSendData_story_ClearedList sendData = new HttpSendData_story_ClearedList();
		goWWW<HttpRecvData_story_ClearedList>(sendData, onFinish_story_ClearedList);
	}
	
	/// <summary>
	/// ClearedStoryListのコールバック
	/// </summary>
	private static int onFinish_story_ClearedList(HttpRecvData_story_ClearedList recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_story_ClearedListFunc, recvData);
			return 0;
		}
				
		wwwEnd (onFinish_story_ClearedListFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] オーディション参加者リストを取得する
	/// </summary>
	public static void audition_AssistUserList(Func<HttpRecvData_audition_AssistUserList, int> onFinish)
	{
		// No parameters; the response lists the users who can assist.
		onFinish_audition_AssistUserListFunc = onFinish;
		
		HttpSendData_audition_AssistUserList sendData = new HttpSendData_audition_AssistUserList();
		goWWW<HttpRecvData_audition_AssistUserList>(sendData, onFinish_audition_AssistUserList);
	}
	
	/// <summary>
	/// AssistUserListのコールバック
	/// </summary>
	private static int onFinish_audition_AssistUserList(HttpRecvData_audition_AssistUserList recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_audition_AssistUserListFunc, recvData);
			return 0;
		}

		// A null list keeps the previous assist users; a non-null list, even empty, replaces them
		// all.
		if (recvData.u_assistUserDataSetArr != null) {
			// 置き換え
			KotodamaDataManager.getUser<u_AssistMinUserDataSet> ().Clear ();
			foreach (u_AssistMinUserDataSet u_assistMinUserDataSet in recvData.u_assistUserDataSetArr) {
				KotodamaDataManager.Add<u_AssistMinUserDataSet> (u_assistMinUserDataSet);
			}
		}
		
		wwwEnd (onFinish_audition_AssistUserListFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] オーディション開始
	/// </summary>
	public static void audition_Start(int auditionId, List<int> deckNo, Func<HttpRecvData_audition_Start, int> onFinish)
	{
		// Always requests with deck number 1.
		audition_Start(auditionId, 1, onFinish);
	}
	public static void audition_Start(int auditionId, int deckNo, Func<HttpRecvData_audition_Start, int> onFinish)
	{
		// Sends the audition id and deck slot.
		onFinish_audition_StartFunc = onFinish;
		HttpSendData_audition_Start sendData = new HttpSendData_audition_Start();
		sendData.auditionId = auditionId;
		sendData.deckNo = deckNo;
		goWWW<HttpRecvData_audition_Start>(sendData, onFinish_audition_Start);
	}
	
	/// <summary>
	/// AuditionStartのコールバック
	/// </summary>
	private static int onFinish_audition_Start(HttpRecvData_audition_Start recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_audition_StartFunc, recvData);
			return 0;
		}

		// Updates only the resource named by pointKind, which tells the client what the start
		// consumed; ResourceKind.None leaves everything as it is.
		PointUpdate ((KotodamaSetting.ResourceKind)recvData.pointKind, recvData.u_user, recvData.u_chara, recvData.u_pointArr);
		
		wwwEnd (onFinish_audition_StartFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] オーディション終了
	/// </summary>
	public static void audition_End(int auditionId, string log, int totalScore, int maxSerifScore, int maxChain, int useSign, int bombNum, int guestUserId, int guestSerifId, int damage, KotodamaSetting.BattleResult result, Func<HttpRecvData_audition_End, int> onFinish)
	{
		// All score and log values are passed through to the server unchanged.
		onFinish_audition_EndFunc = onFinish;
		HttpSendData_audition_End sendData = new HttpSendData_audition_End();
		sendData.auditionId = auditionId;
		sendData.log = log;
		sendData.totalScore = totalScore;
		sendData.maxSerifScore = maxSerifScore;
		sendData.maxChain = maxChain;
		sendData.useSign = useSign;
		sendData.bombNum = bombNum;
		sendData.guestUserId = guestUserId;
		sendData.guestSerifId = guestSerifId;
		sendData.damage = damage;
		sendData.result = result;
		goWWW<HttpRecvData_audition_End>(sendData, onFinish_audition_End);
	}
	
	/// <summary>
	/// AuditionEndのコールバック
	/// </summary>
	private static int onFinish_audition_End(HttpRecvData_audition_End recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_audition_EndFunc, recvData);
			return 0;
		}
		
		// Resources are merged first, then the audition state.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);

		// The audition record is replaced by auditionId only when the server sends one.
		if (recvData.u_audition != null) {
			KotodamaDataManager.getUser<u_Audition>().RemoveAll(p=>p.auditionId == recvData.u_audition.auditionId);
			KotodamaDataManager.Add<u_Audition>(recvData.u_audition);
		}
		
		// Audition statistics are a single record: a non-null value replaces all cached ones.
		if (recvData.u_auditionStat != null) {
			KotodamaDataManager.getUser<u_AuditionStat>().Clear();
			KotodamaDataManager.Add<u_AuditionStat>(recvData.u_auditionStat);
		}
		
		wwwEnd (onFinish_audition_EndFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] オーディション中断
	/// </summary>
	public static void audition_Cancel(int auditionId, Func<HttpRecvData_audition_Cancel, int> onFinish)
	{
		// Only the audition id is sent; no local state is changed on success.
		onFinish_audition_CancelFunc = onFinish;
		HttpSendData_audition_Cancel sendData = new HttpSendData_audition_Cancel();
		sendData.auditionId = auditionId;
		goWWW<HttpRecvData_audition_Cancel>(sendData, onFinish_audition_Cancel);
	}
	
	/// <summary>
	/// AuditionCancelのコールバック
	/// </summary>
	private static int onFinish_audition_Cancel(HttpRecvData_audition_Cancel recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_audition_CancelFunc, recvData);
			return 0;
		}
				
		wwwEnd (onFinish_audition_CancelFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] ステータス割振
	/// </summary>
	public static void chara_AllotStatus(int happy, int angry, int sorry, int funny, int love, int hate, int desire, int brave, Func<HttpRecvData_chara_AllotStatus, int> onFinish)
	{
		// The eight status values are sent as given; the server returns the resulting totals and
		// remaining points.
		onFinish_chara_AllotStatusFunc = onFinish;
		HttpSendData_chara_AllotStatus sendData = new HttpSendData_chara_AllotStatus();
		sendData.happy = happy;
		sendData.angry = angry;
		sendData.sorry = sorry;
		sendData.funny = funny;
		sendData.love = love;
		sendData.hate = hate;
		sendData.desire = desire;
		sendData.brave = brave;
		goWWW<HttpRecvData_chara_AllotStatus>(sendData, onFinish_chara_AllotStatus);
	}
	
	/// <summary>
	/// AllotStatusのコールバック
	/// </summary>
	private static int onFinish_chara_AllotStatus(HttpRecvData_chara_AllotStatus recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_chara_AllotStatusFunc, recvData);
			return 0;
		}
				
		// Copies the remaining status points and the eight values onto the current character;
		// other character fields are untouched.
		u_Chara u_chara = KotodamaDataManager.u_chara;
		u_chara.statusPoint = recvData.u_chara.statusPoint;
		u_chara.happy = recvData.u_chara.happy;
		u_chara.angry = recvData.u_chara.angry;
		u_chara.sorry = recvData.u_chara.sorry;
		u_chara.funny = recvData.u_chara.funny;
		u_chara.love = recvData.u_chara.love;
		u_chara.hate = recvData.u_chara.hate;
		u_chara.desire = recvData.u_chara.desire;
		u_chara.brave = recvData.u_chara.brave;
		
		wwwEnd (onFinish_chara_AllotStatusFunc, recvData);
		return 0;
	}
	
	// --------------------------------------- フレンド系  ---------------------------------------
	
	private static void updateFriendState(List<int> userIdList, bool toFriend, bool updateOther = false){
		//他オーディション情報にないことがあっても問題なし
		List<u_AssistMinUserDataSet> list = KotodamaDataManager.getUser<u_AssistMinUserDataSet>();
		// Works on the cached assist user list in place; users not in that list are simply
		// ignored.
		foreach(u_AssistMinUserDataSet u in list){
			// Example: cached users A, B, C, ids [B], toFriend true. With updateOther true, B
			// becomes a friend and A and C are set to not-friend; with updateOther false only B
			// changes.
			if(userIdList.Contains(u.u_user.id)){
				u.isFriend = toFriend;
			}else if(updateOther){
				u.isFriend = !toFriend;
			}
		}
	}

	/// <summary>
	/// [サーバからデータを取得] フレンド一覧取得
	/// </summary>
	public static void friend_List(Func<HttpRecvData_friend_List, int> onFinish)
	{
		// Sends no parameters; the handler replaces friend data and re-syncs friend flags in the
		// assist list.
		onFinish_friend_ListFunc = onFinish;
		HttpSendData_friend_List sendData = new HttpSendData_friend_List();
		goWWW<HttpRecvData_friend_List>(sendData, onFinish_friend_List);
	}
	
	/// <summary>
	/// FriendListのコールバック
	/// </summary>
	private static int onFinish_friend_List(HttpRecvData_friend_List recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_friend_ListFunc, recvData);
			return 0;
		}

		// Clear then Add leaves exactly one u_Friend record.
		KotodamaDataManager.getUser<u_Friend>().Clear();
		KotodamaDataManager.Add<u_Friend> (recvData.u_friend);

		// Without a friend list the assist flags are left as they are.
		if (recvData.minFriendDataArr != null) {
			List<int> friendUserIdList = new List<int> ();
			foreach(MinUserDataSet data in recvData.minFriendDataArr){
				// Each entry must carry a u_user, since its id is read directly.
				friendUserIdList.Add(data.u_user.id);
			}

			//getUserのみ使ってリーグとかもゆくゆくは使いたいので
			updateFriendState (friendUserIdList, true, true);
		}
		
		wwwEnd (onFinish_friend_ListFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] フレンド申請リスト取得
	/// </summary>
	public static void friend_OfferList(Func<HttpRecvData_friend_OfferList, int> onFinish)
	{
		// Sends no parameters; only the u_Friend record is refreshed.
		onFinish_friend_OfferListFunc = onFinish;
		HttpSendData_friend_OfferList sendData = new HttpSendData_friend_OfferList();
		goWWW<HttpRecvData_friend_OfferList>(sendData, onFinish_friend_OfferList);
	}
	
	/// <summary>
	/// FriendOfferListのコールバック
	/// </summary>
	private static int onFinish_friend_OfferList(HttpRecvData_friend_OfferList recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_friend_OfferListFunc, recvData);
			return 0;
		}
		
		// Same single-record replacement as the other friend handlers.
		KotodamaDataManager.getUser<u_Friend>().Clear();
		KotodamaDataManager.Add<u_Friend> (recvData.u_friend);
		
		wwwEnd (onFinish_friend_OfferListFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] 申請待ち通知
	/// </summary>
	public static void friend_OfferedList(Func<HttpRecvData_friend_OfferedList, int> onFinish)
	{
		// Viewing the list of offers received clears the "new offer" badge on the home screen.
		onFinish_friend_OfferedListFunc = onFinish;
		HttpSendData_friend_OfferedList sendData = new HttpSendData_friend_OfferedList();
		goWWW<HttpRecvData_friend_OfferedList>(sendData, onFinish_friend_OfferedList);
	}
	
	/// <summary>
	/// FriendOfferedListのコールバック
	/// </summary>
	private static int onFinish_friend_OfferedList(HttpRecvData_friend_OfferedList recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_friend_OfferedListFunc, recvData);
			return 0;
		}
		
		//あたまのお知らせをクリア
		List<u_HomeParameter> u_homeParameterList = KotodamaDataManager.getUser<u_HomeParameter>();
		// When home parameters are cached, the badge is cleared and the count is taken from the
		// server's offeredNum.
		if(u_homeParameterList != null && u_homeParameterList.Count > 0){
			u_HomeParameter u_homeParameter = KotodamaDataManager.getUser<u_HomeParameter>()[0];
			u_homeParameter.friendOfferNew = false;
			u_homeParameter.friendOfferNum = recvData.u_friend.offeredNum;
		}
		
		KotodamaDataManager.getUser<u_Friend>().Clear();
		KotodamaDataManager.Add<u_Friend> (recvData.u_friend);
		
		wwwEnd (onFinish_friend_OfferedListFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] フレンド検索
	/// </summary>
	public static void friend_Search(string productionName, Func<HttpRecvData_friend_Search, int> onFinish)
	{
		// Searches by production name.
		onFinish_friend_SearchFunc = onFinish;
		HttpSendData_friend_Search sendData = new HttpSendData_friend_Search();
		sendData.productionName = productionName;
		goWWW<HttpRecvData_friend_Search>(sendData, onFinish_friend_Search);
	}
	
	/// <summary>
	/// FriendSearchのコールバック
	/// </summary>
	private static int onFinish_friend_Search(HttpRecvData_friend_Search recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_friend_SearchFunc, recvData);
			return 0;
		}
		
		// The search result itself stays in recvData; only the u_Friend record is cached.
		KotodamaDataManager.getUser<u_Friend>().Clear();
		KotodamaDataManager.Add<u_Friend> (recvData.u_friend);
		
		wwwEnd (onFinish_friend_SearchFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] フレンド申請
	/// </summary>
	public static void friend_Offer(int toUserId, Func<HttpRecvData_friend_Offer, int> onFinish)
	{
		// Sends the target user id.
		onFinish_friend_OfferFunc = onFinish;
		HttpSendData_friend_Offer sendData = new HttpSendData_friend_Offer();
		sendData.toUserId = toUserId;
		goWWW<HttpRecvData_friend_Offer>(sendData, onFinish_friend_Offer);
	}
	
	/// <summary>
	/// FriendOfferのコールバック
	/// </summary>
	private static int onFinish_friend_Offer(HttpRecvData_friend_Offer recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_friend_OfferFunc, recvData);
			return 0;
		}
		
		KotodamaDataManager.getUser<u_Friend>().Clear();
		KotodamaDataManager.Add<u_Friend> (recvData.u_friend);

		// The cached opponent's friend state becomes Offer only when an opponent is cached and is
		// the target of the offer.
		if(KotodamaDataManager.getEnemy<u_User>().Count > 0 && recvData.toUserId == KotodamaDataManager.getEnemy<u_User>()[0].id){
			KotodamaDataManager.getEnemy<UserDataSet.FriendState>()[0] = UserDataSet.FriendState.Offer;
		}
		
		wwwEnd (onFinish_friend_OfferFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] フレンド申請取消
	/// </summary>
	public static void friend_OfferCancel(int toUserId, Func<HttpRecvData_friend_OfferCancel, int> onFinish)
	{
		// Withdraws an offer to the given user.
		onFinish_friend_OfferCancelFunc = onFinish;
		HttpSendData_friend_OfferCancel sendData = new HttpSendData_friend_OfferCancel();
		sendData.toUserId = toUserId;
		goWWW<HttpRecvData_friend_OfferCancel>(sendData, onFinish_friend_OfferCancel);
	}
	
	/// <summary>
	/// FriendOfferCancelのコールバック
	/// </summary>
	private static int onFinish_friend_OfferCancel(HttpRecvData_friend_OfferCancel recvData)
	{
		// Two result codes mean the offer no longer exists; they adjust local state before being
		// passed on as failures, so wwwEnd skips its common step. Both index the first enemy
		// FriendState and the first u_Friend, which must exist.
		if(recvData.r == HttpRecvDataBase.RCode.FriendOfferNotExist){
			KotodamaDataManager.getEnemy<UserDataSet.FriendState>()[0] = UserDataSet.FriendState.None;
			// Decrements the cached outgoing offer count by one, since the offer is gone on the
			// server.
			KotodamaDataManager.getUser<u_Friend>()[0].offerNum = KotodamaDataManager.getUser<u_Friend>()[0].offerNum - 1;
			wwwEnd (onFinish_friend_OfferCancelFunc, recvData);
			return 0;
		}else if(recvData.r == HttpRecvDataBase.RCode.FriendOfferAlreadyFriend){
			KotodamaDataManager.getEnemy<UserDataSet.FriendState>()[0] = UserDataSet.FriendState.Friend;
			KotodamaDataManager.getUser<u_Friend>()[0].offerNum = KotodamaDataManager.getUser<u_Friend>()[0].offerNum - 1;
			wwwEnd (onFinish_friend_OfferCancelFunc, recvData);
			return 0;
		}

		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			// Any other non-success code changes nothing.
			wwwEnd (onFinish_friend_OfferCancelFunc, recvData);
			return 0;
		}
		
		// On success the server's friend record replaces the cache.
		KotodamaDataManager.getUser<u_Friend>().Clear();
		KotodamaDataManager.Add<u_Friend> (recvData.u_friend);

		// As in onFinish_friend_Offer, only a cached opponent with the matching id is reset to
		// None.
		if(KotodamaDataManager.getEnemy<u_User>().Count > 0 && recvData.toUserId == KotodamaDataManager.getEnemy<u_User>()[0].id){
			KotodamaDataManager.getEnemy<UserDataSet.FriendState>()[0] = UserDataSet.FriendState.None;
		}
		
		wwwEnd (onFinish_friend_OfferCancelFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] フレンド回答
	/// </summary>
	public static void friend_Agree(int fromUserId, bool agree, Func<HttpRecvData_friend_Agree, int> onFinish)
	{
		// agree true accepts the offer from fromUserId; false declines it.
		onFinish_friend_AgreeFunc = onFinish;
		HttpSendData_friend_Agree sendData = new HttpSendData_friend_Agree();
		sendData.fromUserId = fromUserId;
		sendData.agree = agree;
		goWWW<HttpRecvData_friend_Agree>(sendData, onFinish_friend_Agree);
	}
	
	/// <summary>
	/// FriendAgreeのWWW処理終了
	/// </summary>
	private static int onFinish_friend_Agree(HttpRecvData_friend_Agree recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_friend_AgreeFunc, recvData);
			return 0;
		}
		
		KotodamaDataManager.getUser<u_Friend>().Clear();
		KotodamaDataManager.Add<u_Friend> (recvData.u_friend);

		//あたまのお知らせを減らす
		List<u_HomeParameter> u_homeParameterList = KotodamaDataManager.getUser<u_HomeParameter>();
		// Either answer removes one pending received offer from the home counter.
		if(u_homeParameterList != null && u_homeParameterList.Count > 0){
			u_HomeParameter u_homeParameter = KotodamaDataManager.getUser<u_HomeParameter>()[0];
			u_homeParameter.friendOfferNum -= 1;
		}
		
		KotodamaDataManager.getUser<u_Friend>().Clear();
		KotodamaDataManager.Add<u_Friend> (recvData.u_friend);

		// The opponent's state follows the echoed agree value, only if the cached opponent is the
		// offering user.
		if(KotodamaDataManager.getEnemy<u_User>().Count > 0 && recvData.fromUserId == KotodamaDataManager.getEnemy<u_User>()[0].id){
			if(recvData.agree){
				KotodamaDataManager.getEnemy<UserDataSet.FriendState>()[0] = UserDataSet.FriendState.Friend;
			}else{
				KotodamaDataManager.getEnemy<UserDataSet.FriendState>()[0] = UserDataSet.FriendState.None;
			}
		}

		//getUserのみ使ってリーグとかもゆくゆくは使いたいので
		List<int> friendUserIdList = new List<int> ();
		// Updates only the offering user in the assist list; other users keep their flags because
		// updateOther is false.
		friendUserIdList.Add(recvData.fromUserId);
		updateFriendState (friendUserIdList, recvData.agree, false);

		wwwEnd (onFinish_friend_AgreeFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] フレンド解消
	/// </summary>
	public static void friend_Break(int friendUserId, Func<HttpRecvData_friend_Break, int> onFinish)
	{
		// Sends the id of the friend to remove.
		onFinish_friend_BreakFunc = onFinish;
		HttpSendData_friend_Break sendData = new HttpSendData_friend_Break ();
		sendData.friendUserId = friendUserId;
		goWWW<HttpRecvData_friend_Break>(sendData, onFinish_friend_Break);
	}
	
	/// <summary>
	/// FriendBreakのコールバック
	/// </summary>
	private static int onFinish_friend_Break(HttpRecvData_friend_Break recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_friend_BreakFunc, recvData);
			return 0;
		}

		// The cached opponent is reset to None only when it is the removed friend.
		if(KotodamaDataManager.getEnemy<u_User>().Count > 0 && recvData.friendUserId == KotodamaDataManager.getEnemy<u_User>()[0].id){
			KotodamaDataManager.getEnemy<UserDataSet.FriendState>()[0] = UserDataSet.FriendState.None;
		}

		//getUserのみ使ってリーグとかもゆくゆくは使いたいので
		List<int> friendUserIdList = new List<int> ();
		// Marks just this user as not a friend in the assist list.
		friendUserIdList.Add(recvData.friendUserId);
		updateFriendState (friendUserIdList, false, false);

		wwwEnd (onFinish_friend_BreakFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] プレゼント・お知らせリスト取得
	/// </summary>
	public static void report_List(u_Prize.Cate cate, Func<HttpRecvData_report_List, int> onFinish)
	{
		// The category enum is sent as its int value.
		onFinish_report_ListFunc = onFinish;
		HttpSendData_report_List sendData = new HttpSendData_report_List();
		sendData.cate = (int)cate;
		goWWW<HttpRecvData_report_List>(sendData, onFinish_report_List);
	}
	
	/// <summary>
	/// ReportListのコールバック
	/// </summary>
	private static int onFinish_report_List(HttpRecvData_report_List recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_report_ListFunc, recvData);
			return 0;
		}

		//あたまのお知らせをクリア
		List<u_HomeParameter> u_homeParameterList = KotodamaDataManager.getUser<u_HomeParameter>();
		// Only the "new" flag is copied into the home parameters; the list itself stays in
		// recvData.
		if(u_homeParameterList != null && u_homeParameterList.Count > 0){
			u_HomeParameter u_homeParameter = KotodamaDataManager.getUser<u_HomeParameter>()[0];
			u_homeParameter.reportNew = recvData.reportNew;
		}
		
		wwwEnd (onFinish_report_ListFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] プレゼント・お知らせを受け取る
	/// </summary>
	public static void report_Receive(u_Prize.Cate cate, List<int> u_prizeIdArr, Func<HttpRecvData_report_Receive, int> onFinish)
	{
		// Sends the category and the ids of the entries to receive.
		onFinish_report_ReceiveFunc = onFinish;
		HttpSendData_report_Receive sendData = new HttpSendData_report_Receive();
		sendData.cate = (int)cate;
		sendData.u_prizeIdArr = u_prizeIdArr;
		goWWW<HttpRecvData_report_Receive>(sendData, onFinish_report_Receive);
	}
	
	/// <summary>
	/// ReportReceiveのコールバック
	/// </summary>
	private static int onFinish_report_Receive(HttpRecvData_report_Receive recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_report_ReceiveFunc, recvData);
			return 0;
		}
		
		// Received rewards are merged through the shared resource update.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);
		
		//あたまのお知らせをクリア
		List<u_HomeParameter> u_homeParameterList = KotodamaDataManager.getUser<u_HomeParameter>();
		// The remaining report and present counts replace the home counters when home parameters
		// are cached.
		if(u_homeParameterList != null && u_homeParameterList.Count > 0){
			u_HomeParameter u_homeParameter = KotodamaDataManager.getUser<u_HomeParameter>()[0];
			u_homeParameter.reportNum = recvData.reportNum;
			u_homeParameter.presentNum = recvData.presentNum;
		}

		wwwEnd (onFinish_report_ReceiveFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] プレゼント・お知らせを削除する
	/// </summary>
	public static void report_Delete(u_Prize.Cate cate, Func<HttpRecvData_report_Delete, int> onFinish)
	{
		// Sends only the category; nothing is changed locally on success.
		onFinish_report_DeleteFunc = onFinish;
		HttpSendData_report_Delete sendData = new HttpSendData_report_Delete();
		sendData.cate = (int)cate;
		goWWW<HttpRecvData_report_Delete>(sendData, onFinish_report_Delete);
	}
	
	/// <summary>
	/// ReportDeleteのコールバック
	/// </summary>
	private static int onFinish_report_Delete(HttpRecvData_report_Delete recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_report_DeleteFunc, recvData);
			return 0;
		}
				
		wwwEnd (onFinish_report_DeleteFunc, recvData);
		return 0;
	}
	
	/*-------- GP (Gift Product)コード　情報取得 ----------*/
	/// <summary>
	/// [サーバからデータを取得] GPコードを使用する
	/// </summary>
	public static void serial_Use(string serialCode, Func<HttpRecvData_serial_Use, int> onFinish)
	{
		// Sends the code string unchanged.
		onFinish_serial_UseFunc = onFinish;
		HttpSendData_serial_Use sendData = new HttpSendData_serial_Use();
		sendData.serialCode = serialCode;
		goWWW<HttpRecvData_serial_Use>(sendData, onFinish_serial_Use);
	}
	
	/// <summary>
	/// SerialUseのWWW処理終了
	/// </summary>
	/// <param name="recvData">Received data.</param>
	private static int onFinish_serial_Use(HttpRecvData_serial_Use recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_serial_UseFunc, recvData);
			return 0;
		}
		
		// The used code record is appended only when the server sends one; rewards are not merged
		// here.
		if (recvData.u_serialCode != null) {
			KotodamaDataManager.Add<u_SerialCode> (recvData.u_serialCode);
		}

		wwwEnd (onFinish_serial_UseFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] 台詞設定（通常バトル用）
	/// </summary>
	public static void serif_Deck(int deckNo, List<int> serifIdList, Func<HttpRecvData_serif_Deck, int> onFinish)
	{
		// Wraps one deck in a single-entry dictionary so every deck request goes through
		// serif_DeckAndDefNo.
		Dictionary<int, List<int>> serifIdListDict = new Dictionary<int, List<int>> ();
		serifIdListDict.Add (deckNo, serifIdList);
		serif_DeckAndDefNo(serifIdListDict, 0, onFinish);
	}
	
	/// <summary>
	/// [サーバからデータを取得] 台詞設定（リーグバトル・一応通常バトルのデフォルトデッキ保存用）
	/// </summary>
	public static void serif_DeckMulti(Dictionary<int, List<int>> serifIdListDict, Func<HttpRecvData_serif_Deck, int> onFinish)
	{
		// Saves several decks at once without changing the default deck.
		serif_DeckAndDefNo (serifIdListDict, 0, onFinish);
	}
	
	/// <summary>
	/// [サーバからデータを取得] 対戦時に使うデフォルトデッキ番号設定
	/// </summary>
	public static void serif_DeckDefNo(int defDeckNo, Func<HttpRecvData_serif_Deck, int> onFinish)
	{
		// A null dictionary sends an empty one, so only the default deck number changes.
		serif_DeckAndDefNo (null, defDeckNo, onFinish);
	}
	
	/// <summary>
	/// The default deck number is applied by the handler only when positive, so 0 means "leave
	/// unchanged".
	/// </summary>
	private static void serif_DeckAndDefNo(Dictionary<int, List<int>> serifIdListDict, int defDeckNo, Func<HttpRecvData_serif_Deck, int> onFinish){
		onFinish_serif_DeckFunc = onFinish;
		HttpSendData_serif_Deck sendData = new HttpSendData_serif_Deck();
        // Always sends a dictionary, never null, with the int deck numbers turned into their
        // decimal text as JSON keys.
        sendData.serifIdListDict = new Dictionary<string, List<int>>();
		if (serifIdListDict != null) {
			foreach (KeyValuePair<int, List<int>> pair in serifIdListDict) {
				sendData.serifIdListDict.Add(pair.Key.ToString(), pair.Value);
			}
		}
		// Sent even when 0.
		sendData.defDeckNo = defDeckNo;
		goWWW<HttpRecvData_serif_Deck>(sendData, onFinish_serif_Deck);
	}
	
	/// <summary>
	/// SerifDeckのコールバック
	/// </summary>
	private static int onFinish_serif_Deck(HttpRecvData_serif_Deck recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_serif_DeckFunc, recvData);
			return 0;
		}
		
		//台詞セット変更
		if (recvData.serifIdListDict != null) {
			// Keys come back as text and are parsed with int.Parse, which throws on non-numeric
			// keys.
			foreach (KeyValuePair<string, List<int>> pair in recvData.serifIdListDict) {
				int deckNo = int.Parse(pair.Key);
				List<int> serifIdList = pair.Value;
				
				//パーティション計算
				int tmpCharaId = (int)Mathf.Floor((deckNo - 1) / KotodamaDataManager.m_general.deckNum) + 1;
				// deckNo is a flat number across characters, split by m_general.deckNum. Example
				// with deckNum 5 and deckNo 7: (7-1)/5 is 1 under integer division, so tmpCharaId
				// is 2 and tmpNo is 6%5+1 = 2. A deckNum of 0 throws DivideByZeroException.
				int tmpNo = ((deckNo - 1) % KotodamaDataManager.m_general.deckNum) + 1;
				
				// All cached serifs of that character's slot are removed first, so the slot ends
				// up holding exactly the received list in order; an empty list empties the slot.
				KotodamaDataManager.getUser<u_Deck>().RemoveAll(p=>p.no == tmpNo && p.charaId == tmpCharaId);
				foreach(int serifId in serifIdList){
					u_Deck uDeck = new u_Deck();
					uDeck.charaId = tmpCharaId;
					uDeck.no = tmpNo;
					uDeck.serifId = serifId;
					KotodamaDataManager.Add<u_Deck>(uDeck);
				}
			}
		}
		// Only a positive echoed number changes the current character's default deck.
		if (recvData.defDeckNo > 0) {
			KotodamaDataManager.u_chara.defDeckNo = recvData.defDeckNo;
		}
		
		wwwEnd (onFinish_serif_DeckFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] 一言設定
	/// </summary>
	public static void serif_Favorite(int serifId,Func<HttpRecvData_serif_Favorite, int> onFinish){
		// Sends the chosen serif id.
		onFinish_serif_FavoriteFunc = onFinish;
		HttpSendData_serif_Favorite sendData = new HttpSendData_serif_Favorite();
		sendData.serifId = serifId;
		goWWW<HttpRecvData_serif_Favorite>(sendData, onFinish_serif_Favorite);
	}
	
	/// <summary>
	/// SerifFavoriteのコールバック
	/// </summary>
	private static int onFinish_serif_Favorite(HttpRecvData_serif_Favorite recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_serif_FavoriteFunc, recvData);
			return 0;
		}
				
		// The echoed id becomes the user's favorite.
		KotodamaDataManager.u_user.favSerifId = recvData.serifId;
		
		wwwEnd (onFinish_serif_FavoriteFunc, recvData);
		return 0;
	}

	// --------------------------------------- アイテム使用系  ---------------------------------------
	/// <summary>
	/// [サーバからデータを取得] キャラへプレゼントを贈る
	/// </summary>
	public static void chara_PresentToChara(int itemId, Func<HttpRecvData_chara_PresentToChara, int> onFinish)
	{
		// Defaults the count to 1.
		chara_PresentToChara (itemId, 1, onFinish);
	}
	public static void chara_PresentToChara(int itemId, int num, Func<HttpRecvData_chara_PresentToChara, int> onFinish)
	{
		// Sends the item and how many to give.
		onFinish_chara_PresentToCharaFunc = onFinish;
		HttpSendData_chara_PresentToChara sendData = new HttpSendData_chara_PresentToChara();
		sendData.itemId = itemId;
		sendData.num = num;
		goWWW<HttpRecvData_chara_PresentToChara>(sendData, onFinish_chara_PresentToChara);
	}
	
	/// <summary>
	/// PresentToCharaのWWW処理終了
	/// </summary>
	private static int onFinish_chara_PresentToChara(HttpRecvData_chara_PresentToChara recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_chara_PresentToCharaFunc, recvData);
			return 0;
		}
		
		// Resources are merged before the story notices are built.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);

		// Stories unlocked by the relationship level get their own notice list, separate from
		// showPrizeCommon; getNewStoryShowPrize also records them in the story cache.
		List<ShowPrize> showPrizeExStoryList = getNewStoryShowPrize(recvData.relashipNewShowableStoryIdArr, recvData.relashipNewReadableStoryIdArr, recvData.serverTime);
		foreach (ShowPrize showPrizeExStory in showPrizeExStoryList) {
			if (showPrizeExStory != null) {
				if(recvData.showPrizeRelaship == null){
					recvData.showPrizeRelaship = new List<ShowPrize>();
				}
				recvData.showPrizeRelaship.Add(showPrizeExStory);
			}
		}
		// A second set of stories goes into showPrizeReturn. wwwEnd later still adds any stories
		// from the common newShowableStoryIdArr fields to showPrizeCommon.
		showPrizeExStoryList = getNewStoryShowPrize(recvData.returnNewShowableStoryIdArr, recvData.returnNewReadableStoryIdArr, recvData.serverTime);
		foreach (ShowPrize showPrizeExStory in showPrizeExStoryList) {
			if (showPrizeExStory != null) {
				if(recvData.showPrizeReturn == null){
					recvData.showPrizeReturn = new List<ShowPrize>();
				}
				recvData.showPrizeReturn.Add(showPrizeExStory);
			}
		}
		// Debug output of both notice lists.
		if(recvData.showPrizeRelaship != null){
			Debug.Log("recvData.showPrizeRelaship=" + JsonMapper.ToJson(recvData.showPrizeRelaship));
		} else {
			Debug.Log("recvData.showPrizeRelaship=null");
		}
		if(recvData.showPrizeReturn != null){
			Debug.Log("recvData.showPrizeReturn=" + JsonMapper.ToJson(recvData.showPrizeReturn));
		} else {
			Debug.Log("recvData.showPrizeReturn=null");
		}

		wwwEnd (onFinish_chara_PresentToCharaFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] スタミナを回復させる
	/// </summary>
	public static void chara_StaminaRecover(int itemId, Func<HttpRecvData_chara_StaminaRecover, int> onFinish)
	{
		onFinish_chara_StaminaRecoverFunc = onFinish;
		HttpSendData_chara_StaminaRecover sendData = new HttpSendData_chara_StaminaRecover();
		sendData.itemId = itemId;
		goWWW<HttpRecvData_chara_StaminaRecover>(sendData, onFinish_chara_StaminaRecover);
	}
	
	/// <summary>
	/// StaminaRecoverのWWW処理終了
	/// </summary>
	private static int onFinish_chara_StaminaRecover(HttpRecvData_chara_StaminaRecover recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_chara_StaminaRecoverFunc, recvData);
			return 0;
		}

		// Copies only the stamina and battle-point timing fields onto the current character; other
		// fields are left as cached.
		u_Chara u_chara = KotodamaDataManager.u_chara;
		u_chara.staminaMaxTime = recvData.u_chara.staminaMaxTime;
		u_chara.staminaOverVol = recvData.u_chara.staminaOverVol;
		u_chara.bpMaxTime = recvData.u_chara.bpMaxTime;
		u_chara.bpOverVol = recvData.u_chara.bpOverVol;
		u_chara.pvpBpMaxTime = recvData.u_chara.pvpBpMaxTime;
		u_chara.pvpBpOverVol = recvData.u_chara.pvpBpOverVol;

		// Each returned item replaces the cached record with the same itemId. u_itemArr must not
		// be null.
		foreach (u_Item u_item in recvData.u_itemArr) {
			KotodamaDataManager.getUser<u_Item>().RemoveAll(p=>p.itemId == u_item.itemId);
			KotodamaDataManager.Add<u_Item>(u_item);
		}

		wwwEnd (onFinish_chara_StaminaRecoverFunc, recvData);
		return 0;
	}

	// --------------------------------------- ワーク系  ---------------------------------------
	
	/// <summary>
	/// [サーバからデータを取得] ワーク開始
	/// </summary>
	public static void work_Start(int workId, Func<HttpRecvData_work_Start, int> onFinish)
	{
		// Sends the work id; the handler adds the new work record.
		onFinish_work_StartFunc = onFinish;
		HttpSendData_work_Start sendData = new HttpSendData_work_Start();
		sendData.workId = workId;
		goWWW<HttpRecvData_work_Start>(sendData, onFinish_work_Start);
	}
	
	/// <summary>
	/// WorkStartのコールバック
	/// </summary>
	private static int onFinish_work_Start(HttpRecvData_work_Start recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_work_StartFunc, recvData);
			return 0;
		}

		// Stamina is always refreshed since starting a work consumes it.
		PointUpdate (KotodamaSetting.ResourceKind.Stamina, recvData.u_user, recvData.u_chara, recvData.u_pointArr);

		// A positive resourceKind names an extra cost: Item updates the inventory, any other kind
		// goes to PointUpdate.
		if(recvData.resourceKind > 0){
			if((int)recvData.resourceKind != (int)KotodamaSetting.ResourceKind.Item){
				PointUpdate ((KotodamaSetting.ResourceKind)recvData.resourceKind, recvData.u_user, recvData.u_chara, recvData.u_pointArr);
			} else {
				ItemUpdate(recvData.u_itemArr);
			}
		}

		// The new work is appended; its state record replaces any cached state with the same
		// workId.
		KotodamaDataManager.Add<u_Work>(recvData.u_work);
		KotodamaDataManager.getUser<u_WorkState>().RemoveAll(p=>p.workId == recvData.u_workState.workId);
		KotodamaDataManager.Add<u_WorkState>(recvData.u_workState);

		wwwEnd (onFinish_work_StartFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] ワーク終了
	/// </summary>
	public static void work_End(int u_workId, Func<HttpRecvData_work_End, int> onFinish)
	{
		// Sends the id of the running work to finish.
		onFinish_work_EndFunc = onFinish;
		HttpSendData_work_End sendData = new HttpSendData_work_End();
		sendData.u_workId = u_workId;
		goWWW<HttpRecvData_work_End>(sendData, onFinish_work_End);
	}
	
	/// <summary>
	/// WorkEndのコールバック
	/// </summary>
	private static int onFinish_work_End(HttpRecvData_work_End recvData)
	{
		// WorkUpdated means the client's work list was out of date: the whole list is replaced
		// from u_workArr and resources are merged. wwwEnd then sees a non-success code, so the
		// callback gets the response without the common post-processing.
		if (recvData.r == HttpRecvDataBase.RCode.WorkUpdated) {
			KotodamaDataManager.getUser<u_Work>().Clear();
			foreach (u_Work u_work in recvData.u_workArr) {
				KotodamaDataManager.Add<u_Work>(u_work);
			}
			UpdateResourceAndPrizeData(
				recvData.u_user,
				recvData.u_chara,
				null,
				recvData.u_pointArr,
				recvData.u_itemArr,
				null,
				null);
			
			// Returns before the success merge below.
			wwwEnd (onFinish_work_EndFunc, recvData);

			return 0;
			
		} else if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			// 認証に失敗した場合は N R C のいずれかが入る
			wwwEnd (onFinish_work_EndFunc, recvData);
			return 0;
		}

		// On success all reward categories are merged first.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);

		// First throws InvalidOperationException when the work is not cached.
		u_Work u_workSaved = KotodamaDataManager.getUser<u_Work> ().Where (p => p.id == recvData.u_work.id).First ();
		u_workSaved.endState = recvData.u_work.endState;
		u_workSaved.storyId = recvData.u_work.storyId;
		// A work reaching AllEnd is removed from the cache; any other state is copied onto the
		// cached record.
		if(recvData.u_work.state != u_Work.State.AllEnd){
			u_workSaved.state = recvData.u_work.state;
		} else {
			KotodamaDataManager.getUser<u_Work> ().RemoveAll (p => p.id == recvData.u_work.id);
		}
			
		wwwEnd (onFinish_work_EndFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] ワーク中断
	/// </summary>
	public static void work_Cancel(int u_workId, Func<HttpRecvData_work_Cancel, int> onFinish)
	{
		// Sends the id of the work to cancel.
		onFinish_work_CancelFunc = onFinish;
		HttpSendData_work_Cancel sendData = new HttpSendData_work_Cancel();
		sendData.u_workId = u_workId;
		goWWW<HttpRecvData_work_Cancel>(sendData, onFinish_work_Cancel);
	}
	
	/// <summary>
	/// WorkCancelのコールバック
	/// </summary>
	private static int onFinish_work_Cancel(HttpRecvData_work_Cancel recvData)
	{
		// Same out-of-date handling as in onFinish_work_End.
		if (recvData.r == HttpRecvDataBase.RCode.WorkUpdated) {
			KotodamaDataManager.getUser<u_Work>().Clear();
			foreach (u_Work u_work in recvData.u_workArr) {
				KotodamaDataManager.Add<u_Work>(u_work);
			}
			UpdateResourceAndPrizeData(
				recvData.u_user,
				recvData.u_chara,
				null,
				recvData.u_pointArr,
				recvData.u_itemArr,
				null,
				null);
			
			wwwEnd (onFinish_work_CancelFunc, recvData);

			return 0;
			
		} else if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			// 認証に失敗した場合は N R C のいずれかが入る
			wwwEnd (onFinish_work_CancelFunc, recvData);
			return 0;
		}
				
		// The cancelled work is removed before the remaining works' end times are adjusted.
		KotodamaDataManager.getUser<u_Work>().RemoveAll(p=>p.id == recvData.u_workId);

		List<u_Work> u_workList = KotodamaDataManager.getUser<u_Work>();
		// Every work in u_workArr must already be cached, since First throws otherwise; only
		// endTime is copied.
		foreach (u_Work u_work in recvData.u_workArr) {
			u_Work u_workSaved  = u_workList.Where (p => p.id == u_work.id).First ();
			u_workSaved.endTime = u_work.endTime;
		}
		
		// When recover is set, stamina and the extra resource named by resourceKind are refreshed,
		// following the same rules as onFinish_work_Start.
		if(recvData.recover){
			PointUpdate (KotodamaSetting.ResourceKind.Stamina, recvData.u_user, recvData.u_chara, recvData.u_pointArr);
			if(recvData.resourceKind > 0){
				if((int)recvData.resourceKind != (int)KotodamaSetting.ResourceKind.Item){
					PointUpdate ((KotodamaSetting.ResourceKind)recvData.resourceKind, recvData.u_user, recvData.u_chara, recvData.u_pointArr);
				} else {
					ItemUpdate(recvData.u_itemArr);
				}
			}
		}

		wwwEnd (onFinish_work_CancelFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] ワーク時間短縮
	/// </summary>
	public static void work_TimeShortening(int itemId, Func<HttpRecvData_work_TimeShortening, int> onFinish)
	{
		// Sends the item used to shorten work time.
		onFinish_work_TimeShorteningFunc = onFinish;
		HttpSendData_work_TimeShortening sendData = new HttpSendData_work_TimeShortening();
		sendData.itemId = itemId;
		goWWW<HttpRecvData_work_TimeShortening>(sendData, onFinish_work_TimeShortening);
	}
	
	/// <summary>
	/// WorkTimeShorteningのコールバック
	/// </summary>
	private static int onFinish_work_TimeShortening(HttpRecvData_work_TimeShortening recvData)
	{
		// Same out-of-date handling as in onFinish_work_End.
		if (recvData.r == HttpRecvDataBase.RCode.WorkUpdated) {
			KotodamaDataManager.getUser<u_Work>().Clear();
			foreach (u_Work u_work in recvData.u_workArr) {
				KotodamaDataManager.Add<u_Work>(u_work);
			}
			UpdateResourceAndPrizeData(
				recvData.u_user,
				recvData.u_chara,
				null,
				recvData.u_pointArr,
				recvData.u_itemArr,
				null,
				null);
			
			wwwEnd (onFinish_work_TimeShorteningFunc, recvData);

			return 0;
			
		} else if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			// 認証に失敗した場合は N R C のいずれかが入る
			wwwEnd (onFinish_work_TimeShorteningFunc, recvData);
			return 0;
		}

		// Each returned work must already be cached; only its endTime changes.
		List<u_Work> u_workList = KotodamaDataManager.getUser<u_Work>();
		foreach (u_Work u_work in recvData.u_workArr) {
			u_Work u_workSaved  = u_workList.Where (p => p.id == u_work.id).First ();
			u_workSaved.endTime = u_work.endTime;
		}
		
		// The used item is refreshed in the inventory.
		ItemUpdate (recvData.u_itemArr);

		wwwEnd (onFinish_work_TimeShorteningFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] 予定上限UP
	/// </summary>
	public static void work_UpScheduleLimit(Func<HttpRecvData_work_UpScheduleLimit, int> onFinish)
	{
		// Sends no parameters; the new limit and coin balances come back.
		onFinish_work_UpScheduleLimitFunc = onFinish;
		HttpSendData_work_UpScheduleLimit sendData = new HttpSendData_work_UpScheduleLimit();
		goWWW<HttpRecvData_work_UpScheduleLimit>(sendData, onFinish_work_UpScheduleLimit);
	}
	
	/// <summary>
	/// WorkUpScheduleLimitのWWW処理終了
	/// </summary>
	/// <param name="recvData">Received data.</param>
	private static int onFinish_work_UpScheduleLimit(HttpRecvData_work_UpScheduleLimit recvData)
	{
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_work_UpScheduleLimitFunc, recvData);
			return 0;
		}
		
		// Only scheduleLimit and the two coin fields are copied.
		u_User user = KotodamaDataManager.u_user;
		user.scheduleLimit = recvData.newLimit;
		user.freeCoin = recvData.u_user.freeCoin;
		user.payCoin = recvData.u_user.payCoin;
		
		wwwEnd (onFinish_work_UpScheduleLimitFunc, recvData);
		return 0;
	}
	
	// --------------------------------------- ミニゲーム系  ---------------------------------------
	
	/// <summary>
	/// [サーバからデータを取得] ワークミニゲーム開始
	/// </summary>
	public static void work_StartMiniGame(int u_workId, int gameId, Func<HttpRecvData_work_StartMiniGame, int> onFinish)
	{
		// Sends the work and the mini game id.
		onFinish_work_StartMiniGameFunc = onFinish;
		HttpSendData_work_StartMiniGame sendData = new HttpSendData_work_StartMiniGame();
		sendData.u_workId = u_workId;
		sendData.gameId = gameId;
		goWWW<HttpRecvData_work_StartMiniGame>(sendData, onFinish_work_StartMiniGame);
	}
	
	/// <summary>
	/// WorkStartMiniGameのコールバック
	/// </summary>
	private static int onFinish_work_StartMiniGame(HttpRecvData_work_StartMiniGame recvData)
	{
		// Same out-of-date handling as in onFinish_work_End.
		if (recvData.r == HttpRecvDataBase.RCode.WorkUpdated) {
			KotodamaDataManager.getUser<u_Work>().Clear();
			foreach (u_Work u_work in recvData.u_workArr) {
				KotodamaDataManager.Add<u_Work>(u_work);
			}
			UpdateResourceAndPrizeData(
				recvData.u_user,
				recvData.u_chara,
				null,
				recvData.u_pointArr,
				recvData.u_itemArr,
				null,
				null);
			
			wwwEnd (onFinish_work_StartMiniGameFunc, recvData);
			
			return 0;
			
		} else if(recvData.r != HttpRecvDataBase.RCode.Succeed) {
			// 認証に失敗した場合は N R C のいずれかが入る
			wwwEnd (onFinish_work_StartMiniGameFunc, recvData);
			return 0;
		}

		// Refreshes only the resource named by pointKind.
		PointUpdate ((KotodamaSetting.ResourceKind)recvData.pointKind, recvData.u_user, recvData.u_chara, recvData.u_pointArr);
		// The work must be cached; First throws otherwise. It is marked instructed.
		KotodamaDataManager.getUser<u_Work>().Where (p=>p.id == recvData.u_workId).First().instructed = true;
		
		wwwEnd (onFinish_work_StartMiniGameFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] ワークミニゲーム終了
	/// </summary>
	public static void work_EndMiniGame(int u_workId, int gameId, HttpSendData_work_EndMiniGame.Result result, Func<HttpRecvData_work_EndMiniGame, int> onFinish)
	{
		// Finishes a mini game without a score: empty log and zero scores.
		work_EndMiniGame (u_workId, gameId, string.Empty, 0, 0, result, onFinish);
	}
	public static void work_EndMiniGame(int u_workId, int gameId, string log, int totalScore, int maxSerifScore, HttpSendData_work_EndMiniGame.Result result, Func<HttpRecvData_work_EndMiniGame, int> onFinish)
	{
		// The log and scores are passed through unchanged.
		onFinish_work_EndMiniGameFunc = onFinish;
		HttpSendData_work_EndMiniGame sendData = new HttpSendData_work_EndMiniGame();
		sendData.u_workId = u_workId;
		sendData.gameId = gameId;
		sendData.log = log;
		sendData.totalScore = totalScore;
		sendData.maxSerifScore = maxSerifScore;
		sendData.result = result;
		goWWW<HttpRecvData_work_EndMiniGame>(sendData, onFinish_work_EndMiniGame);
	}
	
	/// <summary>
	/// WorkEndMiniGameのコールバック
	/// </summary>
	private static int onFinish_work_EndMiniGame(HttpRecvData_work_EndMiniGame recvData)
	{
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_work_EndMiniGameFunc, recvData);
			return 0;
		}

		// End times are adjusted only when the server sends works, and each one must already be
		// cached.
		if (recvData.u_workArr != null) {
			List<u_Work> u_workList = KotodamaDataManager.getUser<u_Work>();
			foreach (u_Work u_work in recvData.u_workArr) {
				u_Work u_workSaved  = u_workList.Where (p => p.id == u_work.id).First ();
				u_workSaved.endTime = u_work.endTime;
			}
		}

		// 置き換え
		if (recvData.u_audition != null) {
			// Auditions are keyed by auditionId: a new one is added, an existing one only gets its
			// npcId.
			u_Audition u_auditionSaved = KotodamaDataManager.getUser<u_Audition>().Where (p=>p.auditionId == recvData.u_audition.auditionId).FirstOrDefault();
			if (u_auditionSaved == null) {
				KotodamaDataManager.Add<u_Audition> (recvData.u_audition);
			} else {
				u_auditionSaved.npcId = recvData.u_audition.npcId;
			}
		}
		
		// Rewards are merged last, after works and the audition.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);

		wwwEnd (onFinish_work_EndMiniGameFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] 台詞全削除
	/// </summary>
	public static void serif_Dispose(List<int> serifIdList, u_Serif.DisposeType type, Func<HttpRecvData_serif_Dispose, int> onFinish)
	{
		// Sends the serif ids and the dispose type.
		onFinish_serif_DisposeFunc = onFinish;
		HttpSendData_serif_Dispose sendData = new HttpSendData_serif_Dispose();
		sendData.serifIdList = serifIdList;
		sendData.type = type;
		goWWW<HttpRecvData_serif_Dispose>(sendData, onFinish_serif_Dispose);
	}
	
	/// <summary>
	/// SerifDisposeのコールバック
	/// </summary>
	private static int onFinish_serif_Dispose(HttpRecvData_serif_Dispose recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_serif_DisposeFunc, recvData);
			return 0;
		}
		
		// Removes from the cache list itself.
		List<u_Serif> serifList = KotodamaDataManager.getUser<u_Serif>();
		
		// Removal runs before the resource merge, so any serif the server returns in u_serifArr is
		// re-added with its new values rather than deleted.
		foreach (int serifId in recvData.serifIdList) {
			serifList.RemoveAll(p=>p.serifId == serifId);
		}

		// Merges whatever the disposal returned.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);

		wwwEnd (onFinish_serif_DisposeFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] 台詞限界突破
	/// </summary>
	public static void serif_LevelUp(int serifId, Func<HttpRecvData_serif_LevelUp, int> onFinish)
	{
		// Sends the serif to level up.
		onFinish_serif_LevelUpFunc = onFinish;
		HttpSendData_serif_LevelUp sendData = new HttpSendData_serif_LevelUp();
		sendData.serifId = serifId;
		goWWW<HttpRecvData_serif_LevelUp>(sendData, onFinish_serif_LevelUp);
	}
	
	/// <summary>
	/// SerifLevelUpのWWW処理終了
	/// </summary>
	private static int onFinish_serif_LevelUp(HttpRecvData_serif_LevelUp recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_serif_LevelUpFunc, recvData);
			return 0;
		}

		// The upgraded serif comes back in u_serifArr and is merged by serifId.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);

		wwwEnd (onFinish_serif_LevelUpFunc, recvData);
		return 0;
	}

	/// <summary>
	/// [サーバからデータを取得] 課金年齢選択
	/// </summary>
	public static void purchase_AgeSelect(u_User.Age age, Func<HttpRecvData_purchase_AgeSelect, int> onFinish){
		// Sends the chosen age bracket.
		onFinish_purchase_AgeSelectFunc = onFinish;
		HttpSendData_purchase_AgeSelect sendData = new HttpSendData_purchase_AgeSelect();
		sendData.age = age;
		goWWW<HttpRecvData_purchase_AgeSelect>(sendData, onFinish_purchase_AgeSelect);
	}
	
	/// <summary>
	/// PurchaseAgeSelectのコールバック
	/// </summary>
	/// <param name="recvData">Received data.</param>
	private static int onFinish_purchase_AgeSelect(HttpRecvData_purchase_AgeSelect recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_purchase_AgeSelectFunc, recvData);
			return 0;
		}
		
		// The echoed age is stored on the cached user.
		KotodamaDataManager.u_user.age = recvData.age;
		
		wwwEnd (onFinish_purchase_AgeSelectFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] 課金A（android用）
	/// </summary>
	public static void purchase_Purchase(string signedData, string signature, Func<HttpRecvData_purchase_PurchaseAndroid, int> onFinish)
	{
		// Sends the signed purchase data and signature unchanged.
		onFinish_purchase_PurchaseFunc = onFinish;
		HttpSendData_purchase_PurchaseAndroid sendData = new HttpSendData_purchase_PurchaseAndroid();
		sendData.signedData = signedData;
		sendData.signature = signature;
		goWWW<HttpRecvData_purchase_PurchaseAndroid>(sendData, onFinish_purchase_Purchase);
	}
	
	/// <summary>
	/// PurchaseAndroidのコールバック
	/// </summary>
	/// <param name="recvData">Received data.</param>
	private static int onFinish_purchase_Purchase(HttpRecvData_purchase_PurchaseAndroid recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_purchase_PurchaseFunc, recvData);
			return 0;
		}
		
		// Purchased currency and goods are merged through the shared update.
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);
		
		// Copies the fields rmLastUsedDate and rmAmountInMonth onto the cached user, same as the
		// other two purchase handlers.
		u_User user = KotodamaDataManager.u_user;
		user.rmLastUsedDate = recvData.u_user.rmLastUsedDate;
		user.rmAmountInMonth = recvData.u_user.rmAmountInMonth;
		
		wwwEnd (onFinish_purchase_PurchaseFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] 課金（rakuten用）
	/// </summary>
	public static void purchase_PurchaseRakuten(string purchaseData, Func<HttpRecvData_purchase_PurchaseRakuten, int> onFinish)
	{
		// Sends the purchase data string unchanged.
		onFinish_purchase_PurchaseRakutenFunc = onFinish;
		HttpSendData_purchase_PurchaseRakuten sendData = new HttpSendData_purchase_PurchaseRakuten();
		sendData.purchaseData = purchaseData;
		goWWW<HttpRecvData_purchase_PurchaseRakuten>(sendData, onFinish_purchase_PurchaseRakuten);
	}
	
	/// <summary>
	/// Rakutenのコールバック
	/// </summary>
	/// <param name="recvData">Received data.</param>
	private static int onFinish_purchase_PurchaseRakuten(HttpRecvData_purchase_PurchaseRakuten recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_purchase_PurchaseRakutenFunc, recvData);
			return 0;
		}
		
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);
		
		// Same user fields as in the other purchase handlers.
		u_User user = KotodamaDataManager.u_user;
		user.rmLastUsedDate = recvData.u_user.rmLastUsedDate;
		user.rmAmountInMonth = recvData.u_user.rmAmountInMonth;
		
		wwwEnd (onFinish_purchase_PurchaseRakutenFunc, recvData);
		return 0;
	}
	
	/// <summary>
	/// [サーバからデータを取得] 課金（iOS用）
	/// </summary>
	public static void purchase_PurchaseIos(string receipt, string transaction_id, string product_id, int num, Func<HttpRecvData_purchase_PurchaseIos, int> onFinish)
	{
		// Sends the receipt with transaction id, product id and count.
		onFinish_purchase_PurchaseIosFunc = onFinish;
		HttpSendData_purchase_PurchaseIos sendData = new HttpSendData_purchase_PurchaseIos();
		sendData.receipt = receipt;
		sendData.transaction_id = transaction_id;		
		sendData.product_id = product_id;
		sendData.num = num;
		goWWW<HttpRecvData_purchase_PurchaseIos>(sendData, onFinish_purchase_PurchaseIos);
	}
	
	/// <summary>
	/// Ios課金のコールバック
	/// </summary>
	/// <param name="recvData">Received data.</param>
	private static int onFinish_purchase_PurchaseIos(HttpRecvData_purchase_PurchaseIos recvData)
	{
		// 認証に失敗した場合は N R C のいずれかが入る
		if (recvData.r != HttpRecvDataBase.RCode.Succeed) {
			wwwEnd (onFinish_purchase_PurchaseIosFunc, recvData);
			return 0;
		}
		
		UpdateResourceAndPrizeData(
			recvData.u_user,
			recvData.u_chara,
			recvData.u_friend,
			recvData.u_pointArr,
			recvData.u_itemArr,
			recvData.u_serifArr,
			recvData.u_dressArr);
		
		// Same user fields as in the other purchase handlers.
		u_User user = KotodamaDataManager.u_user;
		user.rmLastUsedDate = recvData.u_user.rmLastUsedDate;
		user.rmAmountInMonth = recvData.u_user.rmAmountInMonth;
		
		wwwEnd (onFinish_purchase_PurchaseIosFunc, recvData);
		return 0;
	}

	/*------------ デバック関連 ----------------*/
	/// <summary>
	/// [サーバからデータを取得] デバッグ処理
	/// </summary>
	public static void debug_DebugProcess(int ope, Func<HttpRecvData_debug_DebugProcess, int> onFinish){
		// Bypasses goWWW and passes the caller's callback straight to PostWWWText, so no tutorial
		// progress is attached and wwwEnd does not run.
		onFinish_debug_DebugProcessFunc = onFinish;
		HttpSendData_debug_DebugProcess sendData = new HttpSendData_debug_DebugProcess();
		sendData.ope = ope;
		SingletonMonoBehaviour<KotodamaHttpServer>.instance.PostWWWText<HttpRecvData_debug_DebugProcess>(sendData, onFinish);
	}
	
	/// <summary>
	/// Calls the stored callback directly, without wwwEnd.
	/// </summary>
	private static int onFinish_debug_DebugProcess(HttpRecvData_debug_DebugProcess recvData){
		onFinish_debug_DebugProcessFunc(recvData);
		return 0;
	}

	/*------------------  DBアップデート  ---------------------*/
	//リーグバトル終了、ミニゲーム終了時にポイント更新
	public static void PointUpdate(KotodamaSetting.ResourceKind pointKind, u_User u_user, u_Chara u_chara, List<u_Point> u_pointList){
		// None means the request consumed nothing to refresh.
		if(pointKind == KotodamaSetting.ResourceKind.None){
			return;
		}

		// Coin, Stamina, Bp and PvpBp copy only their own fields onto the current user or
		// character, leaving other values alone.
		switch (pointKind) {
			case KotodamaSetting.ResourceKind.Coin:
				KotodamaDataManager.u_user.freeCoin = u_user.freeCoin;
				KotodamaDataManager.u_user.payCoin = u_user.payCoin;
				break;
			case KotodamaSetting.ResourceKind.Stamina:
				KotodamaDataManager.u_chara.staminaMaxTime = u_chara.staminaMaxTime;
				KotodamaDataManager.u_chara.maxStamina = u_chara.maxStamina;
				KotodamaDataManager.u_chara.staminaOverVol = u_chara.staminaOverVol;
				break;
			case KotodamaSetting.ResourceKind.Bp:
				KotodamaDataManager.u_chara.bpMaxTime = u_chara.bpMaxTime;
				KotodamaDataManager.u_chara.bpOverVol = u_chara.bpOverVol;
				break;
			case KotodamaSetting.ResourceKind.PvpBp:
				KotodamaDataManager.u_chara.pvpBpMaxTime = u_chara.pvpBpMaxTime;
				KotodamaDataManager.u_chara.pvpBpOverVol = u_chara.pvpBpOverVol;
				break;
			default:
				//このケースはアイテム。アイテムの場合は強制で1個減らすので親要素更新してはいけない。
				//リーグのみ、ブースト系カードとか使った時に発生するはず
				KotodamaDataManager.getUser<u_Point>().RemoveAll(p=>p.kind == (int)pointKind);
				// Every other kind is treated as a u_Point record: cached points of that kind are
				// replaced by the first received one. First throws when the list has none of that
				// kind, and a null list throws too.
				KotodamaDataManager.Add<u_Point>(u_pointList.Where(p=>p.kind == (int)pointKind).First());
				break;
		}
	}

	/// <summary>
	/// Each received item replaces the cached record with the same itemId; the list must not be
	/// null.
	/// </summary>
	public static void ItemUpdate(List<u_Item> u_itemList){
		foreach (u_Item rec in u_itemList) {
			KotodamaDataManager.getUser<u_Item>().RemoveAll(p=>p.itemId == rec.itemId);
			KotodamaDataManager.Add<u_Item>(rec);
		}
	}

	//体力計算や台詞数や寮移動やアイテム使用やクリアデータなどを見え方に反映
	public static void UpdateResourceAndPrizeData(
		u_User u_user,
		u_Chara u_chara,
		u_Friend u_friend,
		List<u_Point> u_pointArr,
		List<u_Item> u_itemArr,
		List<u_Serif> u_serifArr,
		List<u_Dress> u_dressArr){
		//---resource update start---
		if(u_user != null){
			// Each argument is optional: a null skips that category. The user part copies only the
			// two coin fields.
			u_User user = KotodamaDataManager.u_user;
			user.freeCoin = u_user.freeCoin;
			user.payCoin = u_user.payCoin;
		}
		if(u_chara != null){
			// A charaId of 0 means the server left it out; the current user's character is used
			// instead.
			if(u_chara.charaId == 0){
				//work_Startだとコールバックでidがとってこないような気がするので入れておく
				u_chara.charaId = KotodamaDataManager.u_user.charaId;
			}
			// The stored character must exist; FirstOrDefault returns null otherwise and the next
			// assignment throws NullReferenceException.
			u_Chara chara = KotodamaDataManager.getUser<u_Chara>().Where (p=>p.charaId == u_chara.charaId).FirstOrDefault();
			chara.lv = u_chara.lv;
			chara.fan = u_chara.fan;
			chara.relashipLv = u_chara.relashipLv;
			chara.relashipExp = u_chara.relashipExp;
			chara.maxStamina = u_chara.maxStamina;
			chara.staminaMaxTime = u_chara.staminaMaxTime;
			chara.staminaOverVol = u_chara.staminaOverVol;
			chara.bpMaxTime = u_chara.bpMaxTime;
			chara.bpOverVol = u_chara.bpOverVol;
			chara.pvpBpMaxTime = u_chara.pvpBpMaxTime;
			chara.pvpBpOverVol = u_chara.pvpBpOverVol;
			chara.statusPoint = u_chara.statusPoint;
			chara.happy = u_chara.happy;
			chara.angry = u_chara.angry;
			chara.sorry = u_chara.sorry;
			chara.funny = u_chara.funny;
			chara.love = u_chara.love;
			chara.hate = u_chara.hate;
			chara.desire = u_chara.desire;
			chara.brave = u_chara.brave;
		}
		// Friend data is replaced wholesale.
		if(u_friend != null){
			KotodamaDataManager.getUser<u_Friend>().Clear();
			KotodamaDataManager.Add<u_Friend>(u_friend);
		}
		// Points are replaced by kind and items by itemId, so each key keeps exactly one record.
		if (u_pointArr != null) {
			foreach (u_Point u_point in u_pointArr) {
				KotodamaDataManager.getUser<u_Point>().RemoveAll(p=>p.kind == u_point.kind);
				KotodamaDataManager.Add<u_Point>(u_point);
			}
		}
		// An item the server no longer sends keeps its cached record; only received ids are
		// replaced.
		if (u_itemArr != null) {
			foreach (u_Item u_item in u_itemArr) {
				KotodamaDataManager.getUser<u_Item>().RemoveAll(p=>p.itemId == u_item.itemId);
				KotodamaDataManager.Add<u_Item>(u_item);
			}
		}
		// Serifs are merged by serifId: unknown ones are added, known ones get lv, exp and num
		// updated and keep their other fields.
		if (u_serifArr != null) {
			foreach (u_Serif u_serif in u_serifArr) {
				u_Serif saveRec = KotodamaDataManager.getUser<u_Serif>().Where (p=>p.serifId == u_serif.serifId).FirstOrDefault();
				
				if (saveRec == null) {
					KotodamaDataManager.Add<u_Serif> (u_serif);
				} else {
					saveRec.lv = u_serif.lv;
					saveRec.exp = u_serif.exp;
					saveRec.num = u_serif.num;
				}
			}
		}
		// Dresses are replaced by dressId, leaving one record per received dress.
		if (u_dressArr != null) {
			foreach (u_Dress u_dress in u_dressArr) {
				KotodamaDataManager.getUser<u_Dress> ().RemoveAll (p => p.dressId == u_dress.dressId);
				KotodamaDataManager.Add<u_Dress> (u_dress);
			}
		}
	}
}
