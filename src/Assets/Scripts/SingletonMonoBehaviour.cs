/*
 * Gives each component type T one shared instance through a static cache: instance returns the
 * cached object, else finds one in the scene, else creates a new GameObject holding a T. IsObj
 * reads the cache without finding or creating. StonDestroy destroys the calling component's
 * GameObject and clears the cache.
 */
using UnityEngine;

/// <summary>
/// シングルトンを実現するための継承用クラス
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T obj;

    /// <summary>
    /// obj変数使う場合は必ずこれでチェック
    /// </summary>
    public static T IsObj
    {
        get{ 
            return obj; 
        }
    }

    /// <summary>
    /// staticなインスタンス？
    /// </summary>
    public static T instance
    {
        get
        {
            if ( obj == null ) {
                obj = (T) FindObjectOfType(typeof(T));

                if ( obj == null ) {
                    GameObject _n = new GameObject();
                    obj = _n.AddComponent<T>();
                    _n.name = "_Ston" + typeof(T).ToString();
                }
            }
            return obj;
        }
    }

    public void StonDestroy()
    {
        if ( obj != null ) {
            Destroy( gameObject );
            obj = null;
        }
    }
}
