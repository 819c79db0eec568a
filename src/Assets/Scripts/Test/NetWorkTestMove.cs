/*
 * Moves the object sideways with the arrow keys, but only on the instance whose NetworkView
 * reports it as owned by this peer.
 */
using UnityEngine;

/// <summary>
/// オブジェクトを動かすテスト
/// </summary>
public class NetWorkTestMove : MonoBehaviour
{
	void Start()
	{
	
	}

	void Update()
	{
		
		//動かす
		Vector3 pos = this.transform.position;
	
		//自分でないと移動できない
		if   (GetComponent<NetworkView>().isMine == true)
		{

			if   (Input.GetKey("right")) 
			{

				// This is a fixed 0.2 units per frame, and right wins when both keys are held.
				pos.x += 0.2f;
				this.transform.position = pos;
			
			}
			else if   (Input.GetKey("left")) 
			{

				pos.x -= 0.2f;
				this.transform.position = pos;
			
			}
			
		}
	}
}
