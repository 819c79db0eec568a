using System;
using UnityEngine;

public class ScreenCapture : MonoBehaviour {
	public int superSize = 1;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		 
		if ( Input.GetKeyDown (KeyCode.P) ) {
			// Names carry seconds only, so two captures within one second share a file.
			string file_name = "Capture_" + (System.DateTime.Now).ToString("yyyyMMdd_HHmmss") + ".png";
			print(file_name);
			Application.CaptureScreenshot(file_name, superSize );
		}
	}
}
