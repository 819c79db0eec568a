/*
 * On Awake, asks the NetworkJoin singleton to create its object before any Start runs.
 */
using UnityEngine;

/// <summary>
/// ネットワークのメインメソッド
/// </summary>
public class NetworkMain : MonoBehaviour
{

	void Awake()
	{
		//ネット通信
		SingletonMonoBehaviour<NetworkJoin>.instance.CreateObject();
	}

	void Start()
	{
	
	}

	void Update()
	{
	}
}
