/*
 * Loads a story's text table and command script as CSV, using two CsvLoader components on this
 * GameObject, and exposes a row cursor over the script once both finish. Init must be called
 * first. It reads the story, work event and clear flag from GameMain's toAdv data and starts both
 * loads; IsLoading stays true until LoadingFinishDelegate sees both loaders active. Callers then
 * pull rows with ScriptStep, peek with ScriptNextGet, move to a label with ScriptJump and fetch
 * strings with GetText. The Brinotor classes wrap a script row: AdvCommandBase reads the id,
 * command type and up to seven argument strings, and the command subclasses reparse those strings
 * on every property access.
 */
using UnityEngine;
using System;
using System.Globalization;

public class AdvScript : MonoBehaviour {

  /// <summary>
  /// Set together with VoicePlayEnable by AdvVoiceFileConvert: true only when a real voice file
  /// name was given.
  /// </summary>
  public bool VoicePlayWait;

  CsvLoader csvText;
  CsvLoader csvScript;

  /// <summary>
  /// Cursor into csvScript. ScriptStep increments before reading, so it never returns row 0, and
  /// ScriptJump also starts its scan at row 1.
  /// </summary>
  int scriptLine;
  int scriptLineMax;

  m_Story story;
  /// <summary>
  /// With no story loaded all three return 1; workId below returns 0 when there is no work event.
  /// </summary>
  public int storyId { get { return story == null ? 1 : story.id; } }
  public int scriptId { get { return story == null ? 1 : story.scriptId; } }
  public int storyKind { get { return story == null ? 1 : story.kind; } }

  u_Work work;
  public int workId { get { return work == null ? 0 : work.workId; } }
  public int workDate { get { return Work2Date(); } }

  /// <summary>
  /// Formats the work time as month and day and parses the result, so a string like "0305" yields
  /// 305 and the leading zero is dropped; returns 0 when there is no work event.
  /// </summary>
  int Work2Date() {
    if ( work == null ) return 0;

    var work_time = SingletonMonoBehaviour<GameMain>.instance.toAdv.WorkToDayInt;
    return int.Parse(Brinotor.KotodamaCommon.GetDateTimeString(work_time, "MMdd"));
  }

  /// <summary>
  /// Empty names and "0" mean no voice: both flags are cleared and an empty string is returned.
  /// Otherwise both flags are set and, unless syste_flag is true, the name is passed through
  /// AdvVoiceFileNameLabelSet with the current scriptId.
  /// </summary>
  public string AdvVoiceFileConvert(string filename, bool syste_flag) {
    VoicePlayWait = false;
    VoicePlayEnable = false;

    if ( filename.CompareTo(string.Empty) == 0 ) {
      return string.Empty;
    }

    if ( filename.CompareTo("0") == 0 ) {
      return string.Empty;
    }

    VoicePlayWait = true;
    VoicePlayEnable = true;
    
    if ( syste_flag == false ) {
      return Brinotor.KotodamaCommon.AdvVoiceFileNameLabelSet(scriptId, filename);
    } else {
      return filename;
    }
  }

  public bool VoicePlayEnable { get; private set; }

  public bool IsLoading { get; set; }
  public bool IsClearFlag { get; private set; }

  public bool IsWorkFlag { 
    get {
      return ( work == null) ? false : true;
    }
  }

  AdvGameObject advGameObject { get { return advMain.advGameObject; } }
  AdvScript advScript { get { return advMain.advScript; } }
  AdvTextMessage advTextMessage { get { return advMain.advTextMessage; } }

  AdvMain advMain;
  bool isInit;
  /// <summary>
  /// Runs once per instance; later calls return at once, so story and work data are read only on
  /// the first call.
  /// </summary>
  public void Init(AdvMain adv_main) {
    if ( isInit == true ) return;
    advMain = adv_main;
    isInit = true;

    story = SingletonMonoBehaviour<GameMain>.instance.toAdv.AdvStory;
    work = SingletonMonoBehaviour<GameMain>.instance.toAdv.WorkEvent;
    IsClearFlag = SingletonMonoBehaviour<GameMain>.instance.toAdv.AdvClearFlag;

    int script_id = scriptId;
    
    // Set before either load starts; only LoadingFinishDelegate clears it.
    IsLoading = true;

    csvText = gameObject.AddComponent<CsvLoader>();
    // VIEW_WORK stories read a shared work text file instead of the per-script text file; the
    // script file always follows scriptId.
    if ( storyKind == (int)m_Story.KIND.VIEW_WORK ) {
      csvText.CsvLoad(Brinotor.KotodamaCommon.AdvWorkTextFileName(), LoadingFinishDelegate);
    } else {
      csvText.CsvLoad(Brinotor.KotodamaCommon.AdvTextFileName(script_id), LoadingFinishDelegate);
    }
    
    csvScript = gameObject.AddComponent<CsvLoader>();
    csvScript.CsvLoad(Brinotor.KotodamaCommon.AdvScriptFileName(script_id), LoadingFinishDelegate);
  }

  /// <summary>
  /// Callback for both loaders, so it runs once per finished load. It returns while csvScript is
  /// still unassigned, which covers a text load finishing inside the first CsvLoad call. It acts
  /// only when both loaders report isActive, whatever order they finish in.
  /// </summary>
  void LoadingFinishDelegate(ResourceData resData) {
    if ( csvText == null || csvScript == null ) return;
    
    if (csvText.isActive && csvScript.isActive) {
      // Writes every text row to the log as "[index/value]" pairs, e.g. "[0/12][1/abc]".
      for ( int i=0; i<csvText.RowCount; i++ ) {
        string[] tmp = csvText.GetRow(i);

        string str = string.Empty;
        for ( int j=0; j<tmp.Length; j++ ) {
          str = str + "[" + j + "/" + tmp[j] + "]";
        }

        Debug.Log(str);
      }

      // Resets the cursor to 0 so the first ScriptStep returns row 1.
      scriptLine = 0;
      scriptLineMax = csvScript.RowCount;
      IsLoading = false;
    }
  }

  /// <summary>
  /// Looks up column no of the text row with this id through CsvLoader.GetParam2TextId;
  /// AdvTextMessage asks for column 2.
  /// </summary>
  public string GetText(int text_id, int no) {
    return csvText.GetParam2TextId(text_id, no);
  }

  /// <summary>
  /// Advances first, then reads; at or past the last row it returns null, but the cursor still
  /// moves forward on each call.
  /// </summary>
  public string[] ScriptStep() {
    scriptLine += 1;
    if ( scriptLineMax > scriptLine ) {
      return csvScript.GetRow(scriptLine);
    }

    return null;
  }

  /// <summary>
  /// Peeks at the row after the cursor without moving it; null when there is none.
  /// </summary>
  public string[] ScriptNextGet() {
    if ( scriptLineMax > (scriptLine + 1) ) {
      return csvScript.GetRow(scriptLine + 1);
    }

    return null;
  }

  /// <summary>
  /// Linear scan that builds a command from every row and stops at the first label whose name
  /// matches. The cursor lands on the label row itself, so the next ScriptStep returns the row
  /// after it. With no match the cursor is left unchanged.
  /// </summary>
  public void ScriptJump(string label_name) {
    for ( int i=1; i<scriptLineMax; i++ ) {
      var row_str = csvScript.GetRow(i);

      var adv_command_base = new Brinotor.AdvCommandBase(row_str);
      if ( adv_command_base.CommandType == Brinotor.ScriptCommand.CommandLabel) {
        var cmd = new Brinotor.AdvCommand_CommandLabel(row_str);
        if ( cmd.LabelName.CompareTo(label_name) == 0 ) {
          Debug.Log("ラベルへジャンプ:ID=" + cmd.ScriptId);
          scriptLine = i;
          break;
        }
      }
    }
  }
}

#region ADVスクリプト：各コマンド

namespace Brinotor {
  /// <summary>
  /// Parses one script row: column 0 is the script id, column 1 the command type, and columns 2 to
  /// 8 fill argc.
  /// </summary>
  public class AdvCommandBase {
    const int ARGC_MAX = 7;

    /// <summary>
    /// Always seven entries and none null after construction, since missing columns become empty
    /// strings.
    /// </summary>
    public string[] argc = new string[ARGC_MAX];
    public int ScriptId { get; private set; }
    public ScriptCommand CommandType { get; private set; }
      
    /// <summary>
    /// rowStr must have at least two entries or the indexing throws. An unparseable type becomes 0
    /// cast to ScriptCommand, and columns beyond the ninth are ignored.
    /// </summary>
    public AdvCommandBase(string[] rowStr) {
      ScriptId = IntParse(rowStr[0]);
      CommandType = (ScriptCommand)IntParse(rowStr[1]);
      
      for ( int i=0; i<ARGC_MAX; i++ ) {
        if ( rowStr.Length > (i + 2) ) {
          argc[i] = rowStr[i + 2];
        } else {
          argc[i] = string.Empty;
        }
      }
    }

    /// <summary>
    /// Returns 0 for empty, non-numeric or out-of-range input, so missing arguments read as 0.
    /// </summary>
    protected int IntParse(string str) {
      if ( int.TryParse(str, out _) == true ) {
        return int.Parse(str);
      } else {
        return 0;
      }
    }
    
    /// <summary>
    /// Uses the invariant culture so "1.5" parses the same on every device locale; unparseable text
    /// gives 0.
    /// </summary>
    protected float FloatParse(string str) {
      if ( float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out _) == true ) {
        return float.Parse(str, NumberStyles.Float, CultureInfo.InvariantCulture);
      } else {
        return 0;
      }
    }
    
    /// <summary>
    /// Only a positive integer is true: "1" and "2" give true, while "0", "-1", "" and "true" give
    /// false.
    /// </summary>
    protected bool BoolParse(string str) {
      if ( int.TryParse(str, out _) == true ) {
        return (int.Parse(str) > 0) ? true : false;
      } else {
        return false;
      }
    }
  }

  /// <summary>
  /// Argument columns in order: text id, position, skip mode, motion, voice file, system voice
  /// flag, wait-off flag, filling all seven argc slots.
  /// </summary>
  public class AdvCommand_TalkMessage : AdvCommandBase {
    public AdvCommand_TalkMessage(string[] rowStr) : base(rowStr) {}

    /// <summary>
    /// Kept as a string, unlike the TextId properties of other commands, which go through IntParse.
    /// </summary>
    public string TextValueId { get { return argc[0]; } }
    public int DispPos { get { return IntParse(argc[1]); } }
    public int SkipMode { get { return IntParse(argc[2]); } }
    public string MotionText { get { return argc[3]; } }
    public string VoiceFile { get { return argc[4]; } }
    public bool SystemVoiceFlag { get { return BoolParse(argc[5]); } }
    public bool WaitOffFlag { get { return BoolParse(argc[6]); } }
  }

  /// <summary>
  /// TextValueId and SetValueNo stay strings; TimeLimit and RandFlag read as 0 and false when their
  /// columns are missing.
  /// </summary>
  public class AdvCommand_SelectMessage : AdvCommandBase {
    public AdvCommand_SelectMessage(string[] rowStr) : base(rowStr) {}
    
    public string TextValueId { get { return argc[0]; } }
    public string SetValueNo { get { return argc[1]; } }
    public int TimeLimit { get { return IntParse(argc[2]); } }
    public bool RandFlag { get { return BoolParse(argc[3]); } }
  }

  public class AdvCommand_TouchSelect : AdvCommandBase {
    public AdvCommand_TouchSelect(string[] rowStr) : base(rowStr) {}

    public int TextId { get { return IntParse(argc[0]); } }
    public string SetValueNo { get { return argc[1]; } }
    public int TimeLimit { get { return IntParse(argc[2]); } }
  }

  public class AdvCommand_SystemMessage : AdvCommandBase {
    public AdvCommand_SystemMessage(string[] rowStr) : base(rowStr) {}

    public int TextId { get { return IntParse(argc[0]); } }
    public string SetValueNo { get { return argc[1]; } }
  }

  public class AdvCommand_Monologue : AdvCommandBase {
    public AdvCommand_Monologue(string[] rowStr) : base(rowStr) {}

    public int TextId { get { return IntParse(argc[0]); } }
    public string VoiceFile { get { return argc[1]; } }
    public bool SystemVoiceFlag { get { return BoolParse(argc[2]); } }
    public bool WaitOffFlag { get { return BoolParse(argc[3]); } }
    /// <summary>
    /// Read as a float with the invariant culture; empty gives 0.
    /// </summary>
    public float AutoNextFrame { get { return FloatParse(argc[4]); } }
  }

  public class AdvCommand_NextStoryMessage : AdvCommandBase {
    public AdvCommand_NextStoryMessage(string[] rowStr) : base(rowStr) {}

    public int TextId { get { return IntParse(argc[0]); } }
    public string VoiceFile { get { return argc[1]; } }
    public bool SystemVoiceFlag { get { return BoolParse(argc[2]); } }
    public bool WaitOffFlag { get { return BoolParse(argc[3]); } }
    public float AutoNextFrame { get { return FloatParse(argc[4]); } }
    public int CharaNo { get { return IntParse(argc[5]); } }
  }

  /// <summary>
  /// CloseTalk, StaffRoll, TalkMessageWait and EventStart expose no argument properties; only the
  /// id and command type are read from their rows.
  /// </summary>
  public class AdvCommand_CloseTalk : AdvCommandBase {
    public AdvCommand_CloseTalk(string[] rowStr) : base(rowStr) {}
  }

  public class AdvCommand_EnterCharacter : AdvCommandBase {
    public AdvCommand_EnterCharacter(string[] rowStr) : base(rowStr) {}

    public int CharacterNo { get { return IntParse(argc[0]); } }
    public string MotionText { get { return argc[1]; } }
    public bool FadeIn { get { return BoolParse(argc[2]); } }
  }

  public class AdvCommand_ExitCharacter : AdvCommandBase {
    public AdvCommand_ExitCharacter(string[] rowStr) : base(rowStr) {}

    public int CharacterNo { get { return IntParse(argc[0]); } }
    public string MotionText { get { return argc[1]; } }
    public bool FadeOut { get { return BoolParse(argc[2]); } }
  }
  
  public class AdvCommand_BGSetting : AdvCommandBase {
    public AdvCommand_BGSetting(string[] rowStr) : base(rowStr) {}
    
    public int BgId { get { return IntParse(argc[0]); } }
  }
  
  /// <summary>
  /// CacheOnly uses BoolParse, so an empty third argument means false.
  /// </summary>
  public class AdvCommand_PlayObj : AdvCommandBase {
    public AdvCommand_PlayObj(string[] rowStr) : base(rowStr) {}

    public int EffectSystemNo { get { return IntParse(argc[0]); } }
    public int EffectId { get { return IntParse(argc[1]); } }
    public bool CacheOnly { get { return BoolParse(argc[2]); } }
  }

  public class AdvCommand_PlayObjExtra : AdvCommandBase {
    public AdvCommand_PlayObjExtra(string[] rowStr) : base(rowStr) {}

    public int EffectSystemNo { get { return IntParse(argc[0]); } }
    public int EffectId { get { return IntParse(argc[1]); } }
    public int ExtraId { get { return IntParse(argc[2]); } }
    public bool CacheOnly { get { return BoolParse(argc[3]); } }
  }

  public class AdvCommand_ClearObj : AdvCommandBase {
    public AdvCommand_ClearObj(string[] rowStr) : base(rowStr) {}

    public int EffectSystemNo { get { return IntParse(argc[0]); } }
  }
  
  public class AdvCommand_TitleDisp : AdvCommandBase {
    public AdvCommand_TitleDisp(string[] rowStr) : base(rowStr) {}

    public int TitleId { get { return IntParse(argc[0]); } }
  }
  
  public class AdvCommand_DressSetChange : AdvCommandBase {
    public AdvCommand_DressSetChange(string[] rowStr) : base(rowStr) {}

    public int CharacterNo { get { return IntParse(argc[0]); } }
    
    public int DressSetId { get { return IntParse(argc[1]); } }
  }

  public class AdvCommand_PlayMotion : AdvCommandBase {
    public AdvCommand_PlayMotion(string[] rowStr) : base(rowStr) {}

    public int CharacterNo { get { return IntParse(argc[0]); } }
    public string MotionText { get { return argc[1]; } }
  }

  public class AdvCommand_PlayMovie : AdvCommandBase {
    public AdvCommand_PlayMovie(string[] rowStr) : base(rowStr) {}

    public int MovieId { get { return IntParse(argc[0]); } }
  }

  public class AdvCommand_StaffRoll : AdvCommandBase {
    public AdvCommand_StaffRoll(string[] rowStr) : base(rowStr) {}
  }

  public class AdvCommand_ShakeScreen : AdvCommandBase {
    public AdvCommand_ShakeScreen(string[] rowStr) : base(rowStr) {}

    public int ShakeType { get { return IntParse(argc[0]); } }
    public float ShakePower { get { return FloatParse(argc[1]); } }
    public float ShakeFrame { get { return FloatParse(argc[2]); } }
  }

  public class AdvCommand_SoundPlaySE : AdvCommandBase {
    public AdvCommand_SoundPlaySE(string[] rowStr) : base(rowStr) {}

    public int SeId { get { return IntParse(argc[0]); } }
    public int Volume { get { return IntParse(argc[1]); } }
  }

  public class AdvCommand_SoundPlaySEDucking : AdvCommandBase {
    public AdvCommand_SoundPlaySEDucking(string[] rowStr) : base(rowStr) {}

    public int SeId { get { return IntParse(argc[0]); } }
    public int Volume { get { return IntParse(argc[1]); } }
  }

  public class AdvCommand_SoundPlayBGM : AdvCommandBase {
    public AdvCommand_SoundPlayBGM(string[] rowStr) : base(rowStr) {}

    public int BgmId { get { return IntParse(argc[0]); } }
    public float FadeFrame { get { return FloatParse(argc[1]); } }
    public int StartVolume { get { return IntParse(argc[2]); } }
    public int EndVolume { get { return IntParse(argc[3]); } }
  }

  public class AdvCommand_SoundVolumeBGM : AdvCommandBase {
    public AdvCommand_SoundVolumeBGM(string[] rowStr) : base(rowStr) {}

    /// <summary>
    /// This command leaves argc[0] unread; fade and target volume come from the second and third
    /// argument columns.
    /// </summary>
    public float FadeFrame { get { return FloatParse(argc[1]); } }
    public int EndVolume { get { return IntParse(argc[2]); } }
  }

  public class AdvCommand_SoundStopBGM : AdvCommandBase {
    public AdvCommand_SoundStopBGM(string[] rowStr) : base(rowStr) {}

    public float FadeFrame { get { return FloatParse(argc[1]); } }
  }

  public class AdvCommand_SoundPlayENV : AdvCommandBase {
    public AdvCommand_SoundPlayENV(string[] rowStr) : base(rowStr) {}

    public int EnvId { get { return IntParse(argc[0]); } }
    public float FadeFrame { get { return FloatParse(argc[1]); } }
    public int StartVolume { get { return IntParse(argc[2]); } }
    public int EndVolume { get { return IntParse(argc[3]); } }
  }

  public class AdvCommand_SoundVolumeEnv : AdvCommandBase {
    public AdvCommand_SoundVolumeEnv(string[] rowStr) : base(rowStr) {}

    /// <summary>
    /// Same layout as SoundVolumeBGM: argc[1] for the fade, argc[2] for the volume.
    /// </summary>
    public float FadeFrame { get { return FloatParse(argc[1]); } }
    public int EndVolume { get { return IntParse(argc[2]); } }
  }

  public class AdvCommand_SoundStopENV : AdvCommandBase {
    public AdvCommand_SoundStopENV(string[] rowStr) : base(rowStr) {}

    public float FadeFrame { get { return FloatParse(argc[1]); } }
  }
  
  public class AdvCommand_SoundPlayVoice : AdvCommandBase {
    public AdvCommand_SoundPlayVoice(string[] rowStr) : base(rowStr) {}

    public string VoiceFile { get { return argc[0]; } }
    public bool SystemVoiceFlag { get { return BoolParse(argc[1]); } }
    public int Volume { get { return IntParse(argc[2]); } }
    public bool CacheOnly { get { return BoolParse(argc[3]); } }
  }

  /// <summary>
  /// WaitFrame parses as a float so fractional waits are kept; NotCancelFlag is true only for a
  /// positive integer.
  /// </summary>
  public class AdvCommand_WaitFrame : AdvCommandBase {
    public AdvCommand_WaitFrame(string[] rowStr) : base(rowStr) {}

    public float WaitFrame { get { return FloatParse(argc[0]); } }
    public bool NotCancelFlag { get { return BoolParse(argc[1]); } }
  }

  public class AdvCommand_FadeControll : AdvCommandBase {
    public AdvCommand_FadeControll(string[] rowStr) : base(rowStr) {}

    public string AnimatorTrgName { get { return argc[0]; } }
    /// <summary>
    /// An empty column gives 1 here, while any other unparseable text still gives 0 through
    /// IntParse.
    /// </summary>
    public int CameraDepthNo { get { 
        if ( argc[1].CompareTo(string.Empty) == 0 ) {
          return 1;
        } 
        return IntParse(argc[1]);
      } 
    }
    /// <summary>
    /// An empty column gives 0, the same value IntParse would return.
    /// </summary>
    public int AnimationSpeedNo { get { 
        if ( argc[2].CompareTo(string.Empty) == 0 ) {
          return 0;
        } 
        return IntParse(argc[2]);
      } 
    }
    public bool NotSkipFlag { get { return BoolParse(argc[3]); } }
  }

  public class AdvCommand_EyeCatch : AdvCommandBase {
    public AdvCommand_EyeCatch(string[] rowStr) : base(rowStr) {}

    public int CharacterNo { get { return IntParse(argc[0]); } }
    public string MotionText { get { return argc[1]; } }
    public bool FadeIn { get { return BoolParse(argc[2]); } }
    public int EyeCatchNo { get { return IntParse(argc[3]); } }
    public string VoiceFile { get { return argc[4]; } }
    public bool SystemVoiceFlag { get { return BoolParse(argc[5]); } }
  }

  public class AdvCommand_TalkMessageWait : AdvCommandBase {
    public AdvCommand_TalkMessageWait(string[] rowStr) : base(rowStr) {}
  }
  
  public class AdvCommand_ShaderChange : AdvCommandBase {
    public AdvCommand_ShaderChange(string[] rowStr) : base(rowStr) {}
    
    public int ShaderNo { get { return IntParse(argc[0]); } }
  }
  
  public class AdvCommand_UiDispCtrl : AdvCommandBase {
    public AdvCommand_UiDispCtrl(string[] rowStr) : base(rowStr) {}

    public bool UiDispFlag { get { return BoolParse(argc[0]); } }
  }

  public class AdvCommand_UiBtnCtrl : AdvCommandBase {
    public AdvCommand_UiBtnCtrl(string[] rowStr) : base(rowStr) {}

    public bool SkipBtnFlag { get { return BoolParse(argc[0]); } }
    public bool AutoBtnFlag { get { return BoolParse(argc[1]); } }
  }

  /// <summary>
  /// AddUrl is returned as written in the column, with no parsing.
  /// </summary>
  public class AdvCommand_WebView : AdvCommandBase {
    public AdvCommand_WebView(string[] rowStr) : base(rowStr) {}

    public int WebId { get { return IntParse(argc[0]); } }
    public string AddUrl { get { return argc[1]; } }
  }

  /// <summary>
  /// ScriptJump compares LabelName with the requested name and stops on the first equal one.
  /// </summary>
  public class AdvCommand_CommandLabel : AdvCommandBase {
    public AdvCommand_CommandLabel(string[] rowStr) : base(rowStr) {}

    public string LabelName { get { return argc[0]; } }
  }

  public class AdvCommand_CommandJump : AdvCommandBase {
    public AdvCommand_CommandJump(string[] rowStr) : base(rowStr) {}

    public string JumpLabelName { get { return argc[0]; } }
  }

  /// <summary>
  /// Both operands stay as raw strings, and CheckTypes is parsed to an integer, 0 if empty.
  /// </summary>
  public class AdvCommand_CommandIF : AdvCommandBase {
    public AdvCommand_CommandIF(string[] rowStr) : base(rowStr) {}

    public string CheckParamA { get { return argc[0]; } }
    public int CheckTypes { get { return IntParse(argc[1]); } }
    public string CheckParamB { get { return argc[2]; } }
    public string JumpLabelName { get { return argc[3]; } }
  }

  /// <summary>
  /// Same shape as CommandIF: destination SetValueNo, two raw operands and an integer CalcTypes.
  /// </summary>
  public class AdvCommand_CommandVar : AdvCommandBase {
    public AdvCommand_CommandVar(string[] rowStr) : base(rowStr) {}

    public string SetValueNo { get { return argc[0]; } }
    public string CalcParamA { get { return argc[1]; } }
    public int CalcTypes { get { return IntParse(argc[2]); } }
    public string CalcParamB { get { return argc[3]; } }
  }

  /// <summary>
  /// Both bounds parse to 0 when their columns are empty.
  /// </summary>
  public class AdvCommand_CommandRand : AdvCommandBase {
    public AdvCommand_CommandRand(string[] rowStr) : base(rowStr) {}

    public string SetValueNo { get { return argc[0]; } }
    public int RangeMin { get { return IntParse(argc[1]); } }
    public int RangeMax { get { return IntParse(argc[2]); } }
  }

  public class AdvCommand_ItemShop : AdvCommandBase {
    public AdvCommand_ItemShop(string[] rowStr) : base(rowStr) {}

    public string SetValueNo { get { return argc[0]; } }
  }

  public class AdvCommand_EventCall : AdvCommandBase {
    public AdvCommand_EventCall(string[] rowStr) : base(rowStr) {}
    
    public int CallId { get { return IntParse(argc[0]); } }
    public int FirstCheckId { get { return IntParse(argc[1]); } }
  }
  public class AdvCommand_EventStart : AdvCommandBase {
    public AdvCommand_EventStart(string[] rowStr) : base(rowStr) {}
  }
  /// <summary>
  /// Three optional integers, each 0 when its column is empty or absent.
  /// </summary>
  public class AdvCommand_EventTerminate : AdvCommandBase {
    public AdvCommand_EventTerminate(string[] rowStr) : base(rowStr) {}
    
    public int ExtraParam1 { get { return IntParse(argc[0]); } }
    public int ExtraParam2 { get { return IntParse(argc[1]); } }
    public int ExtraParam3 { get { return IntParse(argc[2]); } }
  }
}

#endregion ADVスクリプト：各コマンド
