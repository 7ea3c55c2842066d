/*
 * Holds whether a special offer can show, when it was saved and whether it has shown. Init resets
 * these.
 */
using UnityEngine;
using UnityEngine.UI;
using TabTale;
using LitJson;



public class SpecialInfo {

    public bool CanShow ;//是否可以显示
    /// <summary>
    /// LitJson skips this field, so it keeps its default of 2 after loading.
    /// </summary>
    [JsonIgnore]
    public int CountDownDay = 2;//倒计时天数
    public string SaveTime;//记录的时间
    public bool HaveShow;//是否显示过


    public void Init() {
        CanShow = false;
        SaveTime = string.Empty;
        HaveShow = false;
    }
}
