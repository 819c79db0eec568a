/*
 * Runs the options scene's step state and its exit. The back button saves through
 * OptionGameObject, starts the closing animation and moves to the home scene; the default button
 * opens the reset dialog. A step set by RequestStep takes effect in the next UpdateStep, and only
 * ScencEnd triggers anything.
 */
using System;
using Brinotor;
using UnityEngine;

public class OptionMain : MonoBehaviour
{
	public enum OptionStep
	{
		None,
		Option,
		SendHttp,
		ScencEnd
	}

	[HideInInspector]
	public OptionGameObject optionGameObject;
	public OptionMain.OptionStep requestStep = OptionMain.OptionStep.Option;
	public OptionMain.OptionStep nowStep;
	public GameScene nextScene;

	private void Awake()
	{
		// Without a player status only this component is removed; the game object stays.
		if (KotodamaCommon.myStatus == null) {
			UnityEngine.Object.Destroy(this);
			return;
		}
		optionGameObject = GetComponent<OptionGameObject>();
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (optionGameObject.IsActive) {
			return;
		}
		UpdateStep();
	}

	private void RequestStep(OptionMain.OptionStep change_step)
	{
		if (optionGameObject.IsActive) {
			return;
		}
		requestStep = change_step;
		if (requestStep == OptionMain.OptionStep.ScencEnd) {
			KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
		} else {
			KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
		}
	}

	public void UpdateStep()
	{
		// Acts once per change of request; later frames with the same step do nothing.
		if (requestStep == nowStep) {
			return;
		}
		nowStep = requestStep;
		OptionMain.OptionStep step = nowStep;
		if (step != OptionMain.OptionStep.ScencEnd) {
			return;
		}
		SingletonMonoBehaviour<GameMain>.instance.CallScene(nextScene);
	}

	private void EndWork(GameScene next)
	{
		if (optionGameObject.IsActive) {
			return;
		}
		optionGameObject.SaveOption();
		optionGameObject.uiRootAnimCtrl.SetBool("End_bool", true);
		nextScene = next;
		RequestStep(OptionMain.OptionStep.ScencEnd);
		KotodamaSound.StopBGM();
	}

	public void BackButtonClick()
	{
		EndWork(GameScene.home);
	}

	public void DefaultButtonClick()
	{
		optionGameObject.SystemWindowOpen();
	}
}
