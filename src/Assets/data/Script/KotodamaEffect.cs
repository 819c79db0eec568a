/*
 * Tracks effect objects in one shared static list and lets callers trigger, find or delete all of
 * them or those with a given DictName. Each instance adds itself in Awake, with or without an
 * Animator. DeleteObject or OnDestroy takes it out of the list and runs its endDelegate once.
 * Update polls the Animator until it reaches the Base Layer.Wait state, then marks the effect
 * inactive and destroys it if AutoDestroy is set. SceneInit and SceneEnd empty the list without
 * destroying any object.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class KotodamaEffect : MonoBehaviour {
	public static string MODEL_SCRIPT_EFFECT = "modelScriptEffect";
	public static List<KotodamaEffect> effectList = new List<KotodamaEffect>();
	
	//
	// SceneInit
	//
	public static void SceneInit() {
		effectList.Clear();
	}
		
	//
	// SceneEnd
	//
	public static void SceneEnd() {
		effectList.Clear();
	}
	
	//
	// 全エフェクトオブジェクトの削除
	//
	public static void AllDeleteEffectObject() {
		// These loops run from the end because DeleteObject removes its entry from effectList.
		// Going backwards keeps the indices that are still to be visited valid.
		for( int i = effectList.Count - 1; i >= 0; i-- ) {
			effectList[i].DeleteObject();
		}
		effectList.Clear();
	}
	
	//
	// 指定エフェクトオブジェクトの削除
	//
	public static void DeleteEffectObject( string dict_name ) {
		for( int i = effectList.Count - 1; i >= 0; i-- ) {
			if( effectList[i].DictName.CompareTo ( dict_name ) == 0 ) {
				effectList[i].DeleteObject();
			}
		}
	}
	
	public static KotodamaEffect GetKotodamaEffect( string dict_name ) {
		// Searching backwards returns the most recently registered match, or null if no entry has
		// that DictName.
		for( int i = effectList.Count - 1; i >= 0; i-- ) {
			if( effectList[i].DictName.CompareTo ( dict_name ) == 0 ) {
				return effectList[i];
			}
		}
		return null;
	}
	
	//
	// 全エフェクトオブジェクトのアニメトリガー
	//
	public static void AllTriggerEffectObject( string trg_name ) {
		for( int i = effectList.Count - 1; i >= 0; i-- ) {
			effectList[i].SetTrigger ( trg_name );
		}
	}
	
	//
	// 指定エフェクトオブジェクトのアニメトリガー
	//
	public static void TriggerEffectObject( string dict_name, string trg_name ) {
		for( int i = effectList.Count - 1; i >= 0; i-- ) {
			if( effectList[i].DictName.CompareTo ( dict_name ) == 0 ) {
				effectList[i].SetTrigger ( trg_name );
			}
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	
	// Member
	public System.Action	endDelegate = null;
	public string 			DictName = string.Empty;
	private Animator 		animator = null;
 	private AnimatorStateInfo 	animInfo;
	private int idleState 		= Animator.StringToHash("Base Layer.Wait");
	public int ControllNo {
		get;
		set;
	}
	public bool IsActive { get; private set; }
	public bool AutoDestroy {get; set; }
			
	//
	// Awake
	//
	void Awake () {
		animator = GetComponent<Animator> ();
		if(animator)
		{
			IsActive = true;
			effectList.Add( this );
		}else{
			effectList.Add( this );
			IsActive = false;
		}
    }
	
	//
	// Update
	//
 	void Update () {
		// IsActive is set to true only in Awake, and only when an Animator exists, so animator is
		// never null here. Once the Wait state is reached, polling stops for good.
		if( IsActive )
		{
			// Animatorの状態を取得する(0はレイヤー)
			animInfo = animator.GetCurrentAnimatorStateInfo( 0 ) ;
			if( animInfo.fullPathHash == idleState ){
				IsActive = false;
				if(AutoDestroy){
					DeleteObject ();
				}
			}
		}
	}
	
	//
	// OnDestroy
	//
	void OnDestroy() {
		// DeleteObject has already removed the entry by the time Unity calls OnDestroy, so this
		// check keeps endDelegate from running twice. An object dropped from the list by SceneEnd
		// also skips its delegate.
		if( effectList.Contains( this ) ) {
			// 終了デリゲート呼び出し
			if( endDelegate != null ) {
				endDelegate ();
				endDelegate = null;
			}
			effectList.Remove( this );
		}
	}

	//
	// DeleteObject
	//
	public void DeleteObject() {
		// 終了デリゲート呼び出し
		if( endDelegate != null ) {
			endDelegate ();
			endDelegate = null;
		}
		effectList.Remove( this );
		Debug.Log("DeleteObject:" + this.gameObject.name);
		gameObject.DestroyChildren (false);
		GameObject.Destroy (gameObject);
	}

	/// <summary>
	/// GameObjectにアタッチしたAnimatorのSetTrigger用ラップ.
	/// </summary>
	public void SetTrigger (string trg_name) {
		if(animator) {
			animator.SetTrigger (trg_name);
		}
	}
	
	/// <summary>
	/// GameObjectにアタッチしたAnimatorのSetInteger用ラップ.
	/// </summary>
	public void SetInteger (string trg_name, int prm) {
		if(animator) {
			animator.SetInteger (trg_name, prm);
		}
	}
}
