/*
 * Maps game day numbers to the banners shown on that day and turns each banner's three indices
 * into display strings. Init builds the day table; it must run before GetBannerDatas, which reads
 * the dictionary Init creates. A BannerData holds a background index, an icon-name index and a
 * description index. GetBgPath, GetIconName and GetDescribe each take one of those indices. The
 * same BannerData instances are shared by several days, so changing one changes it on every day
 * that lists it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class BannerConfig : Singleton<BannerConfig>
{
    private Dictionary<int, List<BannerData>> _bannerConfigData;
    /// <summary>
    /// Read by Describeindex; holds eleven entries, one fewer than iconNameList.
    /// </summary>
    private List<string> DescribeList = new List<string>() {
                                                                "Solo\nDance",
                                                                "Thank you\nCard",
                                                                "Beautician\nTreatment",
                                                                "Wedding\nVenue",
                                                                "Cake\nDesign",
                                                                "Spa\nDay",
                                                                "Meet\nthe DJ",
                                                                "Couple\nDance",
                                                                "Best Man\nSalon",
                                                                "Bridesmaid\nStyling",
                                                                "Dance\nMoves"};

    /// <summary>
    /// Read by IconNameindex; index 7 and index 8 are two separate solo-dance icons.
    /// </summary>
    private List<string> iconNameList = new List<string>(){
        "ico_beautician_treatment",
        "ico_best_man_salon",
        "ico_bridesmaid_styling",
        "ico_cake_design",
        "ico_couple_dance",
        "ico_dance_moves",
        "ico_dj",
        "ico_solo_dance_01",
        "ico_solo_dance_02",
        "ico_spa_day",
        "ico_thankyoucard",
        "ico_wedding_venue"
    };

    /// <summary>
    /// Arguments are background, icon, description. For (1, 7, 0): GetBgPath(1) gives
    /// "banner_bg_01", GetIconName(7) gives "ico_solo_dance_01" and GetDescribe(0) gives
    /// "Solo\nDance".
    /// </summary>
    private  BannerData SoloDance = new BannerData(1, 7, 0);
    private  BannerData WeddingVenue = new BannerData(1, 11, 3);
    private  BannerData SpaDay = new BannerData(1, 9, 5);
    private  BannerData BestMan = new BannerData(1, 1, 8);
    private  BannerData Bridesmaaid = new BannerData(1, 2, 9);
    private  BannerData ThanksCard = new BannerData(2, 10, 1);
    private  BannerData Cake = new BannerData(2, 3, 4);
    private  BannerData DJ = new BannerData(2, 6, 6);
    /// <summary>
    /// Same background and description as SoloDance but icon 8, "ico_solo_dance_02".
    /// </summary>
    private  BannerData SoloDance2 = new BannerData(1, 8, 0);
    private BannerData DanceMove = new BannerData(2, 5, 10);
    private BannerData Beauticaion = new BannerData(3, 0, 2);
    private BannerData CoupleDance = new BannerData(3, 4, 7);


    public override void Init()
    {
        // A new dictionary is made on each call, so calling Init again replaces the table instead
        // of failing on duplicate keys in Add.
        _bannerConfigData = new Dictionary<int, List<BannerData>>();

        // Keys are day numbers. Days with no key, such as 1, 11 or 14, have no banners.
        _bannerConfigData.Add(2, new List<BannerData>{Beauticaion});
        _bannerConfigData.Add(3, new List<BannerData>{Cake});
        _bannerConfigData.Add(4, new List<BannerData>{SpaDay, DJ, CoupleDance});
        _bannerConfigData.Add(5, new List<BannerData>{BestMan});
        _bannerConfigData.Add(6, new List<BannerData>{Bridesmaaid, DanceMove});
        _bannerConfigData.Add(7, new List<BannerData>{CoupleDance, DanceMove});
        _bannerConfigData.Add(8, new List<BannerData> { DanceMove, ThanksCard });
        _bannerConfigData.Add(9, new List<BannerData> { SoloDance2, DanceMove });
        _bannerConfigData.Add(10, new List<BannerData> { DanceMove,ThanksCard });
        _bannerConfigData.Add(12, new List<BannerData> { DanceMove });
        _bannerConfigData.Add(13, new List<BannerData> { DanceMove, ThanksCard });
        _bannerConfigData.Add(15, new List<BannerData> { SoloDance2, DanceMove });
        _bannerConfigData.Add(16, new List<BannerData> { DanceMove, ThanksCard });
        _bannerConfigData.Add(17, new List<BannerData> { SoloDance, DanceMove });
        _bannerConfigData.Add(19, new List<BannerData> { DanceMove, ThanksCard });
        _bannerConfigData.Add(20, new List<BannerData> { DanceMove });
        _bannerConfigData.Add(22, new List<BannerData> { SoloDance2, ThanksCard });
        _bannerConfigData.Add(24, new List<BannerData> { ThanksCard });
    }

    public string GetDescribe(int index)
    {
        // An out-of-range index, such as 11 or -1, gives an empty string instead of throwing.
        if (index < 0|| index>=DescribeList.Count)
        {
            return string.Empty;
        }

        return DescribeList[index];
    }

    public string GetBgPath(int index)
    {
        // The "d2" format pads to two digits: 3 gives "banner_bg_03" and 12 gives "banner_bg_12".
        // The index is not range-checked.
        return string.Format("banner_bg_{0:d2}", index);
    }

    public string GetIconName(int index)
    {
        if (index < 0 || index >= iconNameList.Count)
        {
            return string.Empty;
        }

        return iconNameList[index];
    }

    /// <summary>
    /// Returns null for a day with no entry. Otherwise it returns the stored list itself, so edits
    /// made by a caller change the table.
    /// </summary>
    public List<BannerData> GetBannerDatas(int dayNum)
    {
        if (!_bannerConfigData.ContainsKey(dayNum))
        {
            return null;
        }

        return _bannerConfigData[dayNum];
    }
}

public class BannerData
{
    public int TipBgIndex;
    public int IconNameindex;
    public int Describeindex;

    /// <summary>
    /// The parameter order is background, icon, description, matching the three fields.
    /// </summary>
    public BannerData(int index ,int name,int des)
    {
        TipBgIndex = index;
        IconNameindex = name;
        Describeindex = des;
    }
}
