/*
 * Each frame, rescales the object from a -1..1 size slider and a width factor. In LateUpdate it
 * then gives an optional child a scale that partly cancels the parent's change, with HeadScale
 * setting how much of the size change the child keeps.
 */
using UnityEngine;
public class ScaleSlider : MonoBehaviour
{
	[Range(-1.0f, 1.0f)]
	public float sizeSlider;
	float oldSizeSlider;
	
	//--------------------------------
	
	public Vector3 minScale = new Vector3(0.9f, 0.875f, 0.9f);
	public Vector3 maxScale = new Vector3(1.175f, 1.15f, 1.175f);
	Vector3 defScale = Vector3.one;
	Vector3 subScale = Vector3.zero;
	Vector3 revScale = Vector3.one;
	
	[Range(0f, 1f)]
	public float HeadScale = 0.5f;
	
	//--------------------------------
	[Range(0.95f, 1.15f)]
	public float fatSlider = 1f;
	
	//--------------------------------
	public Transform LateUpdateHalf;
	
	//--------------------------------------------------
	void SizeUpdate()
	{
		oldSizeSlider = sizeSlider;
		
		if(sizeSlider == 0f)
		{
			subScale = Vector3.zero;
		}
		else
		if(sizeSlider > 0f)
		{
			// Positive values lean toward maxScale and negative ones toward minScale. For example,
			// 0.5 gives subScale.x = 0.175*0.5 = 0.0875, so the x scale is 1.0875, while -1 gives
			// 1 - 0.1 = 0.9.
			subScale = (maxScale-Vector3.one)*sizeSlider;
		}
		else
		{
			subScale = (Vector3.one-minScale)*sizeSlider;
		}
		
		defScale = Vector3.one + subScale;
		// This is the inverse of the size scale, used by ExTransUpdate on the child.
		revScale = new Vector3(1.0f/defScale.x,1.0f/defScale.y,1.0f/defScale.z);
		// fatSlider widens only x and z.
		transform.localScale = new Vector3(defScale.x*fatSlider, defScale.y, defScale.z*fatSlider);
	}
	
	public float ScaleY
	{
		get{ return transform.localScale.y; }
	}
	
	
	public void SetFatSlider(float value)
	{
		if(value < 0f)
		{
			// An input of -1 reaches 0.95 and +1 reaches 1.15, the ends of fatSlider's range.
			fatSlider = 1f + 0.05f*value;
		}
		else
		if(value > 0f)
		{
			fatSlider = 1f + 0.15f*value;
		}
		else
		{
			fatSlider = 1f;
		}
	}
	
	float fatHalf
	{
		get
		{
			if(fatSlider < 1f)
			{
				// This moves against fatSlider. For example, 1.15 gives 1 + (-0.15)/1.5 = 0.9, and
				// 0.95 gives about 1.033.
				return 1f - (fatSlider-1f)/1.5f;
			}
			else
			if(fatSlider > 1f)
			{
				return 1f + (1f-fatSlider)/1.5f;
			}
			return 1f;
		}
	}
	
	void ExTransUpdate()
	{
		if(LateUpdateHalf==null){return;}
		
		// With defScale.x 1.0875 and HeadScale 1, x = 0.9195 + 0.0875, about 1.007. HeadScale 0
		// leaves only the inverse, cancelling the size change.
		Vector3 add = revScale + subScale*HeadScale;
		LateUpdateHalf.localScale = new Vector3(add.x, add.y*fatHalf, add.z*fatHalf);
	}
	
	//--------------------------------------------------
	void Update()
	{
		SizeUpdate();
	}
	
	void LateUpdate()
	{
		ExTransUpdate();
	}
}
