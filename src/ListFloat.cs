/*
 * Holds floats set in the inspector and reads them by index, giving 0 for any index outside the
 * list, such as -1 or Count.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// インスペクタで設定するfloatのリスト(フェードのスピード等)
/// </summary>
public class ListFloat : MonoBehaviour {
	public List<float> paramList = new List<float>();

	/// <summary>
	/// インデックスの値を取得(設定がなければ0)
	/// </summary>
	public float GetParam(int idx)
	{
		if (idx < 0 || idx >= paramList.Count) {
			return 0;
		}
		return paramList[idx];
	}
}
