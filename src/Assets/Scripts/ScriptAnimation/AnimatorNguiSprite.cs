/*
 * Lets an animation event rename the sprite on one of several NGUI sprites by passing a single
 * string of the form "index,spriteName". The nested ScriptWork helpers split that string, parse
 * the index and pick the list entry. When the text is malformed they log an error and fall back to
 * a default instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アニメーションイベント用のNGUIのSpriteクラス　
/// </summary>
public class AnimatorNguiSprite : MonoBehaviour 
{
	//--------------------------------------------------------------
	public List<UISprite> targetSprList = new List<UISprite>();
	//--------------------------------------------------------------
	class ScriptWork
	{
		//--------------------------------------------------------------
		public static string[] SplitStrs(string str)
		{
			// Exactly two comma-separated parts are required; any other count returns null, and
			// the caller then does nothing.
			string[] strs = str.Split(',');
			if( strs.Length != 2)
			{
				Debug.LogError("animatinon指定文字列エラー：入力した数が不正です！" + str);
				return null;
			}
			Debug.Log("animatinon指定文字列=" + str);
			return strs;
		}
		//--------------------------------------------------------------
		public static int IntParse(string str)
		{
			int n;
			if (int.TryParse(str, out n))
			{
				return int.Parse(str); 
			}
			else
			{
				Debug.LogError("Int型ではありません！" + str);
				return 0;
			}
			
		}
		
		//--------------------------------------------------------------
		public static float FloatParse(string str)
		{
			float n;

			// Invariant culture makes "0.5" parse the same way on devices whose locale uses a
			// comma as the decimal separator.
			if (float.TryParse(str, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out n))
			{
				return n; 
			}
			else
			{
				Debug.LogError("Float型ではありません！" + str);
				return 0.0f;
			}
		}
		
		//--------------------------------------------------------------
		public static bool BoolParse(string str)
		{
			if( str.CompareTo("true") == 0)
			{
				return true;
			}
			else if( str.CompareTo("false") == 0)
			{
				return false;
			}
			else
			{
				Debug.LogError("Bool型ではありません！" + str);
				return false;
			}
		}
		//--------------------------------------------------------------
		public static UISprite SprList(List<UISprite> spr_list, string str)
		{
			int n = IntParse(str);
			// An unparsable or out-of-range index falls back to the first sprite, so a bad event
			// renames entry 0 instead of being skipped.
			if( n < 0 || n >= spr_list.Count )
			{
				Debug.LogError("spr_listの指定が誤っています！" + str);
				return spr_list[0];
			}
			else
			{
				return spr_list[n];
			}
		}
	}
	//--------------------------------------------------------------
	//	ChangeSpriteName( List番号,Spriteの名前 )
	public void ChangeSpriteName(string str)
	{
		string[] strls = ScriptWork.SplitStrs(str);
		if( strls == null)
		{
			return ;
		}
		// Parts are not trimmed: "1,Icon" sets targetSprList[1].spriteName to "Icon", but "1,
		// Icon" sets it to " Icon" with a leading space.
		ScriptWork.SprList(targetSprList, strls[0]).spriteName = strls[1];
	}
}
