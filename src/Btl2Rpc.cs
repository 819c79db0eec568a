/*
 * Holds the network battle flags and, when NetworkJoin reports a connection, attaches a
 * NetworkView with the battle view id and records whether this side hosts.
 */
using UnityEngine;
using Brinotor;

public class Btl2Rpc:MonoBehaviour
{
	private const string WAIT_BATTLE_START = "BattleStart";

	public bool netVsmode=false;
	public bool isHost=false;

	NetworkView nView = null;

	public Btl2Rpc(){}

	public void RpcInit()
	{
		if (SingletonMonoBehaviour<NetworkJoin>.instance.Connected) {
			netVsmode = true;

			nView = this.gameObject.AddComponent<NetworkView>();
			nView.viewID = SingletonMonoBehaviour<NetworkJoin>.instance.GetNetworkViewId(NetworkViewIdList.BattleMain);
			// State sync is off, so nothing is streamed automatically; when not connected
			// netVsmode and isHost stay false.
			nView.stateSynchronization = NetworkStateSynchronization.Off;
			
			if(SingletonMonoBehaviour<NetworkJoin>.instance.IsHost){
				isHost=true;
			}
		}

	}


	public void RpcSend()
	{

	}


	private class RPCInfo
	{
		public int round;
		public int rallyCount;
		public int handIdx;
		public OnselfCheck isUser;
		public bool isPlay;

		public RPCInfo(int round,int rally_count,int idx,OnselfCheck is_user)
		{
			this.round=round;
			this.rallyCount=rally_count;
			this.handIdx=idx;
			this.isUser=is_user;
			this.isPlay=false;
		}

	}
}
