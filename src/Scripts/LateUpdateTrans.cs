/*
 * Gives the object a springy local offset. After Release, addPos is driven by a ParamChange timer
 * toward a target that flips sign and shrinks each cycle by springRate, until the step is within
 * endSpring. LateUpdate clamps the offset to limitPos, applies it as a local position and as a
 * tilt in proportion to it, and can smooth the world position by averaging recent frames. Nothing
 * runs while IsActive is false. basePos and baseAng are captured in Awake, so the resting pose is
 * the one the object loads with.
 */
using UnityEngine;
using System.Collections.Generic;
public class LateUpdateTrans : MonoBehaviour
{
	//--------------------------------------------------
	public Vector3 basePos,addPos,subPos;
	
	public Vector3 limitPos = new Vector3(0.1f,0.05f,0.1f);
	
	public float springRate = -0.65f;
	
	public Vector3 springRate3 = new Vector3(1.0f,1.0f,1.0f);
	public float endSpring = 0.01f;
	
	public float boundSpeed = 0.2f;
	
	ParamChange param = new ParamChange(ParamChange.CalcMode.Timer,0.2f,0.0f);
	
	//--------------------------------------------------
	public Vector3 baseAng;
	
	public Vector3 limitAng = new Vector3(10f,0f,10f);
	
	//--------------------------------------------------
	[HideInInspector]public bool IsActive;
	
	//--------------------------------------------------
	public bool pos_update = true;
	public bool ang_update = true;
	
	//--------------------------------------------------
	public bool delay = false;
	
	//--------------------------------------------------
	public int delay_max = 10;
	public List<Vector3> v3_list = new List<Vector3>();
	
	public Vector3 delayLimit = new Vector3(0.25f,0.25f,0.015f);
	
	//--------------------------------------------------
	void Awake()
	{
		basePos = transform.localPosition;
		baseAng = transform.localEulerAngles;
	}
	
	//--------------------------------------------------
	void Start()
	{
	}
	
	//--------------------------------------------------
	void SetTarget()
	{
		// With springRate -0.65, an offset of 0.1 gives a next target of -0.065, then 0.04225, so
		// each swing reverses and shrinks.
		subPos.x = addPos.x*springRate*springRate3.x;
		subPos.y = addPos.y*springRate*springRate3.y;
		subPos.z = addPos.z*springRate*springRate3.z;
		
		// Once the gap to the next target is at most endSpring, the target becomes zero so the
		// motion settles at rest.
		if(Vector3.Distance(addPos,subPos) <= endSpring){subPos=Vector3.zero;}
		
		param.Speed = boundSpeed;
		param.ResetTarget(addPos);
		param.UpdateParam(subPos);
	}
	
	//--------------------------------------------------
	void Update()
	{
		if(IsActive==false){return;}
		
		// When param reports inactive after this update, SetTarget starts the next swing from the
		// offset reached.
		if(param.IsActive==true)
		{
			param.UpdateParam(subPos);
			addPos = param.NowParam;
			if(param.IsActive==false)
			{
				SetTarget();
			}
		}
	}
	
	//--------------------------------------------------
	public void Touch()
	{
		// This restarts param at the current offset and passes that same offset as the value to
		// move to.
		param.ResetTarget(addPos);
		param.UpdateParam(addPos);
	}
	
	//--------------------------------------------------
	public void Release()
	{
		SetTarget();
	}
	
	//--------------------------------------------------
	void LateUpdate()
	{
		if(IsActive==false){return;}
		
		if(addPos.x > limitPos.x){addPos.x = limitPos.x;}
		if(addPos.y > limitPos.y){addPos.y = limitPos.y;}
		if(addPos.z > limitPos.z){addPos.z = limitPos.z;}
		
		if(addPos.x < -limitPos.x){addPos.x = -limitPos.x;}
		if(addPos.y < -limitPos.y){addPos.y = -limitPos.y;}
		if(addPos.z < -limitPos.z){addPos.z = -limitPos.z;}
		
		if(pos_update==true)
		{
			transform.localPosition = basePos+addPos;
		}
		
		Vector3 ang = Vector3.zero;
		
		// The tilt scales with the offset, so addPos.x equal to limitPos.x gives limitAng.x, 10
		// degrees by default.
		ang.x = limitAng.x*addPos.x/limitPos.x;
		ang.y = limitAng.y*addPos.x/limitPos.x;
		ang.z = limitAng.z*addPos.z/limitPos.z;
		
		if(ang_update==true)
		{
			transform.localRotation = Quaternion.Euler(baseAng+ang);
		}
		
		//--------------------------------------------------
		if(delay == true)
		{
			Vector3 nv = transform.position;
			
			v3_list.Add(nv);
			
			if(v3_list.Count > delay_max)
			{
				// Only the last delay_max world positions are kept.
				v3_list.RemoveRange(0,v3_list.Count-delay_max);
			}
			
			Vector3 v = Vector3.zero;
			
			foreach(var d in v3_list)
			{
				v += d;
			}
			
			v /= (float)v3_list.Count;
			
			// v becomes the gap from the current position to the recent average, clamped per axis
			// by delayLimit. The object therefore trails its own movement by at most that much.
			v -= nv;
			
			if(v.x > delayLimit.x){v.x = delayLimit.x;}
			if(v.y > delayLimit.y){v.y = delayLimit.y;}
			if(v.z > delayLimit.z){v.z = delayLimit.z;}
			
			if(v.x < -delayLimit.x){v.x = -delayLimit.x;}
			if(v.y < -delayLimit.y){v.y = -delayLimit.y;}
			if(v.z < -delayLimit.z){v.z = -delayLimit.z;}
			
			v += nv;
			
			transform.position = v;
		}
	}
}
