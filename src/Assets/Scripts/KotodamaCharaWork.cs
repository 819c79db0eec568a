/*
 * Drives one animated character by forwarding calls to the model, body animator, face animator,
 * extra-motion, eye, lip-sync and camera components that Init collects from two scene objects.
 * Card playback follows one pattern. A Set method refuses while the model is still loading, then
 * swaps the dress and loads the scene animation. A coroutine then waits for loading to finish
 * before starting motion. IsCardPlayActive and IsCardEndActive stay raised while those coroutines
 * run, so callers can poll them, and CardEnd waits for play to clear before closing the scene.
 * Touch reactions pick random face triggers, and the preview path renames part of the bone
 * hierarchy around its playback start.
 */
using UnityEngine;
using System.Collections;

public class KotodamaCharaWork : MonoBehaviour
{
	/// <summary>
	/// gObj is the root object given to Init. Every component field below comes from it except
	/// kCamera, which comes from camera_object.
	/// </summary>
	GameObject gObj = null;
	KotodamaModel kModel = null;
	KotodamaAnimator kAnimator = null;
	KotodamaAnimator2 kAnimator2 = null;
	KotodamaExMotion kExMotion = null;
	KotodamaEye kEye = null;
	KotodamaLipsync kLip = null;
	KotodamaCamera kCamera = null;

	/// <summary>
	/// Raised by CardPlay, CardPlayBurst, CardPlayBurstDmy and CardPlayPreview while they wait for
	/// loading and start playback. CardEnd blocks on it, so ending a card cannot overtake a start
	/// that is still in progress.
	/// </summary>
	public bool IsCardPlayActive = false;
	/// <summary>
	/// True from the start of CardEnd until the face, eyes and base motions have been reset, for
	/// callers that must wait out the closing animation.
	/// </summary>
	public bool IsCardEndActive = false;

	/// <summary>
	/// Mirrors the last value given to SetActive. It is not read back from gObj, so activating gObj
	/// by other means does not change it.
	/// </summary>
	public bool IsDispFlag{get;private set;}
	/// <summary>
	/// Reads straight through to kModel, so it throws if used before Init has run.
	/// </summary>
	public int BaseSeiyuModelNo{get{return kModel.BaseSeiyuModelNo;}}

	public System.Collections.Generic.List<string> b_strs = new System.Collections.Generic.List<string>();
	public System.Collections.Generic.List<GameObject> base_objs = new System.Collections.Generic.List<GameObject>();
	/// <summary>
	/// Filled by renams with the objects whose names get the suffix, and read by back_renams to
	/// strip it. If renams runs twice without back_renams in between, the first list is cleared and
	/// those names keep the suffix.
	/// </summary>
	public System.Collections.Generic.List<GameObject> drop_objs = new System.Collections.Generic.List<GameObject>();
	/// <summary>
	/// Suffix appended by renams and removed by back_renams. Removal uses Replace, so any name that
	/// already contained this text would lose that part as well.
	/// </summary>
	string add_wards = "___AAA____AAA___A_A_A__A_a";
	/// <summary>
	/// Paths looked up relative to the Waist bone's parent in renams. Objects found at these paths
	/// keep their names. A path that does not resolve on the current model is skipped rather than
	/// causing a failure.
	/// </summary>
	string[] bones_new = new string[]
	{
		"root",
		"root/bone_ Footsteps",
		"root/bone_Pelvis",
		"root/bone_Pelvis/bone_Spine0",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Bust",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Bust/TouchCollision0080",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger00_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger00_L/bone_Finger01_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger00_L/bone_Finger01_L/bone_ L Finger0Nub",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger10_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger10_L/bone_Finger11_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger10_L/bone_Finger11_L/bone_ L Finger1Nub",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger20_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger20_L/bone_Finger21_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger20_L/bone_Finger21_L/bone_ L Finger2Nub",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger30_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger30_L/bone_Finger31_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger30_L/bone_Finger31_L/bone_ L Finger3Nub",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger40_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger40_L/bone_Finger41_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/bone_Finger40_L/bone_Finger41_L/bone_ L Finger4Nub",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/TouchCollision0090",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_Twist_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_UpperArm_Twist_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger00_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger00_R/bone_Finger01_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger00_R/bone_Finger01_R/bone_ R Finger0Nub",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger10_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger10_R/bone_Finger11_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger10_R/bone_Finger11_R/bone_ R Finger1Nub",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger20_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger20_R/bone_Finger21_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger20_R/bone_Finger21_R/bone_ R Finger2Nub",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger30_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger30_R/bone_Finger31_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger30_R/bone_Finger31_R/bone_ R Finger3Nub",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger40_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger40_R/bone_Finger41_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/bone_Finger40_R/bone_Finger41_R/bone_ R Finger4Nub",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/TouchCollision0090",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_Twist_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_UpperArm_Twist_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_L",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/bone_Calf_L",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/bone_Calf_L/bone_Foot_L",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/bone_Calf_L/bone_Foot_L/bone_Toe_L",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/bone_Calf_L/bone_Foot_L/bone_Toe_L/bone_ L Toe0Nub",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_R",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/bone_Calf_R",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/bone_Calf_R/bone_Foot_R",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/bone_Calf_R/bone_Foot_R/bone_Toe_R",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/bone_Calf_R/bone_Foot_R/bone_Toe_R/bone_ R Toe0Nub",
	};
	string[] bones = new string[]
	{
		"root/bone_Pelvis/ACC_Waist_L",
		"root/bone_Pelvis/ACC_Waist_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/ACC_Body_B",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/ACC_Body_F",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/TouchCollision0070",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/TouchCollision0090",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/ACC_Arm_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L/TouchCollision0090",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_Twist_L/ACC_Hand_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/TouchCollision0090",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/TouchCollision0090/TouchCollision0090",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/TouchCollision0070",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/ACC_Arm_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R/TouchCollision0090",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_Twist_R/ACC_Hand_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/TouchCollision0090",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/TouchCollision0090/TouchCollision0090",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/TouchCollision0090",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/ACC_Face",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/ACC_Head",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/ACC_Head_B",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_ HeadNub",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_BlushCheek_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_BlushCheek_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Brow1_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Brow1_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Brow2_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Brow2_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Brow3_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Brow3_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Cheek_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Cheek_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_eye_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_eye_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid1_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid1_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid2_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid2_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid3_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid3_L/bone_Eyelid9_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid3_L/TouchCollision0020",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid3_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid3_R/TouchCollision0020",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid3_R/bone_Eyelid9_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid4_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid4_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid5_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid5_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid6_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid6_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid7_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid7_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid8_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Eyelid8_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Mouth1",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Mouth2",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Mouth3",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Mouth4",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Mouth5",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Mouth6",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Mouth7",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Mouth8",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Nose",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Tear_L",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_Tear_R",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_UnderTooth",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_UpperTooth",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/TouchCollision0030",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/TouchCollision0030",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/TouchCollision0040",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/TouchCollision0050",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/TouchCollision0010",
		"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/TouchCollision0060",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/TouchCollision0110",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/TouchCollision0110/TouchCollision0110",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/TouchCollision0110/TouchCollision0110/TouchCollision0110",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/ACC_Thigh_L",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/bone_Calf_L/TouchCollision0110",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/bone_Calf_L/TouchCollision0110/TouchCollision0110",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/bone_Calf_L/TouchCollision0110/TouchCollision0110/TouchCollision0110",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/bone_Calf_L/ACC_Foot_L",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/TouchCollision0110",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/TouchCollision0110/TouchCollision0110",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/TouchCollision0110/TouchCollision0110/TouchCollision0110",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/ACC_Thigh_R",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/bone_Calf_R/TouchCollision0110",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/bone_Calf_R/TouchCollision0110/TouchCollision0110",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/bone_Calf_R/TouchCollision0110/TouchCollision0110/TouchCollision0110",
		"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/bone_Calf_R/ACC_Foot_R",
		"root/bone_Pelvis/bone_Spine0/TouchCollision0100",
	};

	/// <summary>
	/// Must run before any other member, since they all reach through these fields. Only
	/// KotodamaAnimator2 is added when missing. The model, animator, extra-motion, eye and lip-sync
	/// components must already be on root_object, and the camera component on camera_object. A
	/// missing KotodamaExMotion fails at once below; the others fail on first use.
	/// </summary>
	public void
	Init(GameObject root_object, GameObject camera_object, GameObject effect_2d_yard, GameObject fade_obj)
	{
		gObj = root_object;
		kModel = gObj.GetComponent<KotodamaModel>() as KotodamaModel;
		kAnimator = gObj.GetComponent<KotodamaAnimator>() as KotodamaAnimator;
		kAnimator2 = gObj.GetComponent<KotodamaAnimator2>() as KotodamaAnimator2;
		if(!kAnimator2){
			kAnimator2 = gObj.AddComponent<KotodamaAnimator2>() as KotodamaAnimator2;
		}
		kExMotion = gObj.GetComponent<KotodamaExMotion>() as KotodamaExMotion;
		kEye = gObj.GetComponent<KotodamaEye>() as KotodamaEye;
		kLip = gObj.GetComponent<KotodamaLipsync>() as KotodamaLipsync;
		kCamera = camera_object.GetComponent<KotodamaCamera>() as KotodamaCamera;
		// Hands the camera component, 2D effect object and fade object to the extra-motion
		// component so scripted extra motions can drive them.
		kExMotion.kotodamaCamera = kCamera;
		kExMotion.effect2dYard = effect_2d_yard;
		kExMotion.SetFadeObj(fade_obj);
	}
	public void SetDefaultBurstCamera()
	{
		kCamera.SetDefaultBurstCamera();
	}
	public void SetModelAwake(KotodamaModel.AwakeLoadMode mode)
	{
		kModel.awakeLoadMode = mode;
	}

	public bool LipSyncIsActive{get{return kLip.IsActive;}}
	public float LipSyncNormalized{get{return kLip.normalizedTime;}}
	/// <summary>
	/// When hiding, lip-sync face parameters are reset first, while gObj is still active. Showing
	/// leaves them as they are.
	/// </summary>
	public void SetActive(bool flag)
	{
		if( flag==false ){kLip.ResetFaceParam();}
		IsDispFlag = flag;
		gObj.SetActive( flag );
	}
	/// <summary>
	/// Every dress change starts with ResetDress. An id of 0 selects the initial dress; any other
	/// value is passed to SetCardDress.
	/// </summary>
	public void SetDressSetId(int id)
	{
		kModel.ResetDress();
		if(id==0){kModel.SetInitDress();}
		else{kModel.SetCardDress(id);}
	}
	public void SetDressSet(Brinotor.DressSet drs_set)
	{
		kModel.ResetDress();
		kModel.DressSetLoad(drs_set);
	}

	public bool IsExMotionCommandOver()
	{
		return kExMotion.exScript.IsActive;
	}
	public bool IsExMotionVoiceCommand()
	{
		return kExMotion.exScript.IsVoice;
	}
	public void SetExMotion(string str, string voice_file)
	{
		kExMotion.playExMotion( str, voice_file);
	}
	public void StopExMotion()
	{
		kExMotion.StopExMotion();
	}
	/// <summary>
	/// Coroutine for StartCoroutine. Because yield return 0 resumes on the next frame, it polls
	/// IsLoadingCheck once per frame. It starts the extra motion only once all three components
	/// have started and no model load is pending.
	/// </summary>
	public IEnumerator EntrySetExMotion(string str, string voice_file)
	{
		while( IsLoadingCheck ){yield return 0;}
		Debug.Log("CoroutineSetExMotion End");
		SetExMotion(str, voice_file);
	}

	public void MotionEndBool( bool flag )
	{
		kAnimator.playMotionBool("End_bool", flag);
	}

	/// <summary>
	/// True while any of kModel, kAnimator or kExMotion has not yet reported IsStart, or while a
	/// model load is in flight. It is false only when all four conditions clear.
	/// </summary>
	public bool IsLoadingCheck
	{
		get
		{
			if(		!kModel.IsStart 
				||	!kAnimator.IsStart
				||	!kExMotion.IsStart
				||	kModel.modelLoadingFlag
			){return true;}
			return false;
		}
	}

	public GameObject GetModelBornObject( KotodamaModel.ModelBornList m_born )
	{
		return kModel.GetModelBornListLink(m_born);
	}

	/// <summary>
	/// Builds a card from this character's base model number and the given id, with 1 as the third
	/// argument, and returns whatever the Card overload returns.
	/// </summary>
	public bool SetCard(int c_id)
	{
		Brinotor.Card cd = new Brinotor.Card(BaseSeiyuModelNo, c_id, 1);
		return SetCard(cd);
	}
	/// <summary>
	/// Returns false and changes nothing while a model load is pending. Otherwise it returns true
	/// and playback continues in CardPlay on later frames.
	/// </summary>
	public bool SetCard(Brinotor.Card cd)
	{
		if( kModel.modelLoadingFlag ){return false;}
		//軟体運動リトライ
		if( KotodamaExScript.IsSpringBurstCommand(cd.ExMotionScriptBurst) )
		{
			Brinotor.KotodamaSpringManager.IsActiveSystem = true;
		}
		else
		{
			Brinotor.KotodamaSpringManager.IsActiveSystem = false;
		}
		// The animation load and dress swap are issued here. CardPlay then waits on
		// modelLoadingFlag before playing, so motion never starts on a half-loaded dress.
		kAnimator.LoadAnimation( cd.SceneFileNameBurst );
		kModel.ResetDress();
		kModel.SetCardDress(cd);
		// Debug(ここをつけると表情が切り替わる)
		kAnimator2.playMotionBool("FMT00000_00_trg", false);
		StartCoroutine(CardPlay(cd));
		return true;
	}
	/// <summary>
	/// Waits for any model load, then one extra frame, then starts body motion and the limited
	/// extra motion together. The trailing frame keeps IsCardPlayActive raised until both have had
	/// a frame to begin.
	/// </summary>
	IEnumerator CardPlay(Brinotor.Card cd)
	{
		IsCardPlayActive = true;
		while( kModel.modelLoadingFlag ){yield return 0;}
		yield return 0;
		kAnimator.playMotion(cd.SceneFileNameBurst);
		kExMotion.playExMotionLimitation( cd.ExMotionScriptBurst , cd.VoiceBurst );
		yield return 0;
		IsCardPlayActive = false;
	}
	public void SetExMotionLimitation( string str , string voice_file )
	{
		kExMotion.playExMotionLimitation( str , voice_file );
	}

	/// <summary>
	/// Only queues loading: voice lip data and voice audio at normal cache level, the scene
	/// animation, and a dress request. Nothing plays here, and the current dress is not reset.
	/// </summary>
	public void LoadRequestBurst(Brinotor.Card cd)
	{
		ResourceLoader.instance.LoadResourceRequestAsync(Brinotor.KotodamaCommon.VoiceLipFileName(cd.VoiceBurst), CacheLevel.Normal);
		ResourceLoader.instance.LoadResourceRequestAsync(Brinotor.KotodamaCommon.VoiceFileName(cd.VoiceBurst), CacheLevel.Normal);
		kAnimator.LoadAnimation( cd.SceneFileNameBurst );
		kModel.SetCardDressRequest(cd);
	}

	/// <summary>
	/// Uses the same refusal rule as SetCard, but swaps the dress before loading the animation.
	/// With skip_flag true no motion starts, yet CardPlayBurstDmy still holds IsCardPlayActive
	/// until loading ends, so CardEnd keeps its ordering.
	/// </summary>
	public bool SetCardBurst(Brinotor.Card cd, bool skip_flag)
	{
		if( kModel.modelLoadingFlag ){return false;}
		kModel.ResetDress();
		kModel.SetCardDress(cd);
		kAnimator.LoadAnimation( cd.SceneFileNameBurst );
		kAnimator2.playMotionBool("FMT00000_00_trg", false);
		if(!skip_flag){
			StartCoroutine(CardPlayBurst(cd));
		}else{
			StartCoroutine(CardPlayBurstDmy());
		}
		return true;
	}
	/// <summary>
	/// Keeps the same timing as CardPlayBurst (wait for loading, then one extra frame) without
	/// starting anything.
	/// </summary>
	IEnumerator CardPlayBurstDmy()
	{
		IsCardPlayActive = true;
		while( kModel.modelLoadingFlag ){yield return 0;}
		yield return 0;
		IsCardPlayActive = false;
	}

	/// <summary>
	/// Unlike CardPlay, this does not start the body motion itself. The whole burst is handed to
	/// kExMotion.playExMotionBurst with the card.
	/// </summary>
	IEnumerator CardPlayBurst(Brinotor.Card cd)
	{
		IsCardPlayActive = true;
		while( kModel.modelLoadingFlag ){yield return 0;}
		yield return 0;
		kExMotion.playExMotionBurst(cd);
		yield return 0;
		IsCardPlayActive = false;
	}

	/// <summary>
	/// Touches neither dress nor animation. It only clears the face trigger and, unless skipped,
	/// starts the card's extra motion. It starts no coroutine, so IsCardPlayActive is left as it
	/// was.
	/// </summary>
	public bool SetCardNormal(Brinotor.Card cd, bool skip_flag)
	{
		if( kModel.modelLoadingFlag ){return false;}
		kAnimator2.playMotionBool("FMT00000_00_trg", false);
		if(!skip_flag){kExMotion.playExMotionCard(cd);}
		return true;
	}
	/// <summary>
	/// Returns at once. Poll IsCardEndActive to learn when the end sequence has finished.
	/// </summary>
	public void CardPlayEnd()
	{
		StartCoroutine(CardEnd());
	}
	IEnumerator CardEnd()
	{
		IsCardEndActive = true;
		Debug.Log("CardEnd!Start");
		// Waiting here keeps End_bool from being set before a pending start has issued its motion.
		while(IsCardPlayActive){yield return 0;}
		kAnimator.playMotionBool("End_bool", true);
		// Without this frame, IsScenePlay would be read in the same frame that End_bool was set.
		yield return 0;
		while(kAnimator.IsScenePlay){yield return 0;}
		// After the scene stops, End_bool is cleared and body and face return to their base
		// triggers. Cheek and tear flags are then cleared and eye tracing is turned off. The body
		// and face reset matches the neutral state SetCardPreview sets up.
		kAnimator.IsNotAutoReposit = false;
		Debug.Log("CardEnd!End");
		kAnimator.playMotionBool("End_bool", false);
		kAnimator.playInitMotion();
		kAnimator.playMotionBase("MT00000_00_trg", -1);

		kAnimator2.playMotionBase("FMT00000_00_trg", -1);
		kAnimator2.playMotionBool("Cheek_bool", false);
		kAnimator2.playMotionBool("Tear_bool", false);
		kEye.traceFlag = false;
		IsCardEndActive = false;
	}
	/// <summary>
	/// Returns to the initial dress and init motion at once, without any of the waiting CardEnd
	/// does. It returns true in every case.
	/// </summary>
	public bool EndBurst()
	{
		kModel.ResetDress();
		kModel.SetInitDress();
		kAnimator.playInitMotion();
		return true;
	}
	/// <summary>
	/// Uses the same base triggers CardEnd finishes with, but leaves cheek, tear and eye state
	/// untouched.
	/// </summary>
	public void DefaultMotion()
	{
		kAnimator.playMotionBase("MT00000_00_trg", -1);

		kAnimator2.playMotionBase("FMT00000_00_trg", -1);
	}
	//For Sound Editor
	public void DefaultFaceMotionFlagOff()
	{
		kAnimator2.playMotionBool("FMT00000_00_trg", false);
	}
	public float NowFrame
	{get{return kAnimator.NowFrame;}}
	public float TotalFrame
	{get{return kAnimator.TotalFrame;}}
	public float NormalizedTime
	{get{return kAnimator.NormalizedTime;}}

	// Camera Motion
	public void CameraMotion(string trg_str)
	{
		kCamera.playMotionBase(trg_str);
	}
	/// <summary>
	/// The three CameraMotion overloads pass a trigger name, a bool parameter or an int parameter
	/// to the matching kCamera.playMotionBase overload.
	/// </summary>
	public void CameraMotion(string bool_str, bool flag)
	{
		kCamera.playMotionBase(bool_str, flag);
	}
	public void CameraMotion(string int_str, int param)
	{
		kCamera.playMotionBase(int_str, param);
	}
	/// <summary>
	/// Switching the camera mode and pointing the eyes at kCamera.targetCameraObject go together.
	/// CameraNormalMode undoes both, while CameraViewSetting and CameraViewClear change only the
	/// eyes.
	/// </summary>
	public void CameraTraceMode()
	{
		kCamera.ChangeViewCameraMode();
		kEye.CameraViewSetting(kCamera.targetCameraObject);
	}
	public void CameraNormalMode()
	{
		kCamera.ChangeNormalCameraMode();
		kEye.CameraViewClear();
	}
	public void CameraViewSetting()
	{
		kEye.CameraViewSetting(kCamera.targetCameraObject);
	}
	public void CameraViewClear()
	{
		kEye.CameraViewClear();
	}
	public void SetCameraTargetStopFlag(bool flag)
	{
		kEye.eyeStopFlag = flag;
	}
	public void BaseCameraSetOn()
	{
		kCamera.BaseCameraSet(true);
	}
	public void BaseCameraSetOff()
	{
		kCamera.BaseCameraSet(false);
	}

	public void SetPressed()
	{
		// Integer Range excludes its upper bound, so rolls run from 0 to 698, and dividing by 100
		// gives steps 0 to 6. Steps 4 and 6 have no case and fall to the default, so it takes 199
		// of 699 rolls. For example, a roll of 523 gives step 5 and FMT00010, while 650 gives step
		// 6 and FMT00016. Cheek_bool is false only on step 1.
		int pr_step = UnityEngine.Random.Range(0,699)/100;
		kAnimator2.playMotionBool("Cheek_bool",((pr_step==1)?false:true));
		kAnimator2.playMotionBool("FMT00000_00_trg", false);
		switch(pr_step)
		{
			case 0:
			kAnimator2.playMotionBase("FMT00003_00_trg", -1);
			break;
			case 1:
			kAnimator2.playMotionBase("FMT00004_00_trg", -1);
			break;
			case 2:
			kAnimator2.playMotionBase("FMT00006_00_trg", -1);
			break;
			case 3:
			kAnimator2.playMotionBase("FMT00007_00_trg", -1);
			break;
			case 5:
			kAnimator2.playMotionBase("FMT00010_00_trg", -1);
			break;
			default:
			kAnimator2.playMotionBase("FMT00016_00_trg", -1);
			break;
		}
	}
	public void SetPressed2()
	{
		// Cheek is always turned on here, unlike SetPressed, where step 1 turns it off.
		kAnimator2.playMotionBool("Cheek_bool", true);
		kAnimator2.playMotionBool("FMT00000_00_trg", false);
		// Rolls run from 0 to 498, so steps run from 0 to 4. Step 4 (rolls 400 to 498) has no case
		// and takes the default, FMT00014. For example, a roll of 250 gives step 2 and FMT00006.
		int pr_step = UnityEngine.Random.Range(0,499)/100;
		switch(pr_step)
		{
			case 0:
			kAnimator2.playMotionBase("FMT00001_00_trg", -1);
			break;
			case 1:
			kAnimator2.playMotionBase("FMT00002_00_trg", -1);
			break;
			case 2:
			kAnimator2.playMotionBase("FMT00006_00_trg", -1);
			break;
			case 3:
			kAnimator2.playMotionBase("FMT00010_00_trg", -1);
			break;
			default:
			kAnimator2.playMotionBase("FMT00014_00_trg", -1);
			break;
		}
	}
	/// <summary>
	/// This is the only touch reaction that raises Tear_bool; ReleasePressed, CardEnd and
	/// SetCardPreview clear it.
	/// </summary>
	public void SetPressed3()
	{
		kAnimator2.playMotionBool("Tear_bool", true);
		kAnimator2.playMotionBool("Cheek_bool", false);
		kAnimator2.playMotionBase("FMT00016_00_trg", -1);
	}

	/// <summary>
	/// Always clears tear and cheek. With hate_limit_flag true, the current face motion stays in
	/// place instead of returning to the base face trigger.
	/// </summary>
	public void ReleasePressed(bool hate_limit_flag)
	{
		kAnimator2.playMotionBool("Tear_bool", false);
		kAnimator2.playMotionBool("Cheek_bool", false);
		if(!hate_limit_flag)
		{
			kAnimator2.playMotionBase("FMT00000_00_trg", -1);
		}
	}

	public void DebugModelCaptureStart(string str)
	{
		// Runs the face animator at normal speed so DebugModelCaptureIsEnd can watch it reach the
		// end.
		kAnimator2.SetSpeed(1.0f);
	}
	/// <summary>
	/// Poll once per frame after DebugModelCaptureStart. When the reported normalized time passes
	/// 1.0 (for example 1.02), speed drops to 0, so the pose freezes, and true is returned. A value
	/// of exactly 1.0 still counts as not finished.
	/// </summary>
	public bool DebugModelCaptureIsEnd()
	{
		float normal = kAnimator2.CaptureDebugNormalizedTime(3);
		bool flag = normal>1.0f;
		if( flag ){
			kAnimator2.SetSpeed(0.0f);
		}
		return flag;
	}

	
	/// <summary>
	/// Puts the character into a neutral state instead of wearing the card's dress: initial dress,
	/// init and base motions, cheek and tear off. It then starts CardPlayPreview, and returns false
	/// while a model load is pending.
	/// </summary>
	public bool SetCardPreview(Brinotor.Card cd)
	{
		if( kModel.modelLoadingFlag ){return false;}
		kAnimator.LoadAnimation( cd.SceneFileNameBurst );
		kModel.ResetDress();
		kModel.SetInitDress();
		kAnimator.playInitMotion();
		kAnimator.playMotionBase("MT00000_00_trg", -1);
		kAnimator2.playMotionBase("FMT00000_00_trg", -1);
		kAnimator2.playMotionBool("Cheek_bool", false);
		kAnimator2.playMotionBool("Tear_bool", false);
		kAnimator2.playMotionBool("FMT00000_00_trg", false);
		StartCoroutine(CardPlayPreview(cd));
		return true;
	}
	/// <summary>
	/// InitializeExtraForce is static and stays true for the whole coroutine, about 0.6 seconds
	/// past the playback start, so it affects every spring bone during that window.
	/// </summary>
	IEnumerator CardPlayPreview(Brinotor.Card cd)
	{
		IsCardPlayActive = true;
		Brinotor.KotodamaSpringBone.InitializeExtraForce = true;
		while( kModel.modelLoadingFlag ){yield return 0;}
		// ヒエラルキーを並べ替える
		GameObject parent = kModel.GetModelBornListLink(KotodamaModel.ModelBornList.Waist).transform.parent.gameObject;
		renams(parent);
		yield return 0;
		kAnimator.playMotion(cd.SceneFileNameBurst);
		kExMotion.playExMotionLimitation( cd.ExMotionScriptBurst , cd.VoiceBurst );
		yield return 0;
		// IsCardPlayActive clears before the hierarchy is restored, so a CardEnd waiting on it may
		// proceed while the renamed objects still carry the suffix.
		IsCardPlayActive = false;
		yield return new WaitForSeconds(0.1f);
		// ヒエラルキーを戻す
		Vector3 p_pos = kModel.GetModelBornListLink(KotodamaModel.ModelBornList.Waist).transform.localPosition;
		p_pos.x=0.0f;p_pos.y=0.0f;p_pos.z=-p_pos.z;
		kModel.GetModelBornListLink(KotodamaModel.ModelBornList.Waist).transform.parent.localPosition = p_pos;
		back_renams(parent);
		yield return new WaitForSeconds(0.5f);
		Brinotor.KotodamaSpringBone.InitializeExtraForce = false;
	}
	/// <summary>
	/// Keeps every object found at a bones_new path. Each other object that
	/// GameObjectExtensions.GetChildren returns for parent with true gets the suffix and is
	/// recorded in drop_objs. Until back_renams runs, the renamed objects no longer answer lookups
	/// by their old names.
	/// </summary>
	void renams(GameObject parent)
	{
		base_objs.Clear();
		drop_objs.Clear();
		for(int i=0;i<bones_new.Length;i++)
		{
			var tmp_o = parent.transform.FindChild(bones_new[i]);
			if(tmp_o!=null){base_objs.Add(tmp_o.gameObject);}
		}
		foreach(var tmp_h in GameObjectExtensions.GetChildren(parent, true))
		{
			if(!base_objs.Contains(tmp_h))
			{
				drop_objs.Add(tmp_h);
			}
		}
		foreach(var tmp_g in drop_objs)
		{
			tmp_g.name = tmp_g.name+add_wards;
		}
	}
	/// <summary>
	/// Strips the suffix only from the objects recorded by the last renams. Objects added under
	/// parent since then are not touched.
	/// </summary>
	void back_renams(GameObject parent)
	{
		foreach(var tmp_g in drop_objs)
		{
			tmp_g.name = tmp_g.name.Replace(add_wards, string.Empty);
		}
	}
}
