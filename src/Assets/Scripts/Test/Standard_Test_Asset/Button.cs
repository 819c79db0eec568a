/*
 * Clicking this object's collider spawns the effectToPlay prefab at a set position and X-axis
 * angle, after a 0.4 second delay.
 */
using UnityEngine;
using System.Collections;

public class Button  : MonoBehaviour{
	public Transform effectToPlay;
	public Vector3 effectPos;//エフェクトの位置
	public float effectAngle;//エフェクトの回転
	void OnMouseDown()
	{
		StartCoroutine(PlayEffect());
	}
	/// <summary>
	/// The spawned instance is not kept.
	/// </summary>
	IEnumerator PlayEffect()
	{
		//武器を置くのが上に表示されるので0.4秒経ったらエフェクト再生
		yield return new WaitForSeconds(0.4f);

		//エフェクト再生
		Transform effect = Instantiate(effectToPlay, effectPos, Quaternion.Euler(effectAngle ,0,0)) as  Transform;

	}
	
}
