/*
 * Extension methods on GameObject that collect or destroy child objects, and that parent an object
 * with its local transform reset. GetChildren and DestroyChildren both walk the Transform
 * hierarchy through AddChildren.
 */
using System.Collections.Generic;
using UnityEngine;

// GameObjectの拡張メソッド
public static class GameObjectExtensions
{
	// 子オブジェクトを取得（bRecursion:孫以下も）
	public static GameObject[] GetChildren(this GameObject self, bool bRecursion)
	{
		List<GameObject> list = new List<GameObject>();
		AddChildren(self, bRecursion, list);
		return list.ToArray();
	}

	// 子オブジェクトを破棄
	public static void DestroyChildren(this GameObject self, bool bRecursion)
	{
		// The children are first copied into an array, and then each entry is destroyed.
		foreach (GameObject child in self.GetChildren(bRecursion)) {
			Object.Destroy(child);
		}
	}

	// 親子付け
	public static void SetParent(this GameObject self, Transform parent)
	{
		// Assigning parent keeps the world pose, so the local position, rotation and scale are
		// reset afterwards to place the object at the parent's origin.
		self.transform.parent = parent;
		self.transform.localPosition = Vector3.zero;
		self.transform.localRotation = Quaternion.identity;
		self.transform.localScale = Vector3.one;
	}

	static void AddChildren(GameObject obj, bool bRecursion, List<GameObject> list)
	{
		foreach (Transform child in obj.transform) {
			list.Add(child.gameObject);
			// Each child is added before its own children, so the order is depth first, with each
			// parent ahead of its descendants.
			if (bRecursion) {
				AddChildren(child.gameObject, true, list);
			}
		}
	}
}
