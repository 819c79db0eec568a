using UnityEngine;

/// <summary>
/// 通信対戦の接続管理
/// 対戦相手の端末とはつながらないので、相手のいないホストとして振る舞う
/// </summary>
public class NetworkJoin : SingletonMonoBehaviour<NetworkJoin>
{
	/// <summary>ホストかどうか(相手がいないので常にホスト)</summary>
	public bool IsHost
	{
		get{ return true; }
	}

	/// <summary>相手と接続中かどうか(相手がいないので常に未接続)</summary>
	public bool Connected
	{
		get{ return false; }
	}

	/// <summary>
	/// 通信用オブジェクト作成(シーンをまたいで残す)
	/// </summary>
	public void CreateObject()
	{
		// This keeps the whole GameObject alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// NetworkViewのIDを取得する(接続がないので空のID)
	/// </summary>
	public NetworkViewID GetNetworkViewId(NetworkViewIdList id)
	{
		// A default ID is returned whatever id is passed.
		return new NetworkViewID();
	}
}
