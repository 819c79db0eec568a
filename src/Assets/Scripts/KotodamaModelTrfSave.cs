/*
 * Keeps a Transform's local position, rotation and scale as they were at construction, so
 * LoadLocalPos can put them back later. CheckAccName is a separate static name test.
 */
using UnityEngine;
using System;
public class KotodamaModelTrfSave
{
	//--------------------------------------------------
	Transform baseTrf;
	Vector3 lpos;
	Quaternion lrot;
	Vector3 lscl;
	
	//--------------------------------------------------
	public KotodamaModelTrfSave(Transform base_trf)
	{
		baseTrf = base_trf;
		lpos = base_trf.localPosition;
		lrot = base_trf.localRotation;
		lscl = base_trf.localScale;
	}
	
	//--------------------------------------------------
	public static bool CheckAccName(string obj_name)
	{
		// IndexOf returns 0 only when "ACC_" is at the very start, so "XACC_" fails.
		return obj_name.IndexOf("ACC_") == 0 ? true : false;
	}
	
	//--------------------------------------------------
	public void LoadLocalPos()
	{
		baseTrf.localPosition = lpos;
		baseTrf.localRotation = lrot;
		baseTrf.localScale = lscl;
	}
}
