/*
 * Turns the left and right eye bones toward a target each frame. The target is the camera object
 * when one is set through CameraViewSetting, otherwise the entry of targetObjList at targetIdx. An
 * out-of-range index, or a missing or destroyed object, means no target, and the eyes keep their
 * pose. Tracking runs only while traceFlag is on and eyeStopFlag is off.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 目(顔)　視線をターゲットへ向ける
/// </summary>
public class KotodamaEye : MonoBehaviour
{
	[HideInInspector]
	public GameObject HeadObj;			// 頭の骨
	[HideInInspector]
	public GameObject LeftEyeObj;		// 左目の骨
	[HideInInspector]
	public GameObject RightEyeObj;		// 右目の骨

	[HideInInspector]
	public bool traceFlag = false;		// 視線の追従OnOff
	[HideInInspector]
	public bool eyeStopFlag = false;	// 視線を止める

	public List<GameObject> targetObjList = new List<GameObject>();	// 視線のターゲット一覧

	/// <summary>
	/// Not range-checked when set; TargetObj treats an index outside the list as no target.
	/// </summary>
	int targetIdx = 0;					// 今のターゲット
	GameObject cameraViewObj = null;	// カメラ目線の時のカメラ

	/// <summary>
	/// ターゲットを切り替え
	/// </summary>
	public void TargetIdxChange(int idx)
	{
		targetIdx = idx;
	}

	/// <summary>
	/// カメラ目線にする
	/// </summary>
	public void CameraViewSetting(GameObject camera_obj)
	{
		cameraViewObj = camera_obj;
	}

	/// <summary>
	/// カメラ目線をやめる
	/// </summary>
	public void CameraViewClear()
	{
		cameraViewObj = null;
	}

	GameObject TargetObj
	{
		get
		{
			if (cameraViewObj) {
				return cameraViewObj;
			}
			if (0 <= targetIdx && targetIdx < targetObjList.Count) {
				return targetObjList[targetIdx];
			}
			return null;
		}
	}

	/// <summary>
	/// LateUpdate runs after animation, so the LookAt here overrides the eye pose the animation
	/// wrote this frame.
	/// </summary>
	void LateUpdate()
	{
		if (!traceFlag || eyeStopFlag) {
			return;
		}
		GameObject tgt = TargetObj;
		if (!tgt) {
			return;
		}
		if (LeftEyeObj) {
			LeftEyeObj.transform.LookAt(tgt.transform.position);
		}
		if (RightEyeObj) {
			RightEyeObj.transform.LookAt(tgt.transform.position);
		}
	}
}
