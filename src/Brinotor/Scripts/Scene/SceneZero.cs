/*
 * At startup, Awake loads the scene at build index 1.
 */
using UnityEngine;

/// <summary>
/// 起動時に最初のシーンを読み込む
/// </summary>
public class SceneZero : MonoBehaviour
{
	public SceneZero(){}
	
	void Awake()
	{
		Application.LoadLevel(1);
	}

}
