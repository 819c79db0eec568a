/*
 * Lets five UI buttons step the target camera through presets of five standard image effects:
 * grayscale, bloom, noise, blur and sepia. Awake adds one disabled instance of each effect to
 * TargetCamera and wires the buttons. Each click raises that effect's counter, and the counter
 * modulo (preset count + 1) chooses either off or a preset whose settings are copied into the live
 * component. The on/off button on the same GameObject either disables all five effects or
 * re-applies the current choices.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Collections.Generic;


public class CameraEffect : SingletonMonoBehaviour<CameraEffect> 
{

	public Camera TargetCamera;

	private UIButtonOnOff onoffBtn;

	public UIButton Btn1;
	public UIButton Btn2;
	public UIButton Btn3;
	public UIButton Btn4;
	public UIButton Btn5;

	public KotodamaSound.SeList btnSE = KotodamaSound.SeList.Select;

	/// <summary>
	/// Click counters, one per effect. Only the value modulo the matching list's Count + 1 matters,
	/// so a value set in the inspector sets the starting choice.
	/// </summary>
	public int		btn1;
	public int		btn2;
	public int		btn3;
	public int		btn4;
	public int		btn5;

	
	/// <summary>
	/// Preset components whose settings are copied into the live effects. This class only reads
	/// them, and their list order is the order the clicks step through.
	/// </summary>
	public List<Grayscale> 				grayCompList;
	public List<BloomOptimized> 		bloomCompList;
	public List<NoiseAndScratches> 		noiseCompList;
	public List<BlurOptimized> 			blurCompList;
	public List<SepiaTone>				sepiaCompList;



	/// <summary>
	/// Live effects added to TargetCamera in Awake; these are the only components whose enabled
	/// flag this class changes.
	/// </summary>
	private Grayscale 				grayCtrl;
	private BloomOptimized 			bloomCtrl;
	private NoiseAndScratches 		noiseCtrl;
	private BlurOptimized 			blurCtrl;
	private SepiaTone				sepiaCtrl;


	void Awake() 
	{
		// Needs a UIButtonOnOff on this GameObject, plus TargetCamera and Btn1–Btn5 assigned;
		// otherwise Awake throws before it wires anything.
		onoffBtn 	= this.gameObject.GetComponent<UIButtonOnOff>();
		onoffBtn.SetAction( OnOffButtonClick );



		grayCtrl 			= TargetCamera.gameObject.AddComponent<Grayscale>();
		bloomCtrl 			= TargetCamera.gameObject.AddComponent<BloomOptimized>();
		noiseCtrl 			= TargetCamera.gameObject.AddComponent<NoiseAndScratches>();
		blurCtrl 			= TargetCamera.gameObject.AddComponent<BlurOptimized>();
		sepiaCtrl 			= TargetCamera.gameObject.AddComponent<SepiaTone>();
		grayCtrl.enabled 	= false;
		bloomCtrl.enabled 	= false;
		noiseCtrl.enabled 	= false;
		blurCtrl.enabled 	= false;
		sepiaCtrl.enabled 	= false;;


		EventDelegate.Add(Btn1.onClick, GrayCompOnClick );
		EventDelegate.Add(Btn2.onClick, BloomCompOnClick );
		EventDelegate.Add(Btn3.onClick, NoiseCompOnClick );
		EventDelegate.Add(Btn4.onClick, BlurCompOnClick );
		EventDelegate.Add(Btn5.onClick, SepiaCompOnClick );
	}


	private void OnOffButtonClick(bool flag)
	{
		if ( flag == false )
		{
			grayCtrl.enabled 	= false;
			bloomCtrl.enabled 	= false;
			noiseCtrl.enabled 	= false;
			blurCtrl.enabled 	= false;
			sepiaCtrl.enabled 	= false;
		}
		else
		{
			// Decrementing first makes the handler's increment land on the same counter value, so
			// each effect is re-applied at its current choice rather than moved on; btnSE also
			// plays once per effect.
			btn1--; GrayCompOnClick();
			btn2--; BloomCompOnClick();
			btn3--; NoiseCompOnClick();
			btn4--; BlurCompOnClick();
			btn5--; SepiaCompOnClick();
		}
	}


	private void GrayCompOnClick()
	{
		btn1++;
		// 0 means off and 1..Count pick list entries. With 2 gray presets, btn1 = 1, 2, 3, 4 gives
		// preset 0, preset 1, off, preset 0. With an empty list the modulus is 1, so the effect
		// always stays off.
		int num  = btn1 % ( grayCompList.Count + 1 );
		if ( num > 0 )
		{
			GrayCopy( grayCtrl, grayCompList[num-1] );
		}
		grayCtrl.enabled = ( num == 0 ) ? false : true;
		KotodamaSound.PlaySE( btnSE );
	}


	private void BloomCompOnClick()
	{
		btn2++;
		int num  = btn2 % ( bloomCompList.Count + 1 );
		if ( num > 0 )
		{
			BloomCopy( bloomCtrl, bloomCompList[num-1] );
		}
		bloomCtrl.enabled = ( num == 0 ) ? false : true;
		KotodamaSound.PlaySE( btnSE );
	}


	private void NoiseCompOnClick()
	{
		btn3++;
		int num  = btn3 % ( noiseCompList.Count + 1 );
		if ( num > 0 )
		{
			NoiseAndScratchesCopy( noiseCtrl, noiseCompList[num-1] );
		}
		noiseCtrl.enabled = ( num == 0 ) ? false : true;
		KotodamaSound.PlaySE( btnSE );
	}

	private void BlurCompOnClick()
	{
		btn4++;
		int num  = btn4 % ( blurCompList.Count + 1 );
		if ( num > 0 )
		{
			BlurCopy( blurCtrl, blurCompList[num-1] );
		}
		blurCtrl.enabled = ( num == 0 ) ? false : true;
		KotodamaSound.PlaySE( btnSE );
	}

	private void SepiaCompOnClick()
	{
		btn5++;
		int num  = btn5 % ( sepiaCompList.Count + 1 );
		if ( num > 0 )
		{
			SepiaCopy( sepiaCtrl, sepiaCompList[num-1] );
		}
		sepiaCtrl.enabled = ( num == 0 ) ? false : true;
		KotodamaSound.PlaySE( btnSE );
	}


	/// <summary>
	/// Copies the settings from the second argument into the first; the live component keeps its
	/// own enabled state.
	/// </summary>
	private void GrayCopy( Grayscale change, Grayscale to )
	{	
		change.shader 			= to.shader;
		change.textureRamp		= to.textureRamp;
		change.rampOffset		= to.rampOffset;
	}

	private void BloomCopy( BloomOptimized change, BloomOptimized to )
	{
		change.threshold 			= to.threshold;			
		change.intensity 			= to.intensity;			
		change.blurSize 			= to.blurSize;			
		change.blurIterations		= to.blurIterations;			
		change.blurType				= to.blurType;				
		change.fastBloomShader 		= to.fastBloomShader;				
	}

	private void NoiseAndScratchesCopy( NoiseAndScratches change, NoiseAndScratches to )
	{
		change.monochrome 			= to.monochrome;			
		change.grainIntensityMin 	= to.grainIntensityMin;			
		change.grainIntensityMax 	= to.grainIntensityMax;			
		change.grainSize 			= to.grainSize;			
		change.scratchIntensityMin 	= to.scratchIntensityMin;			
		change.scratchIntensityMax 	= to.scratchIntensityMax;			
		change.scratchFPS 			= to.scratchFPS;			
		change.scratchJitter 		= to.scratchJitter;			
		change.grainTexture 		= to.grainTexture;			
		change.scratchTexture 		= to.scratchTexture;			
		change.shaderRGB 			= to.shaderRGB;			
		change.shaderYUV 			= to.shaderYUV;			
	}


	private void BlurCopy( BlurOptimized change, BlurOptimized to )
	{
		change.downsample 			= to.downsample;
		change.blurSize 			= to.blurSize;
		change.blurIterations 		= to.blurIterations;
		change.blurType 			= to.blurType;
		change.blurShader 			= to.blurShader;
	}


	private void SepiaCopy( SepiaTone change, SepiaTone to )
	{	
		change.shader 			= to.shader;
	}
}
