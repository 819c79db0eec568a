/*
 * Parses a '/'-separated command script into timed entries and, during Update, calls a registered
 * delegate for each entry whose time has been reached. Callers register one delegate per command
 * type with SetDelegate, load a script with InitScript or InitScriptLimitation, then call Update
 * every frame. Each entry fires once, and IsActive stays true until all entries have fired.
 */
using UnityEngine;
using System.Collections.Generic;

public class KotodamaExScript
{
	
	public List<ExScript> exList = new List<ExScript>();
	public float playFrame;
	public float totalFrame;
	
	public string BaseString { get; set; }
	
	public Dictionary<ExScriptType,TimeTableDelegate> timeTableDelegate = new Dictionary<ExScriptType,TimeTableDelegate>();
	
	public delegate void TimeTableDelegate(List<string> param_list);
	
	public enum ExScriptType
	{
		None,
		Voice,
		Face,
		Motion,
		CamMot,
		EyeOn,
		EyeOff,
		LipOn,
		LipOff,
		Effect,
		FaceOn,
		FaceOff,
		ExCam1,
		ExCam2,
		ExCamB,
		ExCamB1,
		ExCamB2,
		Fade,
		LipSet,
		FileMot,
		FileMot2
	}

	
	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="init_str"></param>
	public void InitScript(string init_str)
	{
		BaseString 	= init_str;
		exList.Clear();
		playFrame = 0;
		totalFrame = 0;
		
		// Each '/'-separated piece is one command; pieces of one character or less, such as the
		// empty piece before a leading '/', are skipped.
		string[] str_info = BaseString.Split(new char[]{'/'});
		
		//ScriptExCommandの構造体を作る
		foreach(string obj in str_info)
		{	
			string init_str2 = obj.Replace("/",string.Empty);
			if(init_str2.Length <= 1) continue;
			ExScript ex = new ExScript(init_str2);
			
			if(ex.ExType==ExScriptType.None)
			{
				Debug.LogWarning("ExScript Error:"+ init_str2);
				continue;
			}
			exList.Add(ex);
			
			// totalFrame ends as the largest Frame among kept entries, or 0 if none were kept.
			if(totalFrame < ex.Frame) totalFrame = ex.Frame;
		}
	}

	
	/// <summary>
	/// 制限命令を含んだ初期化
	/// </summary>
	/// <param name="init_str"></param>
	public void InitScriptLimitation(string init_str)
	{
		// 基本初期化
		InitScript(init_str);
		
		// Only Voice, Face and LipSet entries are kept, each with Frame set to 0 so it fires on
		// the first Update; totalFrame keeps its value from the full parse.
		List<ExScript> new_list = new List<ExScript>();
		foreach(ExScript obj in exList)
		{	
			if(obj.ExType==ExScriptType.Voice 
			|| obj.ExType==ExScriptType.Face
			|| obj.ExType==ExScriptType.LipSet
			)
			{
				obj.Frame = 0;
				new_list.Add(obj);
			}
		}
		
		exList = new_list;
		
	}
	
	/// <summary>
	/// バースト命令を含んでいる?
	/// </summary>
	/// <param name="init_str"></param>
	/// <returns></returns>
	static public bool IsSpringBurstCommand(string init_str)
	{
		return init_str.Contains("@FileMot2@");
	}
	
	
	/// <summary>
	/// アクティブか
	/// </summary>
	public bool IsActive 
	{
		get
		{
			foreach(ExScript obj in exList)
			{
				// An empty list gives false.
				if(obj.IsPlay==false) return true;
			}
			return false;
		}
	}

	public void Update()
	{	
		// playFrame grows by seconds of game time and is compared directly with each entry's
		// Frame.
		playFrame +=Time.deltaTime;
		
		//ExCommand実行
		foreach(ExScript obj in exList)
		{	
			if(obj.FrameCheck(playFrame)==false) continue;
			// The indexer throws KeyNotFoundException for a type with no registered delegate, so
			// every type in the script needs SetDelegate first.
			timeTableDelegate[obj.ExType]( obj.ExtraParamList );//実行
		}
	}
	
	
	
	
	public void SetDelegate(ExScriptType ex_type ,TimeTableDelegate t_delegate)
	{
		timeTableDelegate.Add(ex_type,t_delegate);
	}
	
	public bool IsVoice
	{
		get
		{
			foreach(ExScript obj in exList)
			{
				if(obj.ExType==ExScriptType.Voice) return true;
			}
			return false;
		}
	}
	
	public class ExScript
	{
		public ExScript(string init_str)
		{
			IsPlay = false;
			Frame = 0;
			ExType = ExScriptType.None;
			
			// Example: "@Voice@6324::text" gives ExType Voice, Frame 6324 and ExtraParamList ["",
			// "text"]; a piece with no ':' stays None.
			string[] exTemp = init_str.Split(new char[]{':'});//@Voice@6324::帰りの電車かぁ
			if(exTemp.Length>1)
			{
				string[] types = System.Enum.GetNames(typeof(ExScriptType));
				for(int i=0;i<types.Length;i++)
				{
					
					if(exTemp[0].CompareTo("@"+types[i]+"@")==0)
					{
						// The GetNames index can be cast because the enum values run 0, 1, 2 ...
						// in declaration order.
						ExType = (ExScriptType)i;
						break;
					}
				}
				
				if(ExType == ExScriptType.None) 
				{
					Debug.LogError("ScriptExCommandError:"+init_str);//最低でも１つは必要
					return;
				}
				
				Frame = float.Parse(exTemp[1]);
				if(exTemp.Length>2) 
				{
					for(int j=2;j<exTemp.Length;j++)
					{
						ExtraParamList.Add(exTemp[j]);
					}
				}
			}			
			
		}
		
		public List<string> ExtraParamList = new List<string>();
		public ExScriptType ExType {set;get;}		
		public float Frame {set;get;}
		public bool IsPlay {set;get;}
		
		/// <summary>
		/// Fires once, when Frame lies in (old_frame, new_frame].
		/// </summary>
		public bool FrameCheck(float old_frame,float new_frame)
		{
			if(IsPlay) return false;
			
			if(old_frame< Frame && new_frame>=Frame) 
			{
				IsPlay = true;
				return true;
			}
			return false;
		}
		/// <summary>
		/// Fires once, as soon as new_frame reaches Frame.
		/// </summary>
		public bool FrameCheck(float new_frame)
		{
			if(IsPlay==true) return false;
			if(new_frame>=Frame) 
			{
				IsPlay = true;
				return true;
			}
			return false;
		}
	}
}
