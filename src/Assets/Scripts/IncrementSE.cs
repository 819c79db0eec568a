/*
 * Animates number labels so that they count toward a target score, and plays a looping sound
 * effect while any animated label is changing. Each label owns a ParamChange created by InitLabel.
 * SetTargetScore sets a new target, and UpdateCheckAll or UpdateCheck must then be called
 * repeatedly to step the values and refresh the text. SELoop remembers whether the loop is
 * playing, so the sound is started or stopped only when that state changes.
 */
using UnityEngine;
using System.Collections.Generic;


public class IncrementSE
{
    private bool SELoop = false;

    private Dictionary<UiLabelTextId, ParamChange> labelParamDict = new Dictionary<UiLabelTextId, ParamChange>();


    public void InitLabel(UiLabelTextId label, int init_score) {

        ParamChange pc = new ParamChange(ParamChange.CalcMode.Timer, 1, 0);
        pc.ResetTarget(init_score);
        // Dictionary.Add throws if this label was already registered.
        labelParamDict.Add(label, pc);

        LabelUpdate(label, init_score);
    }

    public void SetTargetScore(UiLabelTextId label, int tgt_score) {
        if( !labelParamDict.ContainsKey(label)) {
            return;
        }

        labelParamDict[label].UpdateParam(tgt_score);
    }

    public bool UpdateCheckAll() {
        bool ret = false;

        foreach(var kvp in labelParamDict) {
            if( kvp.Value.IsParamUpdate ) {
                ret = true;
                kvp.Value.UpdateParam();

                LabelUpdate(kvp.Key, kvp.Value.NowParamI);

            }
        }

        // Passing false here stops the loop once no label is changing any more.
        SeUpdate(ret);

        return ret;
    }

    /// <summary>
    /// 特定のLabelを書き換える
    /// </summary>
    /// <param name="label"></param>
    public bool UpdateCheck(UiLabelTextId label) {

        if( !labelParamDict.ContainsKey(label)) {
            return false;
        }

        bool ret = false;

        if( labelParamDict[label].IsParamUpdate)
        {
            ret = true;
            labelParamDict[label].UpdateParam();

            LabelUpdate(label, labelParamDict[label].NowParamI);
        }

        // The loop state follows only this one label, so it stops when this label settles, even if
        // other labels are still changing.
        SeUpdate(ret);

        return ret;
    }

    void SeUpdate(bool ret)
    {
        if (SELoop == ret) {
            return;
        }
        SELoop = ret;

        if( SELoop) {
            KotodamaSound.PlaySELoop(KotodamaSound.SeLoopList.BtlScoreChange);
        } else {
            KotodamaSound.StopSELoop();
        }
    }

    void LabelUpdate(UiLabelTextId label, int param) {
        label.SetLabelText(param.ToString());
    }

    public void UpdateStop(UiLabelTextId label) {
        // Unlike SetTargetScore, this indexes the dictionary directly, so an unregistered label
        // throws. It passes the current target back to ResetTarget, then shows NowParamI and stops
        // the loop.
        labelParamDict[label].ResetTarget(labelParamDict[label].TgtParamI);
        LabelUpdate(label, labelParamDict[label].NowParamI);

        SeUpdate(false);
    }
}
