/*
 * Drives mouth shapes on Animator layers 4 to 8 (a, i, u, e, o) from a vowel string read at one
 * character per hundredth of a second. StartSync begins playback, LateUpdate steps it, and EndSync
 * or reaching the end of the string zeroes those layers.
 */
using UnityEngine;

public class KotodamaLipsync : MonoBehaviour {
	public Animator animatorComponent;
	private const int SAMPLE_DURATION = 10;
	private const int SAMPLE_AVERAGE_NUM = 4;
	private float timer=0.0f;
	private string vowel = string.Empty;
	
	public bool IsActive {private set;get;}
	public bool IsLipOff = false;
	public float normalizedTime
	{
		get
		{
			if(vowel.CompareTo(string.Empty)==0)
			{
				return 0.0f;
			}
			// Elapsed hundredths over string length, capped at 1; e.g. 0.5 s into a 200-character
			// string gives 50/200 = 0.25.
			float time = Mathf.Floor(timer*100) / vowel.Length;
			
			if(time>=1.0f) return 1.0f;
			return time;
		}
	}

	void LateUpdate () {
		if(IsActive==false) return;
		// The index is taken before timer advances, so the first frame reads index 0.
		int no = (int)Mathf.Floor(timer*100);
		MoveMouth(no);
		timer += Time.deltaTime;
	}

	//layer=4,5,6,7,8
	public void ResetFaceParam()
	{
		if(!animatorComponent) return;
		int count = animatorComponent.layerCount;
		if(count<8) return;
		for(int i=4;i<=8;i++)
		{
			animatorComponent.SetLayerWeight(i, 0);		
		}
	}
		
	
	public void StartSync(string lipsync_str)
	{
		timer = 0.0f;
		vowel = lipsync_str;
		IsActive = true;
	}
	
	public void EndSync()
	{
		if(IsActive==false) return;
		ResetFaceParam();
		IsActive = false;
	}
	
	private void MoveMouth(int no)
	{	
		// Ending 4 samples early keeps no+4 inside the string, and skipping the first 4 keeps no-4
		// at 0 or above.
		if(no>=(vowel.Length-SAMPLE_AVERAGE_NUM)) 
		{
			EndSync();
			return;
		}
		
		if(SAMPLE_AVERAGE_NUM>no) return;
		
		// With IsLipOff the weights stay as they are, but timing and the end check go on.
		if(IsLipOff) return;
		
		float[] array =  new float[5]{0,0,0,0,0};
		for(int i=no-SAMPLE_AVERAGE_NUM;i<=no+SAMPLE_AVERAGE_NUM;i++)
		{
			switch(vowel[i])
			{
			    case 'a':
					array[0]+=1;
			        break;
			    case 'i':
					array[1]+=1;
			        break;
			    case 'u':
					array[2]+=1;
			        break;
			    case 'e':
					array[3]+=1;
			        break;
			    case 'o':
					array[4]+=1;
			        break;
			    default:
			        break;
			}
		}
		
		// Each weight is that vowel's share of the 9 samples around no; e.g. three 'a' sets layer
		// 4 to 3/9 ≈ 0.33.
		int DURATION  = SAMPLE_AVERAGE_NUM*2+1;
		animatorComponent.SetLayerWeight(4, array[0]/DURATION);	
		animatorComponent.SetLayerWeight(5, array[1]/DURATION);
		animatorComponent.SetLayerWeight(6, array[2]/DURATION);
		animatorComponent.SetLayerWeight(7, array[3]/DURATION);
		animatorComponent.SetLayerWeight(8, array[4]/DURATION);
	}
		
	public void MoveMouth(string v,float wait)
	{
		// Only the first character counts; any other character leaves all vowel layers at 0.
		ResetFaceParam();
		switch(v[0])
		{
		    case 'a':
				animatorComponent.SetLayerWeight(4, wait);
		        break;
		    case 'i':
				animatorComponent.SetLayerWeight(5, wait);
		        break;
		    case 'u':
				animatorComponent.SetLayerWeight(6, wait);
		        break;
		    case 'e':
				animatorComponent.SetLayerWeight(7, wait);
		        break;
		    case 'o':
				animatorComponent.SetLayerWeight(8, wait);
		        break;
		}
	}
}
