/*
 * Shows a reaction text and hides it once the voice that goes with it has finished. SetText opens
 * the label and arms a two-step watch, which Update advances against SoundPlayer's voice state.
 */
using UnityEngine;
public class KotodamaReactionText : MonoBehaviour
{
	public CardModelView cdModelView;
	
	public UiLabelTextId textLabel;
	
	//--------------------------------------------------
	enum VoiceStep
	{
		None,
		Start,
		Play,
	};
	
	VoiceStep vStep;
	
	//--------------------------------------------------
	void Awake()
	{
		if(cdModelView != null){cdModelView.InitReactionText(this);}
		CloseText();
	}
	
	//--------------------------------------------------
	void Update()
	{
		// Start waits for the voice to begin, and only then does Play watch for its end, so the
		// text is not closed before the voice has started.
		if(vStep == VoiceStep.Start)
		{
			if(SoundPlayer.instance.IsActiveVoice){vStep=VoiceStep.Play;}
		}
		if(vStep == VoiceStep.Play)
		{
			if(!SoundPlayer.instance.IsActiveVoice){CloseText();}
		}
	}
	
	//--------------------------------------------------
	public void SetText(int text_id)
	{
		// An id of 0 hides the text instead of showing it.
		if(text_id==0){CloseText();return;}
		
		gameObject.SetActive(true);
		
		textLabel.SetText(text_id, 2);
		
		vStep = VoiceStep.Start;
	}
	
	//--------------------------------------------------
	public void CloseText()
	{
		gameObject.SetActive(false);
		vStep = VoiceStep.None;
	}
}
