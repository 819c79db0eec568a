/*
 * Shows one script line on a UILabel in one of two ways: all at once under an alpha fade-in
 * (AlphaFade), or character by character on a timer. In VoiceSync mode the time per character
 * comes from the voice's play length. Init must run first; it binds AdvMain and takes both speeds
 * from the text-speed option. SetTextMessage then loads the text through AdvScript, resets timing
 * and logs the text id and voice pair. Update advances the reveal or fade each frame and reads
 * TouchFlag once. A tap after the text is complete clears the active state and stops voice and
 * character motion.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AdvTextLog {
  public bool IsSet;

  public int logTextId {get; private set;}
  public string logVoiceFile {get; private set;}

  public AdvTextLog(int text_id, string voice_file) {
    logTextId = text_id;
    logVoiceFile = voice_file;
  }
}

public class AdvTextMessage : MonoBehaviour {
  /// <summary>
  /// Marker value: Update replaces it with a measured per-character time once the voice reports a
  /// play time, and checks for it by exact equality.
  /// </summary>
  const float VoiceSycnModeWait = 9.999f;

  public NguiWidgetColorSetter alphaSetter;
  int alphaTarget;

  public float startTimer;
  public float timer;
  public float initoneDispFrame;
  public float oneDispFrame;

  public bool WaitOffFlag;
  public bool AutoNextMode;

  public bool debug_reset;

  ParamChange alphaRate = new ParamChange(ParamChange.CalcMode.Timer, 1f, 0f);

  public enum TextDispMode {
    None,
    AlphaFade,
    VoiceSync,
  }
  public TextDispMode textMode = TextDispMode.AlphaFade;

  public List<AdvTextLog> LogList = new List<AdvTextLog>();

  public string BaseText = "表示したいテキスト。\nテスト的に試しているがどうなることやら";
  public string DispText = string.Empty;

  public UILabel Label {get; set;}

  bool isTextPlaying { get { return ( BaseText.CompareTo(DispText) == 0 ) ? false : true; } }
  bool isActive { get; set; }
  /// <summary>
  /// WaitOffFlag forces false; otherwise a running fade keeps this true even after a tap has
  /// cleared isActive, so the fade-out finishes before the message counts as inactive.
  /// </summary>
  public bool IsActive { 
    get {
      if ( WaitOffFlag == true ) return false;

      if ( alphaRate.IsActive == true ) return true;

      return isActive;
    } 
  }
  public bool EndWait { get; private set; }
    
  public bool Pause { get; set; }
  public bool TouchFlag { get; set; }
  bool SetFrame {get; set;}
  
  AdvGameObject advGameObject { get { return advMain.advGameObject; } }
  AdvScript advScript { get { return advMain.advScript; } }
  AdvTextMessage advTextMessage { get { return advMain.advTextMessage; } }

  AdvMain advMain;

  bool isInit;
  public void Init(AdvMain adv_main) {
    if ( isInit == true ) return;
    advMain = adv_main;
    isInit = true;

    // Option 80 gives (100-80)/1000 = 0.02 s per character and a fade speed of 0.4; option 100
    // gives 0, which Update treats as showing the whole text at once.
    initoneDispFrame = (100f - SingletonMonoBehaviour<GameMain>.instance.option.TextSpeed) / 1000f;
    alphaRate.Speed = (100f - SingletonMonoBehaviour<GameMain>.instance.option.TextSpeed) / 50f;
  }

  public void SetTextMessage(int text_id, string voice_file) {
    string textMessage = advScript.GetText(text_id, 2);
    
    isActive = true;
    SetFrame = true;

    BaseText = textMessage;
    DispText = string.Empty;
    SetLabelText();

    // A positive startTimer delays the reveal, since Update returns while timer is below zero.
    timer = -startTimer;
    
    EndWait = false;

    oneDispFrame = initoneDispFrame;

    LogList.Add(new AdvTextLog(text_id, voice_file));

    if ( textMode == TextDispMode.AlphaFade ) {
      alphaTarget = 100;
      alphaRate.ResetTarget(0);
      alphaRate.UpdateParam(alphaTarget);
      alphaSetter.color.a = 0f;

      EndText();
    }

    if ( textMode == TextDispMode.VoiceSync ) {
      oneDispFrame = VoiceSycnModeWait;
    }
  }

  void Update() {
    if ( debug_reset == true ) {
      debug_reset = false;

      if ( LogList.Count > 0 ) {
        var last_log = LogList[ LogList.Count - 1 ];
        SetTextMessage(last_log.logTextId, last_log.logVoiceFile);
      }
    }

    if ( ( isActive == false && alphaRate.IsActive == false) || Pause == true ) return;

    if ( textMode == TextDispMode.VoiceSync && oneDispFrame == VoiceSycnModeWait ) {
      var play_time = SingletonMonoBehaviour<SoundPlayer>.instance.VoicePlayFrame;
      if ( play_time > 0 ) {
        // One extra slot past the text length: a 23-character line divides the play time by 24.
        var one_char_time = BaseText.Length + 1;
        if ( one_char_time <= 0 ) one_char_time = 1;
        oneDispFrame = play_time / one_char_time;
      }
    }

    // Read and cleared here so a tap acts on one frame only.
    bool tapFlag = TouchFlag;
    TouchFlag = false;

    if ( textMode == TextDispMode.AlphaFade && alphaRate.IsActive == true ) {
      if ( SetFrame == false && tapFlag != false ) {
        alphaRate.ResetTarget(alphaTarget);
      } else {
        alphaRate.UpdateParam();
      }

      int alpha = alphaRate.NowParamI;

      alphaSetter.color.a = (float)alpha / 100;

      return;
    }

    if ( isTextPlaying == false ) {
      EndWait = true;

      if ( SetFrame == false ) {
        if ( tapFlag == true ) {
          isActive = false;
          EndWait = false;

          advGameObject.advCharacter.ExMotionStop();
          KotodamaSound.StopVoice();

          if ( textMode == TextDispMode.AlphaFade ) {
            alphaTarget = 0;
            alphaRate.UpdateParam(alphaTarget);
          }
        }
      }

      return;
    }

    if ( advGameObject.talkController.IsActive ) return;
    
    if ( oneDispFrame == 0f ) {
      EndText();
    } else {
      timer += Time.deltaTime;
      if ( timer < 0 ) return;

      if ( SetFrame == false ) {
        if ( tapFlag == true ) {
          // Pushes the timer far enough that the computed length reaches BaseText.Length and
          // EndText runs.
          timer = (BaseText.Length + 1) * oneDispFrame;
        }
      }

      // With timer 0.1 and 0.02 per character, 5 characters are shown.
      var length = (int)(timer / oneDispFrame);
      if ( BaseText.Length <= length ) {
        EndText();
      } else {
        DispText = BaseText.Substring(0, length);
      }
    }

    SetLabelText();
  }

  public void EndText() {
    DispText = BaseText;
    SetLabelText();
  }

  void SetLabelText() {
    if (Label) {
        Label.text = DispText;
    }

    SetFrame = false;
  }
}
