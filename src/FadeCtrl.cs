using UnityEngine;

public class FadeCtrl {

	private ListFloat speedCtrl;
	private AnimatorPlayController fadeController;

	public FadeCtrl(GameObject obj)
	{
		speedCtrl = obj.GetComponent<ListFloat> ();
		fadeController = obj.GetComponent<AnimatorPlayController> ();
		// The controller is added if absent. ListFloat is not added, so it must already be on the
		// object before SetFadeSpeedIdx is called.
		if( !fadeController ){
			fadeController = obj.AddComponent<AnimatorPlayController> ();
		}
	}

	public bool IsActive{
		get { return fadeController.IsActive;}
	}

	public bool IsWaitCheck{
		get { return fadeController.IsWaitCheck;}
	}

	/// <summary>
	/// フェードスピードをインデックスより設定
	/// </summary>
	/// <param name="idx">インデックス</param>
	public void SetFadeSpeedIdx(int idx)
	{
		float speed = speedCtrl.GetParam (idx);
		// The list value acts as a duration and is inverted into a rate, so 0.5 gives speed 2.
		// Zero is skipped to avoid dividing by it, and the previous speed stays.
		if (speed != 0) {
			fadeController.speed = 1.0f / speed;
		}
	}

	/// <summary>
	/// フェードスピードを設定
	/// </summary>
	/// <param name="speed">スピード</param>
	public void SetFadeSpeed(float speed)
	{
		fadeController.speed = speed;
	}

	/// <summary>
	/// フェードさせる内容を指示
	/// </summary>
	/// <param name="trg_name">アニメーショントリガーの名前</param>
	public void SetFadeTrigger(string trg_name)
	{
		fadeController.SetTrigger (trg_name);
		// Clear the skip flag with each new fade, so an earlier skip does not cut it short.
		fadeController.SetBoolNoCheck ("Skip_trg", false);
	}

	/// <summary>
	/// フェードをスキップする
	/// </summary>
	public void FadeSkip()
	{
		if(!IsActive){
			return;
		}
		//--- アニメーションをスキップしてフラグをたてる
		fadeController.SetTriggerNoCheck ("Skip_trg");
		fadeController.TrgCheckFlagDelete ();
	}
	/// <summary>
	/// コスチュームチェンジフラグ
	/// </summary>
	/// <value><c>true</c> if cos change flag; otherwise, <c>false</c>.</value>
	public bool CosChangeFlag{
		set{ fadeController.ExtraFadeFlag = value;}
		get{ return fadeController.ExtraFadeFlag;}
	}

	/// <summary>
	///  フェードさせる内容を指示
	/// </summary>
	/// <param name="trg_name">アニメーショントリガーの名前</param>
	public void SetCardScriptTrigger(string trg_name)
	{
		// Card script triggers are ignored while a costume change is in progress.
		if (CosChangeFlag) {
			Debug.Log ("CosChangeFlag" + CosChangeFlag);
			return;
		}
		Debug.Log ("SetCardScriptTrigger" + trg_name);
		// Clear the stop flag before triggering, so an earlier stop does not end the new script at
		// once.
		fadeController.SetBoolNoCheck ("ForceQuit_trg", false);
		fadeController.SetTrigger (trg_name);
	}

	/// <summary>
	/// カードスクリプトのストップ
	/// </summary>
	public void SetCardScriptStop()
	{
		Debug.Log ("SetCardScriptStop");
		fadeController.SetBoolNoCheck ("ForceQuit_trg", true);
	}

	/// <summary>
	/// アニメのタグチェック
	/// </summary>
	/// <returns><c>true</c>, if tag was checked, <c>false</c> otherwise.</returns>
	/// <param name="chk_tag">Chk tag.</param>
	public bool CheckTag(int chk_tag)
	{
		return fadeController.TagCheck(chk_tag);
	}

	/// <summary>
	/// シングルプレイフラグセット
	/// </summary>
	public void SingleMode(){
		fadeController.SetBoolNoCheck ("SinglePlay_bool",true);
	}
}
