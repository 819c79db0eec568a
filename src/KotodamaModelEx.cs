using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// モデル操作(顔込み)　ベースモデル(骨)に衣装モデルを付け外しする
/// Unityでは骨を共有するモデルはスキンの骨を付け替える。ここには描画が無いので親子付けと一覧だけ
/// </summary>
public class KotodamaModelEx : MonoBehaviour
{
	GameObject parentObject = null;							// 付け先のベースモデル
	List<GameObject> childList = new List<GameObject>();	// 付けている衣装モデル

	/// <summary>
	/// 付け先のベースモデルを設定
	/// </summary>
	/// <param name="parent_obj">ベースモデル</param>
	/// <param name="child_clear">true=付けていた衣装の一覧を消す(付け直す時)</param>
	public void SetParentObject(GameObject parent_obj, bool child_clear)
	{
		parentObject = parent_obj;
		if (child_clear) {
			// Only the list is cleared. Objects attached earlier keep their current parent.
			childList.Clear();
		}
	}

	/// <summary>
	/// ベースモデルを外す(付けていた衣装の一覧も消す)
	/// </summary>
	public void ResetParentObject()
	{
		parentObject = null;
		childList.Clear();
	}

	/// <summary>
	/// 衣装モデルをベースモデルに付ける
	/// </summary>
	/// <param name="child_obj">衣装モデル</param>
	/// <param name="skin_flag">true=骨を共有する(髪・体・手・靴など) false=アクセサリ</param>
	public void AttachChildObject(GameObject child_obj, bool skin_flag)
	{
		// SetParentObject must have been called with a non-null model first, or
		// parentObject.transform throws.
		Brinotor.KotodamaCommon.SetParent(child_obj, parentObject.transform);
		// There is no duplicate check. Attaching the same object twice lists it twice, and one
		// DropChild removes only one entry.
		childList.Add(child_obj);
	}

	/// <summary>
	/// 衣装モデルを外す(モデルの直下に戻す)
	/// </summary>
	public void DropChild(GameObject child_obj)
	{
		// Objects not in the list are left where they are.
		if (childList.Remove(child_obj)) {
			Brinotor.KotodamaCommon.SetParent(child_obj, transform);
		}
	}
}
