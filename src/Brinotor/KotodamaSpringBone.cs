using UnityEngine;

namespace Brinotor
{
	/// <summary>
	/// 揺れもの(Spring)の骨　モデルの骨に付く
	/// ここには物理・描画が無いので、初期化時の設定だけを持つ
	/// </summary>
	public class KotodamaSpringBone : MonoBehaviour
	{
		/// <summary>初期化時に外力(勢い)を加えるか</summary>
		public static bool InitializeExtraForce = false;
	}
}
