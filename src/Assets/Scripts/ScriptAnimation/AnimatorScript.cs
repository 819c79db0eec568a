/*
 * Drives Mecanim parameters from animation events, each passing one string of the form
 * "index,parameterName,value". The public AsSet methods share the nested ScriptWork helpers: split
 * into exactly three parts, choose the Animator by index from animatorList, then parse the value
 * into the type the setter needs. Malformed text logs an error. A wrong part count skips the call,
 * while a bad index or value falls back to the first animator or to 0/false.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// アニメーションイベント用のアニメータPlayクラス　
/// </summary>
public class AnimatorScript : MonoBehaviour 
{
	public List<Animator> animatorList = new List<Animator>();


	class ScriptWork
	{
		//--------------------------------------------------------------
		public static string[] SplitStrs(string str)
		{
			string[] strs = str.Split(',');
			// Three parts only, so a parameter name containing a comma splits into four parts and
			// is rejected.
			if( strs.Length != 3)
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
			// Only exact lowercase "true" and "false" are recognised; "True" logs an error and
			// yields false.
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
		public static Animator AnimatorList(List<Animator> anim_list, string str)
		{
			int n = IntParse(str);
			if( n < 0 || n >= anim_list.Count )
			{
				Debug.LogError("animatorの指定が誤っています！" + str);
				return anim_list[0];
			}
			else
			{
				return anim_list[n];
			}
		}
	}
	
	//--------------------------------------------------------------
	//	SetBool( List番号,MecanimのパラメータName,MecanimのパラメータValue )
	public void AsSetBool(string str)
	{
		string[] strls = ScriptWork.SplitStrs(str);
		if( strls == null)
		{
			return ;
		}
		// Example: "0,IsOpen,true" calls animatorList[0].SetBool("IsOpen", true).
		ScriptWork.AnimatorList(animatorList, strls[0]).SetBool(strls[1], ScriptWork.BoolParse(strls[2]));
	}
	//--------------------------------------------------------------
	//	SetInteger( List番号,MecanimのパラメータName,MecanimのパラメータValue )
	public void AsSetInteger(string str)
	{
		string[] strls = ScriptWork.SplitStrs(str);
		if( strls == null)
		{
			return ;
		}
		ScriptWork.AnimatorList(animatorList, strls[0]).SetInteger(strls[1], ScriptWork.IntParse(strls[2]));
	}
	//--------------------------------------------------------------
	//	SetFloat( List番号,MecanimのパラメータName,MecanimのパラメータValue )
	public void AsSetFloat(string str)
	{
		string[] strls = ScriptWork.SplitStrs(str);
		if( strls == null)
		{
			return ;
		}
		// Example: "2,Speed,0.5" sets the float parameter Speed to 0.5 on animatorList[2]; an
		// invalid number sets it to 0 instead.
		ScriptWork.AnimatorList(animatorList, strls[0]).SetFloat(strls[1], ScriptWork.FloatParse(strls[2]));
	}

}
