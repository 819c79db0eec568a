/*
 * Keeps a static registry of each GameObject carrying this component, added on Awake and removed
 * on destroy, and raises ListUpdate for ShaderSetting.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShaderSettingChild : MonoBehaviour
{
    public static List<GameObject> shaderObjectList = new List<GameObject>();

    public static bool ListUpdate = false;

    void Awake()
    {
        shaderObjectList.Add(this.gameObject);
        ListUpdate = true;
    }

    void OnDestroy()
    {
        shaderObjectList.Remove(this.gameObject);
        ListUpdate = true;
    }
}
