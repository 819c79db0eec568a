/*
 * Keeps a label showing the relationship level from the status's GetSeiyu entry, checking once per
 * second and rewriting the label only when the level changes.
 */
using UnityEngine;
using System.Collections;
using Brinotor;


public class RelashipWindowController : MonoBehaviour
{
    public UiLabelTextId relashipLabel;
    /// <summary>
    /// Starts at -1 so the first check always writes the label.
    /// </summary>
    int old_relashipLv = -1;

    int relashipLv
    {
        get
        {
            return KotodamaCommon.myStatus.GetSeiyu().relashipLv;
        }
    }

    void Setlabel()
    {
        if (old_relashipLv != relashipLv)
        {
            old_relashipLv = relashipLv;
            relashipLabel.LabelReplaceP1ReWrite(relashipLv);
        }
    }

    IEnumerator Start()
    {
        bool loop = true;
        while (loop)
        {
            Setlabel();
            yield return new WaitForSeconds(1.0f);
        }
    }
}
