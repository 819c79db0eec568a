using UnityEngine;

/// <summary>
/// 全体共通進行用クラス
/// </summary>
public class CardGeneralProgress : MonoBehaviour
{

}
