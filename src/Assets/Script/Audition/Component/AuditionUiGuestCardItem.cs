/*
 * Fills one guest card row: the card, the owner's production name, the skill name and skill text,
 * a friend or guest badge, and the prize set that matches that badge. The prize item is hidden
 * when the record's guestPointUnable flag is set.
 */
using UnityEngine;

public class AuditionUiGuestCardItem : MonoBehaviour {
	public CardYard cardYard;
	public UiLabelTextId officeNameLabel;
	public UiLabelTextId SkillNameLabel;
	public UiLabelTextId SkillInfoLabel;
	public GameObject friendObj;
	public GameObject guestObj;
	public PrizeItem prizeItem;

	/// <summary>
	/// Shows the assist user and friend card held as the current selection.
	/// </summary>
	public void SetInfomation()
	{
		u_AssistMinUserDataSet assistUserMinData = Brinotor.UserStatus.GetAssistMinUserDataSet;
		Brinotor.Card assistCard = Brinotor.UserStatus.GetFriendCard;
		SetDispInfomation(assistUserMinData, assistCard);
	}
	
	/// <summary>
	/// Reads entry idx from both the assist-data set and FriendCardList, so the two lists must
	/// share the same order.
	/// </summary>
	public void SetInfomation( int idx )
	{
		u_AssistMinUserDataSet assistUserMinData = Brinotor.UserStatus.GetAssistMinUserDataSetIndex(idx);
		Brinotor.Card assistCard = Brinotor.UserStatus.FriendCardList[idx];
		SetDispInfomation( assistUserMinData, assistCard );
	}

	void SetDispInfomation( u_AssistMinUserDataSet uam, Brinotor.Card cd )
	{
		cardYard.Init(cd);
		officeNameLabel.SetLabelText(uam.u_user.productionName);
		SkillNameLabel.SetLabelText(cd.SkillName);
		SkillInfoLabel.SetLabelText(cd.SkillText);
		if (uam.isFriend) {
			friendObj.SetActive (true);
			guestObj.SetActive (false);
				// Friends and guests each get their own prize set number from the general
				// settings.
				prizeItem.InitPrizeSet (KotodamaDataManager.m_general.friendPrizeSetNo);
		} else {
			friendObj.SetActive (false);
			guestObj.SetActive (true);
			prizeItem.InitPrizeSet (KotodamaDataManager.m_general.guestPrizeSetNo);
		}
		// This runs after the prize set is filled, so the flag hides the prize display whichever
		// badge is shown.
		if( uam.guestPointUnable )
		{
			Debug.Log("uam.guestPointUnable");
			prizeItem.gameObject.SetActive(false);
		}
	}
}
