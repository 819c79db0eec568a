/*
 * Drags the object by touch: touch-down records the touch position, and each held frame moves the
 * object opposite the drag, divided by 100.
 */
using UnityEngine;

/// <summary>
/// debugでオブジェクトを移動させる
/// </summary>
public class debugMoveObject : MonoBehaviour
{
	//移動系
	private Vector3 touchPos;
	private Controller controller;			//操作
	
	void Start()
	{
	
		//コントローラー
		controller = SingletonMonoBehaviour<Controller>.instance;
	}

	void Update()
	{
	
		//タッチ処理
		if   (controller.TouchDown) 
		{
			
			//初期値格納
			touchPos = controller.TouchPosition;
		
		}
		//タッチし続けているとき
		else if   (controller.TouchPress) 
		{
			
			//移動の座標範囲
			Vector3 move = (touchPos - controller.TouchPosition) / 100;
			// The stored position is updated each frame, so the move is a per-frame delta; for
			// example, a drag of +50 in x gives -0.5.
			touchPos = controller.TouchPosition;
			
			//移動
			transform.localPosition += move;
			
		}
	}
}
