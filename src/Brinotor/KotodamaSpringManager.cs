using UnityEngine;

namespace Brinotor
{
	/// <summary>
	/// 揺れもの(Spring)の管理　モデルに付く
	/// ここには物理・描画が無いので、全体の起動フラグだけを持つ
	/// </summary>
	public class KotodamaSpringManager : MonoBehaviour
	{
		/// <summary>Spring全体の起動(falseの間は揺れを止める)</summary>
		public static bool IsActiveSystem = true;
	}
}
