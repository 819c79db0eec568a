/*
 * Builds a dressed character on this GameObject from loaded model parts: one base body, plus one
 * part per dress item. Awake chooses where the character comes from, using the parent's name and
 * awakeLoadMode. ModelLoad then asks ResourceLoader for each model file, and the completion
 * callbacks create each part inactive under this transform. BaseModelLoad links the bones, makes a
 * face-only copy and connects the animators, eye and lipsync components. Update keeps calling
 * loadZeroSetting, which waits until all counted loads have finished and kAnimator has started,
 * then sorts the parts and attaches them. The two helper classes store a transform's local pose
 * for reparenting and copy one transform onto another.
 */
using System;
using System.Collections.Generic;
using UniLinq;
using UnityEngine;
using Brinotor;

/// <summary>
/// Unity adds these required components automatically; KotodamaAnimator2 is not in this list and is
/// added in Awake when it is missing.
/// </summary>
[RequireComponent(typeof(KotodamaEye))]			//目(顔---のまま)
[RequireComponent(typeof(KotodamaAnimator))]	//body
[RequireComponent(typeof(KotodamaExMotion))]	//体全体(顔以外)
[RequireComponent(typeof(KotodamaLipsync))]		//唇のシンク
[RequireComponent(typeof(KotodamaModelEx))]		//モデル操作(顔込み)
public class KotodamaModel : MonoBehaviour
{
	/// <summary>
	/// Name given to the created base model object.
	/// </summary>
	private const string BASE_MODEL_NAME = "base";
	
	//--------------------------------------
	private GameObject baseModel;
	/// <summary>
	/// First non-null dress set passed to DressSetLoad; SetInitDress loads it again.
	/// </summary>
	private Brinotor.DressSet initDressSet;

	KotodamaAnimator kAnimator;
	/// <summary>
	/// Drives the Animator of the face copy (copyModel).
	/// </summary>
	KotodamaAnimator2 kAnimator2;
	//----
	GameObject copyModel;
	
	KotodamaEye kEye;
	KotodamaLipsync kLip;
	KotodamaModelEx kModelEx;
	/// <summary>
	/// Counts frames so that ChangeDressSet stays true through one Update and is cleared on the
	/// next Update.
	/// </summary>
	private int changeWait = 0;
	//---------特殊効果
	public GameObject effectObj;
	public Animator effectAnimatorComponent;
	//--------------------------------------

	public enum AwakeLoadMode
	{
		Auto,	//必要とあらばassetlistから引っ張ってくる
		User,	//ユーザ用
		Enemy,	//相手方ユーザ
		Adv,	//ローカルデータから
	};
	/// <summary>
	/// Goes up by one in loadRequest and down by one in InstantiateModel for each finished
	/// callback; loadZeroSetting waits for zero.
	/// </summary>
	private int modelLoadCount = 0;		//ロード中セットをカウント
	public	bool modelLoadingFlag = false;	//モデルローディング中か

	/// <summary>
	/// Number of the model to build; Awake may take it from the object's name (for example,
	/// "Chara3" gives 3).
	/// </summary>
	public int BaseSeiyuModelNo;					//ベースとなるキャラのモデル番号
	[HideInInspector]
	public	AwakeLoadMode	awakeLoadMode;			//アウェイク時に整形データを作るかどうか

	/// <summary>
	/// Component references are fetched before any load starts, because the load paths and
	/// BaseModelLoad use them.
	/// </summary>
	void Awake()
	{
		int charaId = 0;
		kAnimator = GetComponent<KotodamaAnimator>();
		kAnimator2= GetComponent<KotodamaAnimator2>();
		if (!kAnimator2) {
			kAnimator2 = gameObject.AddComponent<KotodamaAnimator2>();
		}
		kEye = GetComponent<KotodamaEye>();
		kLip = GetComponent<KotodamaLipsync>();
		kModelEx = GetComponent<KotodamaModelEx>();

		// The order of this list sets which part categories are kept, and in what order they are
		// attached, in loadZeroSetting.
		ModelSortList.Add (Brinotor.DressBase.DressCategory.Body);
		ModelSortList.Add (Brinotor.DressBase.DressCategory.Hair);
		ModelSortList.Add (Brinotor.DressBase.DressCategory.Shoes);
		ModelSortList.Add (Brinotor.DressBase.DressCategory.Hand);
		ModelSortList.Add (Brinotor.DressBase.DressCategory.AccessoriesHead);
		ModelSortList.Add (Brinotor.DressBase.DressCategory.AccessoriesFace);
		ModelSortList.Add (Brinotor.DressBase.DressCategory.AccessoriesBody);
		ModelSortList.Add (Brinotor.DressBase.DressCategory.AccessoriesHand);
		ModelSortList.Add (Brinotor.DressBase.DressCategory.AccessoriesEar);
		ModelSortList.Add (Brinotor.DressBase.DressCategory.AccessoriesMouth);

		// Reads the parent's name, so this object must have a parent. A "debugView" parent loads
		// only the bare base model with no dress.
		if (this.transform.parent.name.CompareTo ("debugView") == 0) {
			// For example, "Chara2" becomes "2" and then 2; a name that is not a number, such as
			// "CharaA", gives 0.
			String sString = transform.name.Replace ("Chara", String.Empty);
			
			int n;
			bool isNumeric = int.TryParse(sString, out n);
			if(isNumeric) {
				this.BaseSeiyuModelNo = int.Parse(sString);
			}else {
				this.BaseSeiyuModelNo = 0;
			}
			ModelLoad (Brinotor.Dress.BaseModelFileName (this.BaseSeiyuModelNo), LoadMode.Base);
		} else if (awakeLoadMode == AwakeLoadMode.User) {
			UserModelLoad (KotodamaCommon.myStatus);
			// Uses the seiyu's CharaNo, or 0 when there is no seiyu; a 0 falls back to
			// BaseSeiyuModelNo below.
			charaId = KotodamaCommon.myStatus.GetSeiyu () != null ? KotodamaCommon.myStatus.GetSeiyu ().CharaNo : 0;
		} else if(awakeLoadMode == AwakeLoadMode.Enemy){
			UserModelLoad(KotodamaCommon.enemyStatus);
			charaId = KotodamaCommon.enemyStatus.GetSeiyu () != null ? KotodamaCommon.enemyStatus.GetSeiyu ().CharaNo : 0;
		}else if(awakeLoadMode == AwakeLoadMode.Adv){
			// This starting value is always replaced by one of the two branches below, so a name
			// that is not a number gives 0.
			int m_charaNo=1;
			String sString = transform.name.Replace ("Chara", String.Empty);
			int n;
			bool isNumeric = int.TryParse(sString, out n);
			if(isNumeric) {
				m_charaNo = int.Parse(sString);
			}else {
				m_charaNo = 0;
			}
			UserCharactorModelLoad(m_charaNo);
		}else if (this.transform.parent.name.CompareTo ("Adv") == 0){

			int m_userCharaId=0;
			bool is_resurt=false;
			// is_resurt becomes true in the create and adv scenes, which blocks the own-user
			// branch below.
			if(SingletonMonoBehaviour<GameMain>.IsObj != null){
				m_userCharaId = KotodamaDataManager.u_chara.charaId;
				if(SingletonMonoBehaviour<GameMain>.instance.SceneCheck (GameScene.create_user)||
				   SingletonMonoBehaviour<GameMain>.instance.SceneCheck (GameScene.create_character)||
				   SingletonMonoBehaviour<GameMain>.instance.SceneCheck (GameScene.create_user_v2)||
				   SingletonMonoBehaviour<GameMain>.instance.SceneCheck (GameScene.create_character_v2) || SingletonMonoBehaviour<GameMain>.instance.SceneCheck (GameScene.adv)){
					is_resurt=true;
				}
			}
			String sString = transform.name.Replace ("Chara", String.Empty);
			int n;
			bool isNumeric = int.TryParse(sString, out n);
			if(isNumeric) {
				this.BaseSeiyuModelNo = int.Parse(sString);
			}else {
				this.BaseSeiyuModelNo = 0;
			}
			// Numbers above 4 look up the m_Chara whose modelCharaId matches and load that seiyu.
			// A number equal to the user's charaId, outside those scenes, loads the user's own
			// model. Any other number loads the seiyu with that id.
			if(BaseSeiyuModelNo >4){
				var m_mst = KotodamaDataManager.getMst<m_Chara>().Where(p=>p.modelCharaId==this.BaseSeiyuModelNo);
				m_Chara m_chara = m_mst.FirstOrDefault ();
				if (m_chara != null) {
					SeiyuModelLoad(SingletonMonoBehaviour<AllCsvList>.instance.GetSeiyu2Id(m_chara.id));
				}
			}else if(m_userCharaId == this.BaseSeiyuModelNo && is_resurt==false){
				//自分
				UserModelLoad (KotodamaCommon.myStatus);
			}else{
				//キャラ
				SeiyuModelLoad(SingletonMonoBehaviour<AllCsvList>.instance.GetSeiyu2Id(this.BaseSeiyuModelNo));
			}
		}
		// Fallback used, for example, in the debugView case, where charaId is never set above.
		if (charaId == 0) {
			charaId = this.BaseSeiyuModelNo;
		}
		//---------------------------------
		var m_state = KotodamaDataManager.getMst<m_Chara>().Where(p=>p.id==charaId);
		m_Chara m_chara2 = m_state.FirstOrDefault ();
		if (m_chara2 != null) {
			var scaleSlider = gameObject.GetComponent<ScaleSlider> ();
			if(!scaleSlider){
				scaleSlider = gameObject.AddComponent<ScaleSlider> ();
			}
			// The height is divided by 1000; a height of 1580 gives sizeSlider 1.58.
			scaleSlider.sizeSlider = m_chara2.height/1000f;			
		}
	}

	//base_obj = ベースモデルのdefoultのもの
	private void BaseModelLoad(GameObject base_obj)
	{
		//----------モデルのおおもとパーツのリンクを作る
		//------composition
		foreach (ModelBornList m_born in Enum.GetValues(typeof(ModelBornList))) {
			// Fills bodyBornList from base_obj. Dictionary.Add throws on a key that already
			// exists, so this can run only once per instance.
			ModelBornListLink (bodyBornList,m_born, base_obj);
		}
		kAnimator.SetAnimator(base_obj.transform.GetComponent<Animator>(), Brinotor.KotodamaCommon.BaseAnimationNameBody(BaseSeiyuModelNo));

		// The eye component gets the head and eye bones through the links just made.
		kEye.HeadObj = GetModelBornListLink (ModelBornList.Head);
		kEye.LeftEyeObj = GetModelBornListLink (ModelBornList.EyeL);
		kEye.RightEyeObj = GetModelBornListLink (ModelBornList.EyeR);
		// Adds a LateUpdateTrans to the bust bone, with limits chosen per model number. Models 1
		// and 4 share settings; any other number keeps the component's own defaults.
		GameObject busGameObj = GetModelBornListLink (ModelBornList.Bust);
		var luTrans = busGameObj.AddComponent <LateUpdateTrans>();
		switch(BaseSeiyuModelNo){
		case 1:
		case 4:
			luTrans.limitPos=new Vector3 (0.22f,0.025f,0.175f);
			luTrans.limitAng=new Vector3 (7.5f,0.0f,5.0f);
			luTrans.springRate=-0.65f;
			luTrans.delay_max=6;
			luTrans.delayLimit=new Vector3 (0.2f,0.2f,0.0125f);
			break;
		case 2:
			luTrans.limitPos=new Vector3 (0.15f,0.0125f,0.1f);
			luTrans.limitAng=new Vector3 (5,0.0f,5f);
			luTrans.springRate=-0.5f;
			luTrans.delay_max=6;
			luTrans.delayLimit=new Vector3 (0.1f,0.1f,0.01f);
			break;
		case 3:
			luTrans.limitPos=new Vector3 (0.35f,0.05f,0.35f);
			luTrans.limitAng=new Vector3 (10.0f,0.0f,10.0f);
			luTrans.springRate=-0.8f;
			luTrans.delay_max=10;
			luTrans.delayLimit=new Vector3 (0.25f,0.25f,0.05f);
			break;
		}

		
		// After these two assignments, the bust ScaleSlider's maxScale is (1.15, 1.125, 1.3).
		var bustScaleSlider = busGameObj.AddComponent<ScaleSlider> ();
		bustScaleSlider.maxScale = new Vector3(0.9f,0.9f,0.9f);
		bustScaleSlider.maxScale = new Vector3(1.15f,1.125f,1.3f);
		
		var scaleSlider = gameObject.GetComponent<ScaleSlider> ();
		if(!scaleSlider){
			scaleSlider = gameObject.AddComponent<ScaleSlider> ();
		}
		GameObject headGameObj = GetModelBornListLink (ModelBornList.Head);
		// Hands the head transform to the root ScaleSlider as LateUpdateHalf.
		scaleSlider.LateUpdateHalf =headGameObj.transform;
	
		
		//---唇のシンク
		kLip.animatorComponent = base_obj.transform.GetComponent<Animator>();

		//------------------基礎モデルのコピー
		copyModel = GameObject.Instantiate (base_obj) as GameObject;
		copyModel.name = "base_copy";
		//-----親子づけ
		KotodamaCommon.SetParent (copyModel, transform);
		copyModel.SetActive (true);
		//---顔以外のコンポーネントを全部除去する
		var mgr = copyModel.transform.GetComponentsInChildren<KotodamaSpringManager> ();
		var bone = copyModel.transform.GetComponentsInChildren<KotodamaSpringBone> ();
		var coll = copyModel.transform.GetComponentsInChildren<KotodamaSpringCollider> ();
		var sphe = copyModel.transform.GetComponentsInChildren<SphereCollider> ();
		foreach (KotodamaSpringManager com in mgr) {
			Destroy (com);
		}
		foreach (KotodamaSpringBone com in bone) {
			Destroy (com);
		}
		foreach (KotodamaSpringCollider com in coll) {
			Destroy (com);
		}
		foreach (SphereCollider com in sphe) {
			Destroy (com.gameObject);
		}
		// kAnimator2 drives the copy with the face animation, while kAnimator drives the base with
		// the body animation.
		kAnimator2.SetAnimator(copyModel.transform.GetComponent<Animator>(), Brinotor.KotodamaCommon.BaseAnimationNameFace(BaseSeiyuModelNo));
		//---コピー先のおおもとパーツのリンクを作る
		kAnimator2.FaceTransformCopy (base_obj, copyModel);

		foreach (ModelBornList m_born in Enum.GetValues(typeof(ModelBornList))) {
			// Fills copyBornList using the bone paths found on base_obj.
			ModelBornListLink (copyBornList,m_born, base_obj);
		}
		// Replaces the animator set just above, so lipsync drives the copy's Animator.
		kLip.animatorComponent = copyModel.transform.GetComponent<Animator>();

		if (effectObj) {
			effectAnimatorComponent = effectObj.GetComponent<Animator>();
		}
	}

#region ------user用
	//ユーザのやつを使って脱着
	private void UserModelLoad(Brinotor.UserStatus u_status)
	{
		// With no seiyu, nothing is requested and modelLoadCount stays unchanged.
		if( u_status.GetSeiyu() == null){
			Debug.Log("u_status.GetSeiyu == null=");
			return;
		}else{
			Debug.Log ("name="+ u_status.GetSeiyu().Name);
		}
		SeiyuModelLoad(u_status.GetSeiyu());
	}

#endregion
#region ------キャラ声優用
	/// <summary>
	/// Loads the base model first, then each dress item in Normal mode, then starts both animators'
	/// initial motions.
	/// </summary>
	private void SeiyuModelLoad(Brinotor.Seiyu seiyu)
	{
		Debug.Log ("------SeiyuModelLoad----------name="+seiyu.Name+"/modelCharaId="+seiyu.ModelCharaId);
		BaseSeiyuModelNo = seiyu.ModelCharaId;
		ModelLoad (Brinotor.Dress.BaseModelFileName (BaseSeiyuModelNo), LoadMode.Base);
		DressSetLoad (seiyu.MyDressSet, LoadMode.Normal);
		kAnimator.playInitMotion ();
		kAnimator2.playInitMotion ();
	}
#endregion

#region ------cさんりんぐきゃら用
	private void UserCharactorModelLoad(int chara_no)
	{
		Debug.Log ("------UserCharactorModelLoad----------/modelCharaId="+chara_no);
		BaseSeiyuModelNo = chara_no;
		ModelLoad (Brinotor.Dress.BaseModelFileName (BaseSeiyuModelNo), LoadMode.Base);
		// Takes the dress set for this character from myDressSetList.AdvDressSet.
		DressSetLoad (KotodamaCommon.myDressSetList.AdvDressSet (chara_no), LoadMode.Normal);
		kAnimator.playInitMotion ();
		kAnimator2.playInitMotion ();
	}
#endregion


	/// <summary>
	/// 基礎モデルに食わせる定義用リスト（基礎モデル上で誰と親子にするか）
	/// </summary>
	public enum ModelBornList{
		/// <summary>
		/// Each value's number is its index into bornlist in ModelBornListLink, so the order of
		/// both must match. Base is handled without a path.
		/// </summary>
		Base = 0,
		EyeL,
		EyeR,
		Head,
		Bust,
		Waist,
		Hand_R,
		Hand_L,
		Calf_R,
		Calf_L,
		Footsteps,
	}
	/// <summary>
	/// If a path is not found, FindChild returns null and .gameObject throws. Every listed bone
	/// must therefore exist in the base model.
	/// </summary>
	private void ModelBornListLink(Dictionary<ModelBornList, GameObject> dict,ModelBornList m_born,GameObject base_obj){
		
		string [] bornlist ={
			"root",
			"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_eye_L",
			"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head/bone_eye_R",
			"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Head",
			"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Bust",
			"root",
			"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_R/bone_UpperArm_R/bone_Forearm_R/bone_Hand_R",
			"root/bone_Pelvis/bone_Spine0/bone_Spine1/bone_Neck/bone_Clavicle_L/bone_UpperArm_L/bone_Forearm_L/bone_Hand_L",
			"root/bone_Pelvis/bone_Spine0/bone_Thigh_R/bone_Calf_R",
			"root/bone_Pelvis/bone_Spine0/bone_Thigh_L/bone_Calf_L",
			"root/bone_ Footsteps",		//クエス用足の到達物判定用親オブジェクト
		};
		if(m_born == ModelBornList.Base){
			dict.Add (m_born, base_obj);
		}else{
			dict.Add (m_born, base_obj.transform.FindChild (bornlist[(int)m_born]).gameObject);
		}
	}
	/// <summary>
	/// Throws KeyNotFoundException if called before BaseModelLoad has filled bodyBornList.
	/// </summary>
	public GameObject GetModelBornListLink(ModelBornList m_born){
		return bodyBornList [m_born];
	}
	
	/// <summary>
	/// odel親リスト
	/// </summary>
	Dictionary<ModelBornList, GameObject> bodyBornList = new Dictionary<ModelBornList, GameObject> ();

	

	/// <summary>
	/// model親リスト
	/// </summary>
	Dictionary<ModelBornList, GameObject> copyBornList = new Dictionary<ModelBornList, GameObject> ();
	

	//------デバッグ用初期化
	public void ResetDress()
	{
		// Detaches each loaded part through kModelEx, destroys it and clears the list. The base
		// model is kept.
		foreach (GameObject m_obj in modelList) {
			kModelEx.DropChild (m_obj);
			Destroy (m_obj);
		}
		modelList.Clear ();
		kModelEx.ResetParentObject ();
	}
	/// <summary>
	/// Uses the one-argument overload, which sets ChangeDressSet and loads in Normal mode. It does
	/// nothing while initDressSet is null.
	/// </summary>
	public void SetInitDress()
	{
		DressSetLoad (initDressSet);
	}
	//-----------value設定用
	public void SetCardDress(int dressset_id)
	{
		ChangeDressSet = true;
		// The class is Npc by default, User in User mode, and the enemy's DataType in Enemy mode.
		Classification class_id = Classification.Npc;
		if (awakeLoadMode == AwakeLoadMode.User) {
			class_id = Classification.User;
		}
		//----
		if(awakeLoadMode == AwakeLoadMode.Enemy){
			class_id = KotodamaCommon.enemyStatus.DataType;
		}
		//----
		DressSetLoad (new Brinotor.DressSet (class_id, dressset_id), LoadMode.Normal);
		
	}
	/// <summary>
	/// Same class choice as SetCardDress, but Async mode only sends load requests: no part is
	/// created and nothing is counted.
	/// </summary>
	public void SetCardDressRequest(int dressset_id)
	{
		Classification class_id = Classification.Npc;
		if (awakeLoadMode == AwakeLoadMode.User) {
			class_id = Classification.User;
		}
		//----
		if(awakeLoadMode == AwakeLoadMode.Enemy){
			class_id = KotodamaCommon.enemyStatus.DataType;
		}
		//----
		DressSetLoad (new Brinotor.DressSet (class_id, dressset_id),LoadMode.Async);
		
	}
	public void SetCardDress(Brinotor.Card cd)
	{
		SetCardDress(cd.DressSetId);
	}
	public void SetCardDressRequest(Brinotor.Card cd)
	{
		SetCardDressRequest(cd.DressSetId);
	}

	//-----
	public void DressSetLoad(Brinotor.DressSet dress_set)
	{
		ChangeDressSet = true;
		DressSetLoad (dress_set, LoadMode.Normal);
	}
	//-----
	public enum LoadMode{
		Base,	//ベースモデル
		Normal,	//通常ロード
		Async,	//非同期ロード化
	};
	
	/// <summary>
	/// A null set is ignored. Each dress's file name is built for the current BaseSeiyuModelNo, so
	/// the base model number must already be set.
	/// </summary>
	public void DressSetLoad(Brinotor.DressSet dress_set,LoadMode load_mode)
	{
		if (dress_set == null) {
			return;
		}
		if (initDressSet == null) {
			initDressSet = dress_set;
		}
		List<Brinotor.Dress> dresslist = dress_set.GetDressList ();
		foreach (Dress dress in dresslist) {
			ModelLoad (dress.ModelFileName (BaseSeiyuModelNo), load_mode);
		}
	}


	/// <summary>
	/// Called once for each load request that has a callback, so it matches the decrement in
	/// InstantiateModel.
	/// </summary>
	private void loadRequest()
	{
		modelLoadCount++;
		modelLoadingFlag = true;
	}

	//何も読んでないなら子を整理しに行く
	private void loadZeroSetting(){
		if (modelLoadingFlag == false) {
			return;
		}
		if (modelLoadCount > 0) {
			return;
		}
		if (kAnimator.IsStart == false) {
			return;
		}
		System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch ();
		Debug.Log ("------------------------------------------------loadZeroSetting:");
		sw.Start ();
		
		// Relies on baseModel having been set by LoadFinishBaseDelegate.
		baseModel.SetActive(true);
		kModelEx.SetParentObject(baseModel, true);
		// For AccessoriesFace parts, the first keeps its name, the second is renamed with 10 and
		// the third and later ones with 11. Three face accessories end up as: original, 10, 11.
		bool break_flag = false;
		bool break_flag2= false;
		foreach (GameObject m_obj in modelList) {
			//設定を変更
			int m_Category = KotodamaCommon.ModelFileName2Category (m_obj.name);
			if (m_Category == (int)Brinotor.DressBase.DressCategory.AccessoriesFace) {
				if(break_flag==false){
					break_flag=true;
				}else if(break_flag2==false){
					m_obj.name = KotodamaCommon.ModelCategory2FileName (m_obj.name,10);
					break_flag2=true;
				}else{
					m_obj.name = KotodamaCommon.ModelCategory2FileName (m_obj.name, 11);
				}
			}
		}
		//---------------------------------------------ソート処理
		List<GameObject> ModelSortListObj=new List<GameObject>();
		// For each category in ModelSortList order, keeps only the first part of that category.
		// For example, with two Hair parts only the first stays. Parts whose category is not
		// listed drop out of modelList.
		for(int i=0;i<ModelSortList.Count;i++){
			foreach (GameObject m_obj in modelList) {
				int m_Category = KotodamaCommon.ModelFileName2Category (m_obj.name);
				if (ModelSortList[i] == (DressBase.DressCategory)m_Category){
					ModelSortListObj.Add(m_obj);
					break;
				}
			}
		}
		modelList.Clear ();
		modelList = ModelSortListObj;
		//------------modelList
		foreach (GameObject m_obj in modelList) {
			int m_Category = KotodamaCommon.ModelFileName2Category (m_obj.name);
			Debug.Log (m_obj.name+"/categ= "+(DressBase.DressCategory)m_Category);
			m_obj.SetActive (true);
			// Category numbers 0 to 5 are attached with true, all others with false.
			if (m_Category <= 5) {
				kModelEx.AttachChildObject(m_obj,true);
			} else {
				kModelEx.AttachChildObject(m_obj,false);
			}
		}
		//------------

		colliderComponentList.Clear ();
		KotodamaSpringCollider[] co = transform.GetComponentsInChildren<KotodamaSpringCollider> ();
		foreach (KotodamaSpringCollider mm in co) {
			colliderComponentList.Add (mm);
		}
		//----------
		
		sw.Stop ();

		Debug.Log ("------------------------------------------------sw.Elapsed=:"+sw.Elapsed);
		modelLoadingFlag = false;
		// Marks that the model has been assembled at least once.
		IsStart = true;
	}

	
	//読み込んだモデルを親子化（オブジェクトから）
	private GameObject InstantiateModel(ResourceData resData){
		// If the component has already been destroyed, the callback returns at once and the count
		// is not decremented.
		if (!this) {
			 return null;
		}
		// The count goes down before the null check, so a failed load still counts as finished.
		modelLoadCount--;
		
		GameObject m_obj =  (resData.obj as GameObject);
		if ( m_obj==null ){
			Debug.Log ("--------------modelload error:"+resData.resourceName);
			return null;
		}
		GameObject des_obj = GameObject.Instantiate (m_obj) as GameObject;
		KotodamaCommon.SetParent (des_obj, transform);
		// Parts stay inactive until loadZeroSetting turns them on.
		des_obj.SetActive (false);
		return des_obj;
	}
	
	private void LoadFinishBaseDelegate(ResourceData resData)
	{
		var des_obj = InstantiateModel (resData);
		if (des_obj == null) {
			return ;
		}

		des_obj.name = BASE_MODEL_NAME;
		// baseModel is set only after BaseModelLoad returns, and only when the load succeeded.
		BaseModelLoad (des_obj);

		baseModel = des_obj;
	}

	private void LoadFinishDelegate(ResourceData resData)
	{
		var des_obj = InstantiateModel (resData);
		if (des_obj == null) {
			return ;
		}
		modelList.Add (des_obj);
	}
	

	/// <summary>
	/// モデルのロードを行います
	/// </summary>
	/// <param name="modelname">モデルの完全な名称</param>
	/// <param name="load_mode">非同期ならリクエストのみ</param>
	public void ModelLoad(string modelname, LoadMode load_mode)
	{
		// An empty name is ignored.
		if (modelname.CompareTo(String.Empty) == 0) {
			return;
		}
		
		// Async only sends a request, with no callback and no count.
		if (load_mode == LoadMode.Async) {
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceRequestAsync (modelname, CacheLevel.Normal);
			return;
		}
		Debug.Log ("---------------------------------------------------------------------modelname="+modelname);
		if (load_mode == LoadMode.Base) {
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync (modelname, LoadFinishBaseDelegate, CacheLevel.Normal);
		} else if (load_mode == LoadMode.Normal) {
			
			SingletonMonoBehaviour<ResourceLoader>.instance.LoadResourceAsync (modelname, LoadFinishDelegate, CacheLevel.Normal);
		}
		// Base and Normal loads raise modelLoadCount after their request is sent.
		loadRequest ();
	}

	//特殊エフェクトの起動
	public void EffectPlay()
	{
		// effectAnimatorComponent is taken from effectObj in BaseModelLoad.
		if (effectObj) {
			effectAnimatorComponent.SetTrigger ("play_trg");
		}
	}


	public	System.Collections.Generic.List<KotodamaSpringCollider> colliderComponentList = new List<KotodamaSpringCollider> ();

	//----------------------------
	//モデルリスト
	private List<GameObject> modelList = new List<GameObject>();
	private List<Brinotor.DressBase.DressCategory> ModelSortList=new List<Brinotor.DressBase.DressCategory>();

	// Update is called once per frame
	void Update () {
		// Runs the assembly check before the dress-change flag timing.
		loadZeroSetting ();
		if (ChangeDressSet == true) {
			if(changeWait>0){
				ChangeDressSet = false;
				changeWait=0;
			}else{
				changeWait++;
			}

		}
	}
	private bool ChangeDressSet {
		get;
		set;
	}
	public bool IsStart{
		get;
		private set;
	}
}

/// <summary>
/// Stores a transform's name, its parent's name and its local pose. Init must run before
/// SetFamiliy, because SetFamiliy restores what Init saved.
/// </summary>
public class KotodamaModelCopyObj : MonoBehaviour{
	public string 	myName{
		get{
			return gameObject.name;
		}
		set{
			gameObject.name = value;
		}
	}
	public string 	parentName;
	public bool 	anOrphan;
	public void Init(Transform base_trf){
		myName = base_trf.gameObject.name;
		// base_trf must have a parent.
		parentName = base_trf.parent.gameObject.name;
		SaveLocalPos (base_trf);
		anOrphan = true;
	}
	
	//破棄して再構築する親子復元処理
	public void SetFamiliy(Transform new_parent)
	{
		// Setting parent keeps the world pose, which changes the local values. LoadLocalPos after
		// it puts the saved local pose back.
		transform.parent = new_parent;
		anOrphan = false;
		LoadLocalPos ();
		
	}

	private Vector3 lpos;
	private Quaternion lrot;
	private Vector3 lscl;
	public void SaveLocalPos(Transform t)
	{
		lpos = t.localPosition;
		lrot = t.localRotation;
		lscl = t.localScale;
	}
	public void LoadLocalPos()
	{
		transform.localPosition = lpos;
		transform.localRotation = lrot;
		transform.localScale = lscl;
	}
	public void ClearWork(GameObject base_gameobj)
	{
		Debug.Log ("ClearWork:" + base_gameobj.name);
		// Reparents without restoring the pose and without changing anOrphan.
		transform.parent = base_gameobj.transform;
	}
}

/// <summary>
/// Copies tParent's pose onto tChild: in world space with Update, or in local space with
/// localUpdate.
/// </summary>
public class TransformPositionCopy{
	public int Idx;
	public Transform tChild{
		get;
		private set;
	}
	private Transform tParent;
	
	public TransformPositionCopy(Transform p, Transform c,int index=0){
		this.tParent = p;
		this.tChild = c;
		Idx = index;

		//アクセサリなら親のスケールもコピーさせる
		IsAccParent = tParent.gameObject.name.Contains("ACC_");
	}
	public bool IsAccParent ;

	public string Name{
		get{
			return tParent.name;
		}
	}

	public void Update(){
		if (!tParent) {
			Debug.Log ("parent Error");
			return;
		}
		if (!tChild) {
			Debug.Log ("child Error");
			return;
		}
		tChild.position = tParent.position;
		tChild.rotation = tParent.rotation;

		if (IsAccParent) {
			Vector3 tmpScale = tParent.localScale;
			Transform tmpParent = tParent;
			// Multiplies localScale up the ancestor chain, including the one named "root". For
			// example, 2 × 0.5 × 1 = 1. If no ancestor is named "root", tmpParent becomes null and
			// throws.
			do {
				tmpParent = tmpParent.parent;
				Vector3 parentScale = tmpParent.localScale;
				tmpScale.Scale (parentScale);
			} while(tmpParent.gameObject.name.CompareTo ("root") != 0);
			tChild.localScale = tmpScale;
		}  else {
			tChild.localScale = tParent.localScale;
		}
	}
	public void localUpdate(){
		if (!tParent) {
			Debug.Log ("parent Error");
			return;
		}
		if (!tChild) {
			Debug.Log ("child Error");
			return;
		}
		// Copies the local values only, so the result matches only when both transforms have
		// matching parents.
		tChild.localPosition = tParent.localPosition;
		tChild.localRotation = tParent.localRotation;
		tChild.localScale = tParent.localScale;
	}
}
