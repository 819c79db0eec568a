using UnityEngine;

namespace Brinotor
{
	/// <summary>
	/// 揺れもの(Spring)の当たり判定　衣装モデルに付く
	/// ここには物理が無いので、付いている印だけ
	/// </summary>
	public class KotodamaSpringCollider : MonoBehaviour
	{
	}
}
