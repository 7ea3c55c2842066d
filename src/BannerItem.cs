/*
 * Shows one banner in a schedule day card: Create instantiates the "bannerItem" prefab under the
 * parent, then Init fills the background, icon and text. The three index fields of the data are
 * looked up in the shared BannerConfig singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

public class BannerItem : MonoBehaviour {

    [SerializeField]
    private Image _bgImage;
    [SerializeField]
    private Image _iconImage;
    [SerializeField]
    private Text _describe;

    BannerData _data;
    

    /// <summary>
    /// Init runs right after instantiation, so the returned item already shows its content.
    /// </summary>
    public static BannerItem Create(BannerData data, Transform parent)
    {
        var item = CocoLoad.Instantiate<BannerItem>("bannerItem", parent, CocoLoad.TransStayOption.Non);
        item.Init(data);
        return item;
    }


    private void Init(BannerData data)
    {
        _data = data;
        var config = Singleton<BannerConfig>.GetInstance();
        CocoSprite.SetSprite(_bgImage, config.GetBgPath(data.TipBgIndex), true);
        CocoSprite.SetSprite(_iconImage, config.GetIconName(data.IconNameindex), true);
        _describe.text = config.GetDescribe(data.Describeindex);
    }
}
