/*
 * Picks the BOX gacha button sprite from the payment kind. Coin and Item have their own sprites,
 * and any other value, even one outside the enum, gets the point sprite.
 */
using UnityEngine;

/// <summary>
/// ショップ BOXガチャのボタン 支払いリソースでボタンの絵を変える
/// </summary>
public class ShopBoxComponentButton
{
	const string SPRITE_COIN = "btn_box_coin";		//まごころ
	const string SPRITE_ITEM = "btn_box_item";		//アイテム
	const string SPRITE_POINT = "btn_box_point";	//ポイント

	/// <summary>リソースの種類(KotodamaIconKind)からボタンのスプライト</summary>
	public static void Kind2Sprite(UIButton btn, int kind)
	{
		switch ((KotodamaIconKind.IconKind)kind)
		{
		case KotodamaIconKind.IconKind.Coin:
			btn.normalSprite = SPRITE_COIN;
			break;
		case KotodamaIconKind.IconKind.Item:
			btn.normalSprite = SPRITE_ITEM;
			break;
		default:
			btn.normalSprite = SPRITE_POINT;
			break;
		}
	}
}
