/*
 * Scales the camera's orthographic size, which Awake captures, by the device aspect (height/width)
 * over the design aspect manualHeight/manualWidth; debug_update reapplies this every frame.
 */
using UnityEngine;

public class CameraRect : MonoBehaviour
{
	public float manualWidth = 1080;
	public float manualHeight = 1920;

	private float baseSize;
	private Camera cam;

	public bool debug_update = false;
	
	private void SetCameraRect()
	{
		float baseHW = manualHeight / manualWidth;			// 設計の画面比 (例:1920/1080 = 1.7777)	
		float deviceHW  = ( float )( Screen.height ) / ( float )( Screen.width ); // デバイスの画面比 

		float tmpNum = 0;

		if ( baseHW > deviceHW )
		{
			// 横基準
			tmpNum = deviceHW / baseHW;
			cam.orthographicSize = baseSize * tmpNum;
		}
		else
		{
			// 縦基準
			tmpNum = deviceHW / baseHW;
			// Example: design 1920/1080 = 1.778 and device 2340/1080 = 2.167, so a size of 5
			// becomes about 6.09.
			cam.orthographicSize = baseSize * tmpNum;
		}
	}


	void Awake()
	{
		cam = this.gameObject.GetComponent<Camera>();
		baseSize = cam.orthographicSize; 

		SetCameraRect();
	}


	void Update()
	{
		if ( debug_update == true)
		{
			SetCameraRect();
		}
	}
}
