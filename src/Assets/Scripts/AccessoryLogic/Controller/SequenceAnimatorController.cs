/*
 * Each frame this runs the base animator update, fires the touch trigger on a touch release while
 * IsSkip is set, and deactivates its GameObject once IsWaitCheck reports true.
 */
using UnityEngine;

public class SequenceAnimatorController : AnimatorPlayController
{
    const string TOUCH_TRG = "Touch_trg";

    public bool IsSkip = false;

    // Update is called once per frame
    void Update()
    {
        UpdateAnimatorPlayController();
        if (IsSkip)
        {
            if (SingletonMonoBehaviour<Controller>.instance.TouchUp)
            {
                SetTrigger(TOUCH_TRG);
            }
        }
        if (this.IsWaitCheck)
        {
            this.gameObject.SetActive(false);
            return;
        }
    }
}
