/*
 * Links an NGUI slider, a label and a reset button. The slider's 0..1 position is shown and
 * reported as a value in -1..1, and the button returns the slider to a default stored in slider
 * units.
 */
using UnityEngine;

public class SliderLabel : MonoBehaviour 
{
    private const float DefaultValue = 0.5f;

    public UILabel lbl;
    public UIButton btn;
    public UISlider slider;

    private System.Action<float> SliderUpdateAction = null;
    
    private float defaultValue = DefaultValue;

    private void Awake()
    {
        this.slider.value = defaultValue;

        EventDelegate.Add(this.btn.onClick, new EventDelegate.Callback(this.ResetValue));
        EventDelegate.Add(this.slider.onChange, new EventDelegate.Callback(this.SliderUpdate));
    }

    private void ResetValue()
    {
        this.slider.value = this.defaultValue;
    }

    private void SliderUpdate()
    {
        // Maps 0..1 to -1..1. For example, slider 0.25 gives -1 + 0.5 = -0.50, which is shown with
        // two decimals and passed to the callback if one is set.
        float vol = -1f + this.slider.value * 2f;
        this.lbl.text = vol.ToString("0.00");
        if(this.SliderUpdateAction != null)
        {
            this.SliderUpdateAction(vol);
        }
    }

    public void SetDefaultValue(float value)
    {
        // This is the inverse of the mapping in SliderUpdate. A default of -0.5 is stored as 0.25,
        // and the slider moves there at once.
        this.defaultValue = value / 2 + 0.5f;
        this.ResetValue();
    }

    public void SetSliderUpdateAction(System.Action<float> action)
    {
        this.SliderUpdateAction = action;
    }
}
