/*
 * Runs a scripted story scene as a Unity component. Each script line arrives from AdvScript as a
 * string array, is classified through AdvCommandBase, and is dispatched in ScriptCommandPlay to
 * the text, visual, character and sound systems. Start waits for the script to load, seeds two
 * script variables, then runs commands back to back until one returns false. After that, Update
 * executes at most one command per frame, and only when no gate holds it back: play mode, active
 * visuals, loading, effect preload, the wait timer or a pending window close. A small integer
 * array is the script's variable store, read and written by the IF, VAR and RAND commands and by
 * choice callbacks. An eye-catch command sends a clear request, and its response is kept for the
 * reward window that EventTerminate opens with EndAdv as its callback.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brinotor;
using UnityEngine;

/// <summary>
/// ADVメインスクリプト
/// </summary>
[RequireComponent(typeof(AdvGameObject))]
[RequireComponent(typeof(AdvScript))]
[RequireComponent(typeof(AdvTextMessage))]
public class AdvMain : MonoBehaviour
{
    /// <summary>
    /// ADV変数リスト通常
    /// </summary>
    private const int VALUE_LIST_MAX = 17; 

    /// <summary>
    /// Stays false until Start has finished its initial run of commands; Update does nothing before
    /// then.
    /// </summary>
    public bool isStart = false;

    /// <summary>
    /// ストーリークリア送信中か。
    /// </summary>
    private bool sendHttp = false;

    /// <summary>
    /// ADV終わったか
    /// </summary>
    private bool endAdv = false;

    /// <summary>
    /// スクリプトスクリプトコントロール
    /// </summary>
    [HideInInspector]
    public AdvScript advScript = null;

    /// <summary>
    /// スクリプトスクリプトテキスト系
    /// </summary>
    [HideInInspector]
    public AdvTextMessage advTextMessage = null;

    /// <summary>
    /// ビジュアルコントローラー
    /// </summary>
    [HideInInspector]
    public AdvGameObject advGameObject = null;

    /// <summary> 規定値 1秒  </summary>
    public float AutoWaitTime = 1f;

    /// <summary> 規定値 3秒 </summary>
    public float AutoWaitTimeNoVoice = 3f;

    public int auto_click_rate = 100;

    /// <summary>
    /// autoボタンでのテキスト送り待ち時間秒
    /// </summary>
    private float GetAutoWaitTime
    {
        get
        {
            // With voice playback enabled the auto-advance delay is AutoWaitTime (1 s by default),
            // otherwise AutoWaitTimeNoVoice (3 s by default), so lines without voice stay up
            // longer unless the inspector values are changed.
            return advScript.VoicePlayEnable ? AutoWaitTime : AutoWaitTimeNoVoice;
        }
    }

    /// <summary> スクリプトで使う変数用 </summary>
    public int[]         ScriptValue       = new int[VALUE_LIST_MAX];

    /// <summary> スクリプトから変数の値を取得 </summary>
    public int GetCommand2Value( string param )
    {
        // Arguments containing "VALUE" name a variable slot, and anything else is read as a
        // literal number, so "@VALUE15@" reads slot 15 while "15" yields the number 15.
        if ( param.IndexOf("VALUE") >= 0 )
        {
            // スクリプトで使う変数用
            string para_str = param.Replace( "VALUE", string.Empty );
            // Stripping both markers leaves only the digits, e.g. "@VALUE15@" becomes "15";
            // int.Parse throws FormatException if anything non-numeric remains.
            para_str = para_str.Replace( "@", string.Empty );
            int para_id_val = int.Parse( para_str );
            // Only slots 1 through VALUE_LIST_MAX - 1 (16) pass this check, so index 0 of
            // ScriptValue is never read or written through these methods.
            if ( ( 0 < para_id_val ) && ( para_id_val < VALUE_LIST_MAX ) )
            {//変数
                return ScriptValue[ para_id_val ];
            }
            else
            {
                Debug.LogError("スクリプトエラー：ありえない変数名が指定されました:" + param );
                // An out-of-range slot logs an error and evaluates to -1 instead of throwing, so
                // the command that asked for it still runs.
                return -1;
            }
        }
        else
        {
            // Literal path: int.Parse throws on text that is not a whole number, so a malformed
            // operand aborts the command that uses it.
            return int.Parse( param );
        }
    }

    /// <summary> スクリプトから変数へ値を設定 </summary>
    public void SetCommand2Value( string param , int value_param )
    {
        // Only named slots can be written; a literal given as the target is logged as an error and
        // the value is dropped.
        if ( param.IndexOf("VALUE") >= 0 )
        {
            // スクリプトで使う変数用
            string para_str = param.Replace( "VALUE", string.Empty );
            para_str = para_str.Replace( "@", string.Empty );
            // Same parsing as GetCommand2Value, so "@VALUE3@" resolves to slot 3 and non-numeric
            // leftovers throw.
            int para_id_val = int.Parse( para_str );
            if ( ( 0 < para_id_val ) && ( para_id_val < VALUE_LIST_MAX ) )
            {//変数
                ScriptValue[ para_id_val ] = value_param;
            }
            else
            {
                // A slot outside 1 to 16 is logged and ScriptValue is left unchanged.
                Debug.LogError("スクリプトエラー：変数名が間違っています:" + param );
            }
        }
        else
        {
            Debug.LogError("スクリプトエラー：変数名が間違っています:" + param );
        }
    }

    /// <summary> advが終了することを教える </summary>
    void EndAdv()
    {
        // The flag makes this one-shot, so a repeated callback from the reward window cannot call
        // ReturnScene twice.
        if (endAdv) return;
        endAdv = true;
        // Hands control to the scene transition object held by GameMain; because endAdv is already
        // true, Update no longer steps the script while that transition runs.
        SingletonMonoBehaviour<GameMain>.instance.toAdv.ReturnScene();
    }

    /// <summary>
    /// ストーリークリアを送信
    /// </summary>
    private void SendClear()
    {
        // A story already marked cleared is not sent again. No response arrives, and storyRecvData
        // keeps whatever it held, which is null unless an earlier send completed.
        if (advScript.IsClearFlag)
        {
            Debug.Log("===== ストーリークリア・既読なので未送信 =====ID=" + advScript.storyId);
        }
        else
        {
            // Setting sendHttp makes Update return early until OnFinish clears it, so the script
            // is not stepped further from Update before the response is stored.
            sendHttp = true;
            Debug.Log("===== ストーリークリア送信 =====ID=" + advScript.storyId);
            SceneChangeAdv ai = SingletonMonoBehaviour<GameMain>.instance.toAdv;
            TutorialSystem.TutorialStepUpdateCheck(GameScene.adv);
            // ToList copies the current variables into a new list at send time, so the request
            // carries the values as they stand at this command; OnFinish is the completion
            // callback.
            KotodamaHttpAccessor.story_Clear( ai.AdvStoryId , ai.WorkEventId , ScriptValue.ToList< int >() , OnFinish );
        }
    }

    /// <summary>
    /// ストーリークリア送信後受信処理
    /// </summary>
    /// <param name="recvData">受信データ</param>
    /// <returns></returns>
    int OnFinish( HttpRecvData_story_Clear recvData )
    {
        Debug.Log("===== ストーリークリア受信 =====");
        // Clearing the flag lets Update resume stepping the script on its next call.
        sendHttp = false;

        // Kept for EventTerminate, which passes it to RewardOpen when the reward window opens.
        storyRecvData = recvData;
        
        return 0;
    }

    /// <summary>
    /// ストーリークリア送信受信データ保管
    /// </summary>
    private HttpRecvData_story_Clear  storyRecvData;

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        // Without player status the component removes itself before looking up its siblings.
        // Destroy(this) removes only this component, not the GameObject, and the return skips
        // every Init call.
        if (KotodamaCommon.myStatus == null)
        {
            GameObject.Destroy(this);
            return;
        }
        KotodamaEffect.SceneInit();

        // The RequireComponent attributes on the class guarantee all three components exist on the
        // same GameObject, so these lookups find them.
        advScript       = transform.GetComponent<AdvScript>();
        advTextMessage  = transform.GetComponent<AdvTextMessage>();
        advGameObject   = transform.GetComponent<AdvGameObject>();

        // Each helper gets a reference to this controller; they are initialized in the fixed order
        // script, text, visuals.
        advScript.Init( this );
        advTextMessage.Init( this );
        advGameObject.Init( this );
    }

    /// <summary>
    /// スクリプトストリームから１行読み込み
    /// </summary>
    IEnumerator Start()
    {
        Debug.Log( "1advScript.IsLoading"+advScript.IsLoading);

        // Polls once per frame until the script has loaded; yield return 0 only waits a frame.
        while ( advScript.IsLoading )
        {
            Debug.Log( "2advScript.IsLoading"+advScript.IsLoading);
            yield return 0;
        }

        //変数スタート値設定
        SetCommand2Value( "@VALUE15@" , advScript.workId );           //作品番号
        // Slots 15 and 16 are filled from the script's workId and workDate before any command
        // runs, so IF and VAR commands can read them as "@VALUE15@" and "@VALUE16@".
        SetCommand2Value( "@VALUE16@" , advScript.workDate );         //魔法時計

        //最初は飛ばす
        while ( ScriptCommandPlay( advScript.ScriptStep() ) );

        // The loop above executed commands in this single frame until ScriptCommandPlay returned
        // false. That happens at the end of the stream, on an EventStart or EventTerminate line,
        // or on an EventCall that is taken; only then may Update run the script.
        isStart = true;

        Debug.Log( "3advScript.IsLoading" + advScript.IsLoading );
    }

    /// <summary>
    /// 状態ごとの更新
    /// </summary>
    void Update()
    {
        // Gates in order: nothing runs before Start finishes, after EndAdv, or while a clear
        // request is waiting for its response.
        if (isStart == false) return;
        if (endAdv) return;
        if (sendHttp) return;

        // TouchUp is this frame's tap; the local copy may be overridden below without changing the
        // controller.
        bool touchFlag = SingletonMonoBehaviour<Controller>.instance.TouchUp;

        //autoはして無いけど時間があると入ってしまうため
        if(advGameObject.advPlaymode != AdvGameObject.AdvPlayMode.Auto )
        {
            //オートしてない時は毎フレーム初期化
            AutoWait = GetAutoWaitTime;
        }
        //モードが変わったら、ボタンをOFFにする
        if( oldMode != advGameObject.advPlaymode )
        {
            // Remembering the mode and dropping the touch on a change keeps the tap that switched
            // modes from also advancing the text.
            oldMode = advGameObject.advPlaymode;
            touchFlag = false;
        }

        // In Close and Log modes the script is frozen. Only in Close does a tap call
        // ButtonCloseFlag(false), and the method returns before any timer or command runs.
        if( advGameObject.advPlaymode == AdvGameObject.AdvPlayMode.Close ||
            advGameObject.advPlaymode == AdvGameObject.AdvPlayMode.Log )
        {
            //ログ待ち
            if( advGameObject.advPlaymode == AdvGameObject.AdvPlayMode.Close )
            {
                //クローズボタンが押されたら
                if( touchFlag )
                {
                    advGameObject.ButtonCloseFlag(false);
                }
            }
            return;
        }
        else if( advGameObject.advPlaymode == AdvGameObject.AdvPlayMode.Skip )
        {
            // Skip mode forces both the text component's flag and the local tap every frame, so
            // text advances at once and cancellable waits end immediately.
            advTextMessage.TouchFlag = true;

            touchFlag = true;
        }
        else if( advGameObject.advPlaymode == AdvGameObject.AdvPlayMode.Auto )
        {
            // Once the awaited voice has actually started, the wait flag is cleared and the timer
            // reset; the countdown below then begins only after that voice has stopped.
            if ( advScript.VoicePlayWait && SingletonMonoBehaviour<SoundPlayer>.instance.IsActiveVoice )
            {
                advScript.VoicePlayWait = false;
                AutoWait = GetAutoWaitTime;
            }

            //ボイスが鳴ってなくてwait終わっていたら
            if( advTextMessage.EndWait && !SingletonMonoBehaviour<SoundPlayer>.instance.IsActiveVoice && !advScript.VoicePlayWait )
            {
                // Counts down in seconds only while the text has finished and no voice plays; with
                // the 1 s default at 60 fps the line advances about 60 frames after the voice
                // ends.
                AutoWait -= Time.deltaTime;
                //TypeフラグがAlphaFadeの時はオート時にスキップ
                if(
                    advTextMessage.textMode == AdvTextMessage.TextDispMode.AlphaFade &&
                    advScript.VoicePlayEnable == true
                  )
                {
                    // Forcing zero makes AlphaFade text advance as soon as text and voice have
                    // finished, whenever voice playback is enabled.
                    AutoWait = 0;
                }
                if( AutoWait <= 0 )
                {
                    // Triggers the advance as if tapped and rearms the timer for the next line.
                    advTextMessage.TouchFlag = true;
                    AutoWait = GetAutoWaitTime;
                }
            }
            else
            {
                // While text is still displaying or a voice is pending, a real tap still advances
                // and the timer is held at its full value.
                advTextMessage.TouchFlag = touchFlag;
                AutoWait = GetAutoWaitTime;
            }
        }
        else
        {
            //独白でかつ自動送り
            if( MonologueAutoPlayTime > 0 )
            {
                // Counts down by Time.deltaTime and fires once when it crosses zero, after which
                // it stays at or below zero until a command sets it again. Monologue and
                // NextStoryMessage set it; TalkMessage zeroes it.
                MonologueAutoPlayTime -= Time.deltaTime;
                if( MonologueAutoPlayTime <= 0 )
                {
                    advTextMessage.TouchFlag = true;
                }
            }
        }

        //エフェクトロード中、エイソーン状態チェック中
        if( advGameObject.IsActive )
        {
            // While the visuals report activity the script does not step, although the mode
            // handling above has already run this frame.
            return;
        }

        //スクリプトのFSM系
        if( advScript.IsLoading )
        {
             //まだロードが終わってないので終わるまで待つ
            return;
        }

        // Peeks at the next line without consuming it; only a ClearObj line is held until effect
        // loading has finished.
        if( ScriptCommandCheckEffectLoad( advScript.ScriptNextGet() ) )
        {
            //まだエフェクトロード終わってないので終わるまで待つ
            if( advGameObject.IsEffectLoading )
            {
                return;
            }
        }

        // A WaitFrame command parks the script here. The frame that ends the wait still returns,
        // so the next command runs one frame later; e.g. a wait of 0.5 at 60 fps lasts about 30
        // frames.
        if( ScriptWait > 0 )
        {
            //入力すれば待ち終了
            if (touchFlag && !ScriptWaitNotCancelFlag )
            {
                // A tap, or the tap that Skip mode forces, ends the wait at once unless the
                // command marked it not cancellable.
                ScriptWait = 0;
            }
            else
            {
                //スクリプトの処理待ち時間中
                ScriptWait -= Time.deltaTime;
            }
            return;
        }

        //OFF待ち状態になっているなら次がメッセージ系じゃなければOFFに出来る
        if( advTextMessage.WaitOffFlag && ScriptCommandCheckTalk( advScript.ScriptNextGet() ) )
        { 
            //一応OFF
            advTextMessage.WaitOffFlag = false;
            // With WaitOffFlag set and a talk-type line next, this frame only clears the flag and
            // that line runs on the next frame. If the next line is not talk-type, the flag stays
            // set and stepping goes on as usual.
            return;
        }

        //ここはスキップ中は無効
        ScriptCommandPlay( advScript.ScriptStep() );
    }

    /// <summary>
    /// 前回のスクリプトモード
    /// </summary>
    private AdvGameObject.AdvPlayMode oldMode;

    /// <summary>
    /// advからSoundPlayerを叩く処理
    /// </summary>
    /// <param name="voice_file">ボイスファイル名</param>
    /// <param name="volume">ボリューム</param>
    public void AdvPlayVoice( string voice_file , int volume = -1 )
    {
        // An empty name or "0" means no voice, so nothing is played.
        if( string.Compare( voice_file , string.Empty ) == 0 ) return;
        if( string.Compare( voice_file , "0" ) == 0 ) return;

        //スキップで再生してないものを止める必要がないので止めない
        if( advGameObject.advPlaymode != AdvGameObject.AdvPlayMode.Skip )
        {
            // In Skip mode no voice is started at all; otherwise the default -1 plays at volume
            // 100 and any other value is passed through unchanged.
            if( volume == -1 )
            {
                SingletonMonoBehaviour<SoundPlayer>.instance.playVoice( KotodamaCommon.VoiceFileName( voice_file ) , 100 );
            }
            else
            {
                SingletonMonoBehaviour<SoundPlayer>.instance.playVoice( KotodamaCommon.VoiceFileName( voice_file ) , volume );
            }
        }
    }

    /// <summary>
    /// ADVのスクリプトは何行読んだ時点で足りないデータをロードすることになり
    /// 要望によってはわちゃわちゃするので次のスクリプトをロードしておき、読む必要がある
    /// エフェクトがあるかどうかだけ先読みチェック
    /// </summary>
    bool ScriptCommandCheckEffectLoad( string[] strs )
    {
        // Null means there is no next line, and that never waits for effect loading.
        if( strs == null )
        {
            return false;
        }

        // Only the base parse is needed here to read the command type; the typed command object is
        // built later in ScriptCommandPlay.
        AdvCommandBase adv_command_base = new AdvCommandBase( strs );

        Debug.Log(adv_command_base.ScriptId + ":ScriptCommandCheckEffectLoad:" + adv_command_base.CommandType);

        switch( adv_command_base.CommandType )
        {
        // ClearObj is the only type that reports needing effect loading to finish; every other
        // type, including PlayObj, returns false.
        case ScriptCommand.ClearObj:
            return true;
        }
        return false;
    }

    /// <summary>
    /// 選択肢が選択された際の返答格納処理
    /// </summary>
    /// <param name="displist_index">返ってきた選択肢</param>
    public void ChoiceEndDelegate( string target_string , int param )
    {
        // Choice, touch-choice and system windows call back here with a target variable and the
        // chosen value. For example, ("@VALUE3@", 2) stores 2 in slot 3, while a literal target is
        // logged and ignored.
        SetCommand2Value( target_string , param );
    }

    /// <summary>
    /// 毎フレーム更新
    /// </summary>
    /// <returns></returns>
    private bool ScriptCommandPlay( string[] strs )
    {
        // The result only matters to Start's loop, where false stops the run; null marks the end
        // of the script. Update ignores the return value.
        if( strs == null )
        {
            return false;
        }

        AdvCommandBase adv_command_base = new AdvCommandBase( strs );

        Debug.Log(adv_command_base.ScriptId + ":ScriptCommandPlay:" + adv_command_base.CommandType);

        switch( adv_command_base.CommandType )
        {
            case ScriptCommand.TalkMessage:
            {
                AdvCommand_TalkMessage data_obj = new AdvCommand_TalkMessage( strs );
                //会話のデータ表示
                AdvGameObject.TalkWondowAnim anim_type = AdvGameObject.TalkWondowAnim.NormalUnder_Start;
                // DispPos 1 opens the window at the top and 2 in the center; 3 and any other value
                // open it at the bottom.
                switch ( data_obj.DispPos )
                {
                    case 1: //上
                        anim_type = AdvGameObject.TalkWondowAnim.NormalTop_Start;
                        break;
                    case 2: //中
                        anim_type = AdvGameObject.TalkWondowAnim.NormalCenter_Start;
                        break;
                    case 3: //下
                        anim_type = AdvGameObject.TalkWondowAnim.NormalUnder_Start;
                        break;
                    default:
                        anim_type = AdvGameObject.TalkWondowAnim.NormalUnder_Start;
                        break;
                }
                // The text id may be a literal or a variable reference, so the line shown can come
                // from a value the script computed or a choice stored.
                int text_value_id = GetCommand2Value( data_obj.TextValueId );
                advGameObject.TalkWindow( anim_type , text_value_id , advScript.AdvVoiceFileConvert( data_obj.VoiceFile, data_obj.SystemVoiceFlag ) );
                //ADVボイス再生
                SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();
                // The previous voice has just been stopped. With no motion text the voice plays
                // directly; otherwise the character motion is tried first, and Skip mode applies
                // the motion without voice.
                if ( string.Compare( data_obj.MotionText, string.Empty ) == 0 )
                {
                    AdvPlayVoice( advScript.AdvVoiceFileConvert( data_obj.VoiceFile, data_obj.SystemVoiceFlag ) );
                }
                else if( advGameObject.advPlaymode != AdvGameObject.AdvPlayMode.Skip )
                {
                    //キャラクターが準備できていないと無効
                    if( !advCharacter.ExMotionSet( data_obj.MotionText, advScript.AdvVoiceFileConvert( data_obj.VoiceFile, data_obj.SystemVoiceFlag ) ) )
                    {
                        // When ExMotionSet returns false, the voice is played directly instead, so
                        // the line keeps its voice without the motion.
                        AdvPlayVoice( advScript.AdvVoiceFileConvert( data_obj.VoiceFile, data_obj.SystemVoiceFlag ) );
                    }
                }
                else
                {
                    //キャラクターが準備できていないと無効    音声はスキップ出来ないから不要
                    //ただし口パク
                    advCharacter.ExMotionSet( data_obj.MotionText , string.Empty );
                }

                // WaitOffFlag is copied from the command. Zeroing MonologueAutoPlayTime and
                // AutoNextMode cancels any auto-advance left from an earlier Monologue or
                // NextStoryMessage.
                advTextMessage.WaitOffFlag = data_obj.WaitOffFlag;
                MonologueAutoPlayTime = 0;
                advTextMessage.AutoNextMode = false;
            }
            break;
            case ScriptCommand.SelectMessage:
            {
                AdvCommand_SelectMessage data_obj = new AdvCommand_SelectMessage( strs );
                // The selected value arrives later through ChoiceEndDelegate, which writes it into
                // the named variable.
                advGameObject.ChoiceOpen( data_obj , ChoiceEndDelegate );
            }
            break;
            case ScriptCommand.TouchSelect:
            {
                AdvCommand_TouchSelect data_obj = new AdvCommand_TouchSelect( strs );
                advGameObject.TouchChoiceOpen( data_obj , ChoiceEndDelegate );
            }
            break;
            case ScriptCommand.SystemMessage:
            {
                AdvCommand_SystemMessage data_obj = new AdvCommand_SystemMessage( strs );
                advGameObject.SystemWindowOpen( data_obj , ChoiceEndDelegate );
            }
            break;
            case ScriptCommand.Monologue:
            {
                AdvCommand_Monologue data_obj = new AdvCommand_Monologue( strs );
                AdvGameObject.TalkWondowAnim anim_type = AdvGameObject.TalkWondowAnim.Thinking_Start;
                // Monologue uses the Thinking animation and, unlike TalkMessage, does not stop a
                // running voice before playing its own.
                advGameObject.TalkWindow( anim_type , data_obj.TextId , advScript.AdvVoiceFileConvert( data_obj.VoiceFile, data_obj.SystemVoiceFlag ) );
                //ADVボイス再生
                AdvPlayVoice( advScript.AdvVoiceFileConvert( data_obj.VoiceFile, data_obj.SystemVoiceFlag ) );
                advTextMessage.WaitOffFlag = data_obj.WaitOffFlag;
                // A positive AutoNextFrame arms the countdown that Update runs in the normal play
                // mode; zero or less leaves auto-advance off.
                MonologueAutoPlayTime = data_obj.AutoNextFrame;
                advTextMessage.AutoNextMode = (data_obj.AutoNextFrame>0)?true:false;
            }
            break;
            case ScriptCommand.NextStoryMessage:
            {
                AdvCommand_NextStoryMessage data_obj = new AdvCommand_NextStoryMessage( strs );
                AdvGameObject.TalkWondowAnim anim_type = AdvGameObject.TalkWondowAnim.Trailer_Start;
                // Works like Monologue but with the Trailer window animation.
                advGameObject.TalkWindow( anim_type , data_obj.TextId , advScript.AdvVoiceFileConvert( data_obj.VoiceFile, data_obj.SystemVoiceFlag ) );
                //ADVボイス再生
                AdvPlayVoice( advScript.AdvVoiceFileConvert( data_obj.VoiceFile, data_obj.SystemVoiceFlag ) );
                advTextMessage.WaitOffFlag = data_obj.WaitOffFlag;
                MonologueAutoPlayTime = data_obj.AutoNextFrame;
                advTextMessage.AutoNextMode = (data_obj.AutoNextFrame>0)?true:false;
            }
            break;
            case ScriptCommand.NextStoryClose:
            {
                // NextStoryClose and CloseTalk both only close the talk window.
                advGameObject.CloseTalkWindow();
            }
            break;
            case ScriptCommand.CloseTalk:
            {
                advGameObject.CloseTalkWindow();
            }
            break;
            case ScriptCommand.EnterCharacter:
            {
                AdvCommand_EnterCharacter data_object = new AdvCommand_EnterCharacter( strs );
                advGameObject.EnterCharacter( data_object.CharacterNo , data_object.MotionText , data_object.FadeIn );
            }
            break;
            case ScriptCommand.ExitCharacter:
            {
                AdvCommand_ExitCharacter data_object = new AdvCommand_ExitCharacter( strs );
                // The exit motion is applied before the fade-out starts.
                advCharacter.ExMotionSet( data_object.MotionText , string.Empty );
                advGameObject.ExitCharacter( data_object.FadeOut );
            }
            break;
            case ScriptCommand.BGSetting:
            {
                AdvCommand_BGSetting data_object = new AdvCommand_BGSetting( strs );
                advGameObject.BGSetting( data_object.BgId );
            }
            break;
            case ScriptCommand.PlayObj:
            {
                AdvCommand_PlayObj data_object = new AdvCommand_PlayObj( strs );
                advGameObject.EffectPlay( data_object );
            }
            break;
            case ScriptCommand.PlayObjExtra:
            {
                AdvCommand_PlayObjExtra data_object = new AdvCommand_PlayObjExtra( strs );
                advGameObject.EffectPlayExtra( data_object );
            }
            break;
            case ScriptCommand.ClearObj:
            {
                AdvCommand_ClearObj data_object = new AdvCommand_ClearObj( strs );
                // Stops the effect numbered EffectSystemNo; Update holds this line back until
                // effect loading has ended.
                advGameObject.EffectStop( data_object.EffectSystemNo );
            }
            break;
            case ScriptCommand.TitleDisp:
            {
                AdvCommand_TitleDisp data_object = new AdvCommand_TitleDisp( strs );
                advGameObject.TitlePlay( data_object.TitleId );
            }
            break;
            case ScriptCommand.DressSetChange:
            {
                AdvCommand_DressSetChange data_object = new AdvCommand_DressSetChange( strs );
                advCharacter.SetDressChangenotActive( data_object.CharacterNo , data_object.DressSetId );
            }
            break;
            case ScriptCommand.PlayMotion:
            {
                AdvCommand_PlayMotion data_object = new AdvCommand_PlayMotion( strs );
                advCharacter.ExMotionSet( data_object.MotionText , string.Empty );
            }
            break;
            case ScriptCommand.PlayMovie:
            {
                //演出ムービー再生
                KotodamaMovie.MovieOP();
            }
            break;
            // StaffRoll performs nothing and lets the script continue.
            case ScriptCommand.StaffRoll:
            {
            }
            break;
            case ScriptCommand.ShakeScreen:
            {
                AdvCommand_ShakeScreen data_object = new AdvCommand_ShakeScreen( strs );
                advGameObject.ShakeScreen( data_object.ShakeType , data_object.ShakePower , data_object.ShakeFrame );
            }
            break;
            case ScriptCommand.SoundPlaySE:
            {
                AdvCommand_SoundPlaySE data_object = new AdvCommand_SoundPlaySE( strs );
                SingletonMonoBehaviour<SoundPlayer>.instance.playSE( KotodamaCommon.SeFileName( data_object.SeId ) , data_object.Volume );
            }
            break;
            case ScriptCommand.SoundPlaySEDucking:
            {
                AdvCommand_SoundPlaySE data_object = new AdvCommand_SoundPlaySE( strs );
                SingletonMonoBehaviour<SoundPlayer>.instance.playSEDuckingBGM( KotodamaCommon.SeFileName( data_object.SeId ) , data_object.Volume );
            }
            break;
            case ScriptCommand.SoundPlayBGM:
            {
                AdvCommand_SoundPlayBGM data_object = new AdvCommand_SoundPlayBGM( strs );
                KotodamaSound.PlayBGM( data_object.BgmId );
                // The new BGM's volume then fades from StartVolume to EndVolume over FadeFrame.
                SingletonMonoBehaviour<SoundPlayer>.instance.volumeBGM( data_object.StartVolume , data_object.EndVolume , data_object.FadeFrame );
            }
            break;
            case ScriptCommand.SoundVolumeBGM:
            {
                AdvCommand_SoundVolumeBGM data_object = new AdvCommand_SoundVolumeBGM( strs );
                SingletonMonoBehaviour<SoundPlayer>.instance.volumeBGM( data_object.EndVolume , data_object.FadeFrame );
            }
            break;
            case ScriptCommand.SoundStopBGM:
            {
                AdvCommand_SoundStopBGM data_object = new AdvCommand_SoundStopBGM( strs );
                SingletonMonoBehaviour<SoundPlayer>.instance.stopBGM( data_object.FadeFrame );
            }
            break;
            case ScriptCommand.SoundPlayENV:
            {
                AdvCommand_SoundPlayENV data_object = new AdvCommand_SoundPlayENV( strs );
                SingletonMonoBehaviour<SoundPlayer>.instance.playEnv( KotodamaCommon.EnvFileName( data_object.EnvId ) , data_object.StartVolume , data_object.EndVolume , data_object.FadeFrame );
            }
            break;
            case ScriptCommand.SoundVolumeEnv:
            {
                AdvCommand_SoundVolumeEnv data_object = new AdvCommand_SoundVolumeEnv( strs );
                SingletonMonoBehaviour<SoundPlayer>.instance.volumeEnv( data_object.EndVolume , data_object.FadeFrame );
            }
            break;
            case ScriptCommand.SoundStopENV:
            {
                AdvCommand_SoundStopENV data_object = new AdvCommand_SoundStopENV( strs );
                SingletonMonoBehaviour<SoundPlayer>.instance.stopEnv( data_object.FadeFrame );
            }
            break;
            case ScriptCommand.SoundPlayVoice:
            {
                AdvCommand_SoundPlayVoice data_object = new AdvCommand_SoundPlayVoice( strs );
                //ボイスだけ鳴らすか
                if( data_object.CacheOnly )
                {
                    // CacheOnly requests an asynchronous load of the voice resource at normal
                    // cache level without playing it, so it is loaded ahead of a later playback.
                    string vdata = advScript.AdvVoiceFileConvert( data_object.VoiceFile, data_object.SystemVoiceFlag );
                    SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync( KotodamaCommon.VoiceFileName( vdata ) , CacheLevel.Normal );
                }
                else
                {
                    // Otherwise plays through AdvPlayVoice, which still plays nothing in Skip mode
                    // and treats -1 as volume 100.
                    AdvPlayVoice( advScript.AdvVoiceFileConvert( data_object.VoiceFile, data_object.SystemVoiceFlag ) , data_object.Volume );
                }
            }
            break;
            case ScriptCommand.WaitFrame:
            {
                AdvCommand_WaitFrame data_object = new AdvCommand_WaitFrame( strs );
                // Update decrements ScriptWait by Time.deltaTime, so there the value counts down
                // in seconds.
                ScriptWait = data_object.WaitFrame;
                ScriptWaitNotCancelFlag = data_object.NotCancelFlag;
            }
            break;
            case ScriptCommand.FadeControll:
            {
                AdvCommand_FadeControll data_object = new AdvCommand_FadeControll( strs );
                advGameObject.SetFadeControll( data_object.AnimatorTrgName , data_object.CameraDepthNo , data_object.AnimationSpeedNo , data_object.NotSkipFlag );
            }
            break;
            case ScriptCommand.EyeCatch:
            {
                AdvCommand_EyeCatch data_object = new AdvCommand_EyeCatch( strs );
                //他イベント系読み込み
                SendClear();

                // SendClear has just run, so the clear request goes out at the eye catch, and
                // Update pauses until the response arrives.
                SingletonMonoBehaviour<SoundPlayer>.instance.stopVoice();
                // When EnterCharacter returns false, the motion and voice are applied to the
                // character already shown.
                if ( !advCharacter.EnterCharacter( data_object.CharacterNo, data_object.MotionText, advScript.AdvVoiceFileConvert( data_object.VoiceFile, data_object.SystemVoiceFlag ) ) )
                {
                    advCharacter.ExMotionSet( data_object.MotionText, advScript.AdvVoiceFileConvert( data_object.VoiceFile, data_object.SystemVoiceFlag ) );
                }
                //なじませるか
                if( data_object.FadeIn )
                {
                    // With FadeIn the fade is set to FadeWait and then FadeIn, in that order;
                    // otherwise only Wait is set.
                    advGameObject.SetCharacterFade( AdvGameObject.CharacterFade.FadeWait );
                    advGameObject.SetCharacterFade( AdvGameObject.CharacterFade.FadeIn );
                }
                else
                {
                    advGameObject.SetCharacterFade( AdvGameObject.CharacterFade.Wait );
                }
                advGameObject.EyeCatchPlay( data_object.EyeCatchNo );
                // Skip and Auto buttons are switched off once the eye catch has started.
                advGameObject.ButtonSkipFlag( false );
                advGameObject.ButtonAutoFlag( false );

            }
            break;
            case ScriptCommand.TalkMessageWait:
            {
                // Clears a pending WaitOffFlag so Update does not hold the next talk line back for
                // a frame.
                advTextMessage.WaitOffFlag = false;
            }
            break;
            case ScriptCommand.ShaderChange:
            {
                AdvCommand_ShaderChange data_object = new AdvCommand_ShaderChange( strs );
                advGameObject.kotodamaBG.shaderSetting.ShaderSettingChange( data_object.ShaderNo );
            }
            break;
            case ScriptCommand.UiDispCtrl:
            {
                AdvCommand_UiDispCtrl data_object = new AdvCommand_UiDispCtrl( strs );
                advGameObject.UiButtonDisp( data_object.UiDispFlag );
            }
            break;
            case ScriptCommand.UiBtnCtrl:
            {
                AdvCommand_UiBtnCtrl data_object = new AdvCommand_UiBtnCtrl( strs );
                advGameObject.ButtonSkipFlag( data_object.SkipBtnFlag );
                advGameObject.ButtonAutoFlag( data_object.AutoBtnFlag );
                // Clears any pending touch so a tap from before the button change does not advance
                // the text.
                advTextMessage.TouchFlag = false;
            }
            break;
            case ScriptCommand.WebView:
            {
                AdvCommand_WebView data_object = new AdvCommand_WebView( strs );
                advGameObject.WebViewOpen( data_object );
            }
            break;
            case ScriptCommand.CommandJump:
            {
                AdvCommand_CommandJump data_object = new AdvCommand_CommandJump( strs );
                // Moves the script position to the label; the next step reads from there.
                advScript.ScriptJump( data_object.JumpLabelName );
            }
            break;
            case ScriptCommand.CommandIF:
            {
                AdvCommand_CommandIF data_object = new AdvCommand_CommandIF( strs );

                // Both operands pass through GetCommand2Value, so each may be a literal or a
                // variable.
                int val_1 = GetCommand2Value( data_object.CheckParamA );
                int val_2 = GetCommand2Value( data_object.CheckParamB );
                bool check_success = false;

                // An unknown CheckTypes leaves check_success false, so no jump happens.
                switch ( data_object.CheckTypes )
                {
                case 1: //a == b
                    if ( val_1 == val_2 ) check_success = true;
                    break;
                case 2: // a != b
                    if ( val_1 != val_2 ) check_success = true;
                    break;
                case 3: // a < b
                    if ( val_1 < val_2 ) check_success = true;
                    break;
                case 4: // a > b
                    if ( val_1 > val_2 ) check_success = true;
                    break;
                case 5: // a <= b
                    if ( val_1 <= val_2 ) check_success = true;
                    break;
                case 6: // a >= b
                    if ( val_1 >= val_2 ) check_success = true;
                    break;
                }

                // Jumps when the condition holds; otherwise execution continues with the next
                // line.
                if ( check_success )
                {
                    //一致したとき処理を飛ばす
                    advScript.ScriptJump( data_object.JumpLabelName );
                }

                // Builds a log line such as "IF:3 < 5 = True" for values 3 and 5 with CheckTypes
                // 3.
                string check_string = "IF:";
                check_string = check_string + val_1;
                switch ( data_object.CheckTypes )
                {
                case 1: //a == b
                    check_string = check_string + " == ";
                    break;
                case 2: // a != b
                    check_string = check_string + " != ";
                    break;
                case 3: // a < b
                    check_string = check_string + " < ";
                    break;
                case 4: // a > b
                    check_string = check_string + " > ";
                    break;
                case 5: // a <= b
                    check_string = check_string + " <= ";
                    break;
                case 6: // a >= b
                    check_string = check_string + " >= ";
                    break;
                }
                check_string = check_string + val_2;
                check_string = check_string +  " = "  + check_success;
                Debug.Log( check_string );
            }
            break;
            case ScriptCommand.CommandVar:
            {
                AdvCommand_CommandVar data_object = new AdvCommand_CommandVar( strs );

                int val_1   = GetCommand2Value( data_object.CalcParamA );
                int val_2   = GetCommand2Value( data_object.CalcParamB );
                int final_result = 0;
     
                // An unknown CalcTypes stores 0 in the target slot.
                switch ( data_object.CalcTypes )
                {
                    case 1://足し算
                        final_result = val_1 + val_2;
                        break;
                    case 2://引き算
                        final_result = val_1 - val_2;
                        break;
                    case 3://掛け算
                        final_result = val_1 * val_2;
                        break;
                    case 4://割り算
                        // Integer division truncates toward zero (7 / 2 = 3, -7 / 2 = -3) and
                        // throws DivideByZeroException when the second operand is 0.
                        final_result = val_1 / val_2;
                        break;
                }

                // The result goes to the slot named by SetValueNo, e.g. "@VALUE2@"; a literal
                // there is logged and dropped.
                SetCommand2Value( data_object.SetValueNo , final_result );
            }
            break;
            case ScriptCommand.CommandRand:
            {
                AdvCommand_CommandRand data_object = new AdvCommand_CommandRand( strs );

                // The integer Random.Range excludes its maximum, so adding 1 makes RangeMax
                // inclusive: min 1 and max 3 call Range(1, 4) and yield 1, 2 or 3.
                int rand_result = UnityEngine.Random.Range( data_object.RangeMin , ( data_object.RangeMax + 1 ) );

                SetCommand2Value( data_object.SetValueNo , rand_result );
            }
            break;
            // ItemShop does nothing and lets the script continue.
            case ScriptCommand.ItemShop:
                //ショップにはその場から飛べない
                break;
            case ScriptCommand.EventCall:
                {
                    Debug.Log("他イベント呼び出し");
                    AdvCommand_EventCall data_object = new AdvCommand_EventCall( strs );
                    //必須アンロックがあるかチェック
                    bool jg_b = (data_object.FirstCheckId == 0) ? 
                                 true :
                                 !StoryCalc.StoryUserClear( data_object.FirstCheckId );
                    // With FirstCheckId 0 the call always happens; otherwise it happens only while
                    // StoryUserClear reports that story as not cleared. A taken call returns false
                    // after Adv2Adv, while a failed check ignores the command and continues.
                    if( jg_b )
                    {
                        //他イベントを呼ぶ
                        SingletonMonoBehaviour<GameMain>.instance.toAdv.Adv2Adv( data_object.CallId );
                        //次のシーンに行く
                        return false;
                    }
                }
                break;
            case ScriptCommand.EventStart:
                //他イベントから最初に飛んだ時一度だけ実行
                //アンロックなど
                Debug.Log("イベント開始");
                // EventStart ends Start's initial run; when it is reached from Update, the false
                // return has no effect.
                return false;
            case ScriptCommand.EventTerminate:
                Debug.Log("イベント終了/報酬ポップアップ？");
                // RewardOpen receives the stored clear response, which is null if none was stored,
                // and EndAdv as the callback to run when the reward window finishes.
                advGameObject.RewardOpen( storyRecvData , EndAdv );
                //イベント終わり報酬ウィンドウを表示して
                //全部終わったらEndAdvを呼ぶ
                return false;
        }

        // Every other command, including the no-ops, lets Start's loop continue.
        return true;
    }

    /// <summary>
    ///スクリプトのタイミングチェック用
    /// </summary>
    private bool ScriptCommandCheckTalk( string[] strs )
    {
        // Null means there is no next line, which never counts as talk.
        if( strs == null )
        {
            return false;
        }

        AdvCommandBase adv_command_base = new AdvCommandBase( strs );

        Debug.Log(adv_command_base.ScriptId + ":ScriptCommandCheckTalk:" + adv_command_base.CommandType);

        switch( adv_command_base.CommandType )
        {
            // Only these four types count as talk. SelectMessage and SystemMessage are not
            // included, so they do not clear a pending WaitOffFlag.
            case ScriptCommand.TalkMessage:
            case ScriptCommand.Monologue:
            case ScriptCommand.CloseTalk:
            case ScriptCommand.NextStoryMessage:
                return true;
        }
        return false;
    }

    /// <summary>
    /// ADVで待ちに使っている状態のフレーム数
    /// </summary>
    public float ScriptWait = 0;

    /// <summary> スクリプト待ちをキャンセル出来ないか </summary>
    public bool ScriptWaitNotCancelFlag = false;

    /// <summary>
    /// ADVでの待ち時間カウンタ
    /// </summary>
    public float AutoWait = 0;

    /// <summary>
    /// ADVでの独白自動送り時間カウンタ
    /// </summary>
    public float MonologueAutoPlayTime = 0;

    /// <summary>
    /// キャラクターの制御
    /// </summary>
    private CardModelView advCharacter
    {
        // The property reads advGameObject's character view on each access, so it always reflects
        // what that component currently holds.
        get { return advGameObject.advCharacter; }
    }
}
