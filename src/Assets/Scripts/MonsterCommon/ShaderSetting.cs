/*
 * Applies one of several toon-shader parameter sets to the materials of every object registered by
 * ShaderSettingChild. On Start, the values read from defaultMaterial become entry 0 of
 * settingList, and that entry is applied at once. ShaderSettingChange selects a valid index and
 * writes its colours and floats into every registered renderer. Update re-applies the current
 * selection when the registry reports a change, and makes a one-shot change when debug_update is
 * ticked.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShaderSetting : MonoBehaviour
{
    [System.Serializable]
    public struct ShaderSettingInfo
    {
        public Color HighlightColor;
        public Color ShadowColor;
        public Color RimColor;
        public float RimPower;
        public float OutlineWidth;
        public Color OutlineColor;
    }

    public Material defaultMaterial;
    public int selectSettingNo = 0;
    public bool debug_update = false;

    private const string HIGHLIGHT_COLOR_NAME = "_Color";
    private const string SHADOW_COLOR_NAME = "_SColor";
    private const string RIM_COLOR_NAME = "_RimColor";
    private const string RIM_POWER_NAME = "_RimPower";
    private const string OUTLINE_WIDTH_NAME = "_Outline";
    private const string OUTLINE_COLOR_NAME = "_OutlineColor";

    /// <summary>
    /// When defaultMaterial is set, index 0 is overwritten at Start with that material's values, so
    /// inspector data placed there is replaced. Other indices keep their serialized values.
    /// </summary>
    public List<ShaderSettingInfo> settingList = new List<ShaderSettingInfo>();
    void Start()
    {
        if(this.defaultMaterial != null)
        {
            ShaderSettingInfo setting;
            setting = new ShaderSettingInfo();
            setting.HighlightColor = this.defaultMaterial.GetColor(HIGHLIGHT_COLOR_NAME);
            setting.ShadowColor = this.defaultMaterial.GetColor(SHADOW_COLOR_NAME);
            setting.RimColor = this.defaultMaterial.GetColor(RIM_COLOR_NAME);
            setting.RimPower = this.defaultMaterial.GetFloat(RIM_POWER_NAME);
            setting.OutlineWidth = this.defaultMaterial.GetFloat(OUTLINE_WIDTH_NAME);
            setting.OutlineColor = this.defaultMaterial.GetColor(OUTLINE_COLOR_NAME);
            
            if(this.settingList.Count == 0)
            {
                this.settingList.Add(setting);
            }
            else
            {
                this.settingList[0] = setting;
            }

            // Applies entry 0 right away, so objects registered by this point get the material's
            // own values.
            this.ShaderSettingChange(0);
        }
    }

    void Update()
    {
        if(this.debug_update)
        {
            // The flag is cleared first so the change runs only once for each tick of the flag.
            this.debug_update = false;
            this.ShaderSettingChange(this.selectSettingNo);
        }
        if(ShaderSettingChild.ListUpdate)
        {
            // While entry 0 is selected, a registry change is not pushed out. The flag is still
            // cleared below.
            if(this.selectSettingNo != 0)
            {
                this.ShaderSettingUpdate();
            }
            ShaderSettingChild.ListUpdate = false;
        }
    }

    public void ShaderSettingChange(int setting_no)
    {
        // Out-of-range indices are ignored and leave the current selection unchanged. This
        // includes every index while the list is empty.
        if(0 <= setting_no && setting_no < this.settingList.Count)
        {
            this.selectSettingNo = setting_no;
            this.ShaderSettingUpdate();
        }
    }

    private void ShaderSettingUpdate()
    {
        ShaderSettingInfo setting = this.settingList[this.selectSettingNo];

        foreach(GameObject go in ShaderSettingChild.shaderObjectList)
        {
            // Renderer.materials returns this renderer's own material instances, so values are
            // written per object. Each registered object must carry a Renderer.
            Material[] mat = go.GetComponent<Renderer>().materials;
            foreach (Material m in mat)
            {
                m.SetColor(HIGHLIGHT_COLOR_NAME, setting.HighlightColor);
                m.SetColor(SHADOW_COLOR_NAME, setting.ShadowColor);
                m.SetColor(RIM_COLOR_NAME, setting.RimColor);
                m.SetFloat(RIM_POWER_NAME, setting.RimPower);
                m.SetFloat(OUTLINE_WIDTH_NAME, setting.OutlineWidth);
                m.SetColor(OUTLINE_COLOR_NAME, setting.OutlineColor);
            }
        }
    }
}
