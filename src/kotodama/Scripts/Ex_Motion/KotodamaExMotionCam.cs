/*
 * Moves a dedicated camera along a timed path for scripted shots. Each Set method converts offsets
 * into world start and end points, loads them into a ParamChange in Timer mode, and enables the
 * camera. Update advances the interpolation, writes the position and, when tracing, faces a hidden
 * target object. When the interpolation ends it counts down waitFrame before clearing IsActive.
 * StopMove disables the camera unless SetExCam has made it the default view.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class KotodamaExMotionCam : MonoBehaviour {
	
	public GameObject	BurstCameraGameObject;

	// ターゲット(ダミー)オブジェクト
	GameObject _targetObj;
	GameObject targetObj{
		get{
			// Created on first use as a sibling of this camera and reused for every later move.
			if(_targetObj==null){
				_targetObj = new GameObject();
				_targetObj.name = "tgt_obj";
				_targetObj.transform.parent = transform.parent;
			}
			return _targetObj;
		}
	}
	// EXカメラ
	Camera _exCam;
	Camera exCam{
		get{
			if(_exCam==null){
				_exCam = GetComponent<Camera>();
			}
			return _exCam;
		}
	}
	ParamChange  movePrm = new ParamChange(ParamChange.CalcMode.Timer, 1f, 0f);
	// アクティブ
	public bool IsActive{
		get; private set;
	}

	bool tgtTraceFlag;
	float waitFrame;

	/// <summary>
	/// Stays false until SetExCam is called, so Awake starts with the camera disabled.
	/// </summary>
	bool	DefaultEXcamMode;
	void Awake()
	{
		exCam.enabled = DefaultEXcamMode;
	}
	
	// Update is called once per frame
	void Update () {
		if(IsActive){
			movePrm.UpdateParam();
			SetTranform(tgtTraceFlag);
			if(!movePrm.IsActive){
				// Decremented by deltaTime, so the value counts seconds. Only SetMoveBurst sets it
				// above zero.
				if(waitFrame>0){
					waitFrame -= Time.deltaTime;
				} else {
					IsActive = false;
				}
			}
		}
	}
	
	void SetTranform(bool trace_flag)
	{
		transform.position = movePrm.NowParam;
		if(trace_flag){
			transform.LookAt(targetObj.transform.position);
		}
	}
	
	public void SetMoveBurst(Vector3 start_pos,float move_frame, float wait_frame)
	{
		IsActive=true;
		exCam.enabled = true;
		tgtTraceFlag = false;
		waitFrame = wait_frame;
		Vector3 buffer = BurstCameraGameObject.transform.position;
		// The start point is an offset from the burst camera's position, and the rotation is
		// copied from that camera, with no target tracing.
		start_pos = buffer + start_pos;
		movePrm.Speed = move_frame;
		movePrm.ResetTarget(start_pos);
		movePrm.UpdateParam(buffer); // スタートの位置に
		SetTranform(false);
		transform.rotation = BurstCameraGameObject.transform.rotation;
	}
	
	public void SetMoveTrace(GameObject tgt_obj, Vector3 tgt_offs, Vector3 start_pos, Vector3 end_pos, float frame)
	{
		Debug.Log("SetMoveTrace");
		SetMoveParam( tgt_obj, tgt_offs, start_pos, end_pos, frame, true );
	}
	public void SetMove(GameObject tgt_obj, Vector3 tgt_offs, Vector3 start_pos, Vector3 end_pos, float frame)
	{
		Debug.Log("SetMove");
		SetMoveParam( tgt_obj, tgt_offs, start_pos, end_pos, frame, false );
	}
	void SetMoveParam(GameObject tgt_obj, Vector3 tgt_offs, Vector3 start_pos, Vector3 end_pos, float frame, bool trace_flag)
	{
		IsActive=true;
		exCam.enabled = true;
		tgtTraceFlag = trace_flag;
		waitFrame = 0.0f;
		
		// The target sits at tgt_obj plus tgt_offs, the start is relative to the target, and the
		// end is relative to the start. For example, an object at (0,1,0) with offsets (0,0.5,0),
		// (0,0,-3) and (1,0,0) gives a target at (0,1.5,0), a start at (0,1.5,-3) and an end at
		// (1,1.5,-3).
		targetObj.transform.position = tgt_obj.transform.position;
		targetObj.transform.position = targetObj.transform.position + tgt_offs;
		start_pos = targetObj.transform.position + start_pos;
		end_pos = start_pos + end_pos;
		// 時間作成
		movePrm.Speed = frame;
		movePrm.ResetTarget(start_pos);
		movePrm.UpdateParam(end_pos);
		
		// 位置設定
		SetTranform(true);
	}
	public void StopMove()
	{
		IsActive=false;
		// In default mode the camera stays enabled after a move.
		if(DefaultEXcamMode){
			return;
		}
		Debug.Log("StopMove");
		exCam.enabled =false;
	}
	
	// バースト演出用
	public void SetMoveBurst1(Vector3 tgt_offs, Vector3 start_pos, Vector3 end_pos, float frame)
	{
		Debug.Log("SetMoveTrace");
		SetMoveParamBurst( tgt_offs, start_pos, end_pos, frame, true );
	}
	public void SetMoveBurst2(Vector3 tgt_offs, Vector3 start_pos, Vector3 end_pos, float frame)
	{
		Debug.Log("SetMove");
		SetMoveParamBurst( tgt_offs, start_pos, end_pos, frame, false );
	}
	void SetMoveParamBurst(Vector3 tgt_offs, Vector3 start_pos, Vector3 end_pos, float frame, bool trace_flag)
	{
		IsActive=true;
		exCam.enabled = true;
		tgtTraceFlag = trace_flag;
		waitFrame = 0.0f;
		
		// The target is placed at a fixed local height of 8.6 under the camera's parent before
		// tgt_offs is added. Both modes face it on this first frame, because SetTranform is called
		// with true.
		targetObj.transform.localPosition = new Vector3(0,8.6f,0);
		targetObj.transform.position = targetObj.transform.position + tgt_offs;
		start_pos = BurstCameraGameObject.transform.position + tgt_offs + start_pos;
		end_pos = start_pos + end_pos;
		// 時間作成
		movePrm.Speed = frame;
		movePrm.ResetTarget(start_pos);
		movePrm.UpdateParam(end_pos);
		
		// 位置設定
		SetTranform(true);
	}
	//EXカメラの切り替え
	public void SetExCam()
	{
		// Copies the burst camera's pose and makes the camera stay on after StopMove.
		DefaultEXcamMode=true;
		exCam.enabled = true;
		transform.position = BurstCameraGameObject.transform.position;
		transform.rotation = BurstCameraGameObject.transform.rotation;
	}
}
