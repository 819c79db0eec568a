/*
 * Plays camera motions through Animator state machines. Each motion name maps to a camera prefab
 * that is loaded and instantiated the first time it is used, then cached and reused. playMotion
 * and the playMotionBase overloads choose the Animator to watch or change its parameters. Update
 * then polls layer 0 every frame to detect when a scene finishes, and IsSceneEnd reports it for
 * one Update. Script-driven moves are passed to KotodamaExMotionCam, with the base camera switched
 * off through an Animator bool while they run.
 */
using UnityEngine;
using System.Collections.Generic;

public class KotodamaCamera : MonoBehaviour {
	public GameObject baseCameraObject;
	private Animator animatorComponent;
	private AnimatorStateInfo currentBaseState;

	private const string BASE_MOTION_NAME = "wait";

	/// <summary>
	/// Motion name to cached camera object. Both the resource name and the entry name equal the
	/// motion name.
	/// </summary>
	private Dictionary<string,CameraObjInfo> animatorData = new Dictionary<string, CameraObjInfo>();

	private string nowMotionName = BASE_MOTION_NAME;

	public static string BASE_CAMERA_OFF_FLAG = "CameraOff_bool";

	/// <summary>
	/// These are compared with fullPathHash. WAIT00 marks the end of a non-base motion, and Wait
	/// marks the base camera returning to idle.
	/// </summary>
	int idleState = Animator.StringToHash ("Base Layer.WAIT00");
	int idleState2 = Animator.StringToHash ("Base Layer.Wait");

	void Awake () {
		animatorComponent = baseCameraObject.GetComponent<Animator>();

		currentBaseState = animatorComponent.GetCurrentAnimatorStateInfo (0);
	}

	public bool playMotionBase(){
		return playMotion(BASE_MOTION_NAME);
	}

	public bool playMotionBase(string trg){
		animatorComponent.SetTrigger(trg);

		return playMotionBaseStart();
	}

	public bool playMotionBase(string bool_str, bool flag){
		animatorComponent.SetBool(bool_str, flag);
		
		return playMotionBaseStart();
	}

	public bool playMotionBase(string int_str, int param){
		animatorComponent.SetInteger(int_str, param);

		return playMotionBaseStart();
	}

	/// <summary>
	/// Records the state hash at the moment a parameter changes. Update waits for the state to
	/// differ from it before looking for Wait, so a camera already in Wait is not reported as
	/// finished at once.
	/// </summary>
	private bool playMotionBaseStart(){
		scenePlay = true;
		scenePlayBaseFlag = false;
		scenePlayBaseMotion = animatorComponent.GetCurrentAnimatorStateInfo(0).fullPathHash;

		return true;
	}


	public bool playMotion(string motionName){
		Debug.Log ("motionName="+motionName);

		if(!animatorData.ContainsKey(motionName)){
			animatorData.Add(motionName, new CameraObjInfo(motionName, motionName));
		}
		
		CameraObjInfo objInfo = animatorData[motionName];

		if(objInfo.cameraObj == null){
			// Runs only on first use of a motion; later calls reuse the instance.
			objInfo.cameraObj = Instantiate(SingletonMonoBehaviour<ResourceLoader>.instance.LoadResource(objInfo.resourceName, CacheLevel.Normal)) as GameObject;
		}
		animatorComponent = objInfo.cameraObj.GetComponent<Animator>();

		currentBaseState = animatorComponent.GetCurrentAnimatorStateInfo (0);
		
		nowMotionName = motionName;

		// Playing the base motion ends any scene instead of starting one.
		if(nowMotionName.CompareTo(BASE_MOTION_NAME) != 0){
			scenePlay = true;
		}else{
			scenePlay = false;
		}

		return true;
	}

	private bool scenePlay = false;
	private bool sceneEndOne = false;
	private bool scenePlayBaseFlag = false;
	private int scenePlayBaseMotion;

	void Update () {
		if(scenePlay){
			currentBaseState = animatorComponent.GetCurrentAnimatorStateInfo(0);

			if(nowMotionName.CompareTo(BASE_MOTION_NAME) == 0){
				if(!scenePlayBaseFlag){
					if(scenePlayBaseMotion != currentBaseState.fullPathHash){
						scenePlayBaseFlag = true;
					}
					// Fallback for when no transition occurs within one pass of the clip. With a
					// length of 2 and a normalizedTime of 1.1, NowFrame is 2.2 > 2, so the code
					// stops waiting for a state change.
					if(NowFrame > TotalFrame){
						Debug.LogWarning("Warning!! Camera NOT ANIM CHANGE!!");
						scenePlayBaseFlag = true;
					}
				}else{
					if(idleState2 == currentBaseState.fullPathHash){
						scenePlay = false;
						sceneEndOne = true;
					}
				}
			}else{
				if(idleState == currentBaseState.fullPathHash){
					// playMotion with the base name sets scenePlay to false, so the next Update
					// clears sceneEndOne again.
					playMotion(BASE_MOTION_NAME);
					sceneEndOne = true;
				}
			}
		}else{
			// sceneEndOne stays true only until the first Update after the scene stops.
			sceneEndOne = false;
		}

	}

	public bool IsScenePlay{
		get{
			return scenePlay;
		}
	}

	public bool IsSceneEnd{
		get{
			return sceneEndOne;
		}
	}

	/// <summary>
	/// normalizedTime × length is the time spent in the current state, counting loops. For example,
	/// 0.5 × 4 gives 2. It is 0 when no scene is playing.
	/// </summary>
	public float NowFrame{
		get{
			if(!IsScenePlay)
				return (float)0;
				
			return currentBaseState.normalizedTime * currentBaseState.length;
		}
	}
	
	public float TotalFrame{
		get{
			if(!IsScenePlay)
				return (float)0;
				
			return currentBaseState.length;
		}
	}

	public float NormalizedTime{
		get{
			if(!IsScenePlay)
				return (float)0;
				
			return currentBaseState.normalizedTime;
		}
	}

	public GameObject targetCameraObject;

	public AutoTargetting autoTargettingScript;
	
	/// <summary>
	/// Turns the base camera off and hands control to the target camera and its tracing script.
	/// </summary>
	public void ChangeViewCameraMode(){
		BaseCameraSet(false);
		targetCameraObject.SetActive(true);
		autoTargettingScript.traceFlag = true;
	}
	
	public void ChangeNormalCameraMode(){
		BaseCameraSet(true);
		targetCameraObject.SetActive(false);
		autoTargettingScript.traceFlag = false;
	}

	public KotodamaExMotionCam ExScriptCam;

	/// <summary>
	/// False when no script camera is assigned.
	/// </summary>
	public bool IsExScriptCam{
		get{
			return ExScriptCam == null? false : ExScriptCam.IsActive;
		}
	}

	/// <summary>
	/// Each script move does nothing when ExScriptCam is unassigned. Otherwise it turns the base
	/// camera off before delegating.
	/// </summary>
	public void PlayScriptMoveTrace(GameObject tgt_obj, Vector3 tgt_offs, Vector3 start_pos, Vector3 end_pos, float move_frame){
		if(ExScriptCam == null)	return;
		
		BaseCameraSet(false);
		ExScriptCam.SetMoveTrace(tgt_obj, tgt_offs, start_pos, end_pos, move_frame);
	}

	public void PlayScriptMove(GameObject tgt_obj, Vector3 tgt_offs, Vector3 start_pos, Vector3 end_pos, float move_frame){
		if(ExScriptCam == null)	return;

		BaseCameraSet(false);
		ExScriptCam.SetMove(tgt_obj, tgt_offs, start_pos, end_pos, move_frame);
	}

	public void PlayScriptMoveBurst(Vector3 start_pos, float move_frame, float wait_frame){
		if(ExScriptCam == null)	return;

		BaseCameraSet(false);
		ExScriptCam.SetMoveBurst(start_pos, move_frame, wait_frame);
	}

	public void PlayScriptMoveBurs1(Vector3 tgt_offs, Vector3 start_pos, Vector3 end_pos, float move_frame){
		if(ExScriptCam == null)	return;
		
		BaseCameraSet(false);
		ExScriptCam.SetMoveBurst1(tgt_offs, start_pos, end_pos, move_frame);
	}

	public void PlayScriptMoveBurs2(Vector3 tgt_offs, Vector3 start_pos, Vector3 end_pos, float move_frame){
		if(ExScriptCam == null)	return;
		
		BaseCameraSet(false);
		ExScriptCam.SetMoveBurst2(tgt_offs, start_pos, end_pos, move_frame);
	}

	/// <summary>
	/// Turns the base camera back on before stopping the script move.
	/// </summary>
	public void StopScriptMove(){
		if(ExScriptCam == null)	return;

		BaseCameraSet(true);
		ExScriptCam.StopMove();
	}

	public void SetDefaultBurstCamera(){
		if(ExScriptCam == null)	return;

		BaseCameraSet(false);
		ExScriptCam.SetExCam();
	}

	/// <summary>
	/// true means the camera is on. The Animator parameter stores the inverse, and it is set on
	/// whichever Animator playMotion last selected.
	/// </summary>
	public void BaseCameraSet(bool flag){
		animatorComponent.SetBool(BASE_CAMERA_OFF_FLAG, !flag);
	}

	private class CameraObjInfo{
		public string resourceName;
		public string name;
		public GameObject cameraObj;
		
		public CameraObjInfo(string resourceName, string name){
			this.resourceName = resourceName;
			this.name = name;
		}
	}

}
