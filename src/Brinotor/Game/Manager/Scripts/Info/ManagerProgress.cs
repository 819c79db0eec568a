/*
 * Holds the profile edit inputs and reads the player's invite data. OpenEditWindow fills the
 * inputs with the current name and introduction, so nameText and introduceText return the edited
 * values.
 */
using UnityEngine;
using UniLinq;

/// <summary>
/// マネージャー画面のデータ（プロフィール編集の入力と招待コード）
/// </summary>
public class ManagerProgress : MonoBehaviour {

	// 編集ウィンドウの入力
	public		UIInput		nameInput;
	public		UIInput		introduceInput;

	public string nameText
	{
		get{ return nameInput.value; }
	}

	public string introduceText
	{
		get{ return introduceInput.value; }
	}

	// 自分の招待コード
	public string inviteIdText
	{
		get{
			u_Invite invite = KotodamaDataManager.getUser<u_Invite>().FirstOrDefault();
			// No invite row yields an empty code.
			if( invite == null ){ return string.Empty; }
			return invite.code;
		}
	}

	// 招待コードが使えない（招待の枠がない）
	public bool IsInviteOff
	{
		get{
			u_Invite invite = KotodamaDataManager.getUser<u_Invite>().FirstOrDefault();
			// No invite row counts as unavailable. Otherwise the code is off once num reaches
			// inviteLimit, for example 5 of 5.
			if( invite == null ){ return true; }
			return invite.num >= KotodamaDataManager.m_general.inviteLimit;
		}
	}

	// 編集ウィンドウを開いた時に今の名前と紹介文を入れておく
	public void OpenEditWindow()
	{
		nameInput.value = KotodamaDataManager.u_user.name;
		introduceInput.value = KotodamaDataManager.u_user.introduction;
	}
}
