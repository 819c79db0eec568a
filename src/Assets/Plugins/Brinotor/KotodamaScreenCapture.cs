/*
 * Holds screen capture settings: a scale factor, per-platform save paths, and a file name stamped
 * with the date in yyyyMMdd form when the instance is created. Capture, Start and Update have
 * empty bodies.
 */
using UnityEngine;
using System;

public class KotodamaScreenCapture : MonoBehaviour
{

    //キャプチャの縮小率
    public int scaleSize = 1;

	//Android保存パス
	public string androidSavePath = string.Empty;
	
	//iOs保存パス
	public string iosSavePath = string.Empty;
	
	//ファイル名
	public string fileName = "Captutre"+DateTime.Now.ToString("yyyyMMdd")+".png";

	public static void Capture()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
