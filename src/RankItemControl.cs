/*
 * Fills and lays out one leaderboard row. SetData marks the row as the main role's when its id is
 * "main", then sets the background, name, avatar, medal or rank number, score and level.
 * UpdateIndex later resizes the row and swaps medal and number for a new rank. Main rows follow
 * the name-change signal and keep the pen icon just after the name.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using Game;
using Game.Rank;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class RankItemControl : GameView
{
    [Inject]
    public RoleNameUpdateSignal NameUpdateSingal { get; set; }
    [Inject]
    public GameGlobalData globalData { get; set; }
    [Inject]
    public GameRoleStateModel RoleStateModel { get; set; }

    [SerializeField] private Image _itemBg;
    [SerializeField] private Image _roleIcon;
    [SerializeField] private Image _rankMedalIcon;
    [SerializeField] private Image _nameEditIcon;

    [SerializeField] private Text _roleName;
    [SerializeField] private Text _rankText;
    [SerializeField] private Text _levelText;
    [SerializeField] private Text _scoreText;

    private GLDLeaderboardRoleRankData itemData;
    private TallenorUINormalButton m_NameButton;
    private TallenorUINormalButton m_NamePenButton;
    [HideInInspector]
    public bool isMainData = false;
    private Color32 _mainRoleTextColor = new Color32(0, 90, 23, 255);

    protected override void Start()
    {
        base.Start();
    }

    protected override void AddListeners()
    {
        base.AddListeners();
        NameUpdateSingal.AddListener(UpdateMainName);
    }

    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        NameUpdateSingal.RemoveListener(UpdateMainName);
    }

    void InitUI()
    {
    }

    public void SetData(GLDLeaderboardRoleRankData data, int rank)
    {
        this.itemData = data;
        // A null id leaves isMainData at its previous value.
        if(data.RoleId != null)
            this.isMainData = data.RoleId.Equals("main");
        if (m_NameButton != null)
        {
            m_NameButton.enabled = isMainData;
        }
        if (isMainData)
        {
            TallenorSprite.SetSprite(_itemBg, "bg_01");
            _itemBg.GetComponent<RectTransform>().SetHeight(80f);
            SetMainName();
            _roleName.GetComponent<TallenorUINormalButton>().enabled = true;
            _rankText.color = _mainRoleTextColor;
            _roleName.color = _mainRoleTextColor;
            _levelText.color = _mainRoleTextColor;
            _scoreText.color = _mainRoleTextColor;
            StartCoroutine(SetNameEditButtonOffset());
        }
        else
        {
            TallenorSprite.SetSprite(_itemBg, "bg_02");
            // Other roles show their id as the name and a rank-based two-digit avatar: rank 7
            // loads avatar/head_07. Their pen icon is destroyed and the field cleared, so it is
            // gone for good.
            _roleName.text = itemData.RoleId;
            TallenorSprite.SetSprite(_roleIcon, string.Format("avatar/head_{0:D2}", rank), true);
            if (_nameEditIcon != null)
            {
                Destroy(_nameEditIcon.gameObject);
                _nameEditIcon = null;
            }
        }

        // Ranks 1 to 3 show a medal sprite instead of the number, and rows of other roles get the
        // top-three background.
        if (rank < 4)
        {
            _rankText.gameObject.SetActive(false);
            _rankMedalIcon.enabled = true;
            var resName = string.Format("rank_{0}", rank);
            TallenorSprite.SetSprite(_rankMedalIcon, resName);
            if (!isMainData)
            {
                TallenorSprite.SetSprite(_itemBg, "bg_03");
            }
            var itemRect = _itemBg.GetComponent<RectTransform>();
            itemRect.SetHeight(GetItemBgHeight(rank));
            if (isMainData)
                itemRect.SetHeight(GetItemBgHeight_MainRole(rank));

            // Width grows by 15 per place above second: rank 1 gives 920, rank 2 gives 905 and
            // rank 3 gives 890.
            itemRect.SetWidth(905 + (2 - rank) * 15);

        }
        else
        {
            _rankMedalIcon.enabled = false;
            _rankText.text = rank.ToString();

        }

        // N0 adds group separators and drops decimals, so 2500 shows as 2,500 in an English
        // culture.
        _scoreText.text = string.Format("{0:N0}", data.InitScore);
        _levelText.text = string.Format("{0:N0}", data.Level);
    }

    /// <summary>
    /// Background heights for ranks 1 to 3; any other rank gets the rank-3 height.
    /// </summary>
    private int GetItemBgHeight(int index)
    {
        switch (index)
        {
            case 1: return 85;
            case 2: return 76;
            case 3: return 66;
        }
        return 66;
    }

    /// <summary>
    /// The same table for the taller main-role background, again falling back to the rank-3 value.
    /// </summary>
    private int GetItemBgHeight_MainRole(int index)
    {
        switch (index)
        {
            case 1: return 98;
            case 2: return 88;
            case 3: return 80;
        }
        return 80;
    }

    public void UpdateIndex(int rank, bool isMainRole = false)
    {
        var rect = GetComponent<RectTransform>();
        var itemRect = _itemBg.GetComponent<RectTransform>();
        var height = GetItemBgHeight(rank);
        // The isMainRole argument only picks the height table; background swaps below follow the
        // isMainData field set by SetData.
        if (isMainRole)
        {
            height = GetItemBgHeight_MainRole(rank);
        }
        itemRect.SetHeight(height);
        itemRect.SetWidth(905 + (2 - rank) * 15);
        // The row itself is always sized from the ordinary table plus 10, even for the main role.
        rect.SetHeight(GetItemBgHeight(rank) + 10);

        if (rank < 4)
        {
            _rankMedalIcon.enabled = true;
            _rankText.gameObject.SetActive(false);
            _rankMedalIcon.gameObject.SetActive(true);
            var resName = string.Format("rank_{0}", rank);
            TallenorSprite.SetSprite(_rankMedalIcon, resName, true);
            if (!isMainData)
            {
                TallenorSprite.SetSprite(_itemBg, "bg_03");
            }
        }
        else
        {
            // Rows below the medals use the fixed width 890, the same as rank 3.
            itemRect.SetWidth(890);
            _rankMedalIcon.enabled = false;
            _rankText.gameObject.SetActive(true);
            _rankMedalIcon.gameObject.SetActive(false);
            _rankText.text = rank.ToString();
            if (!isMainData)
            {
                TallenorSprite.SetSprite(_itemBg, "bg_02");
            }
        }
    }

    void SetMainName()
    {
        if (!isMainData) return;
        _roleName.text = RoleStateModel.MainRoleName;
        _nameEditIcon.gameObject.SetActive(true);
    }

    /// <summary>
    /// Listener for the name-change signal; rows of other roles ignore it. Wrapping is switched on
    /// before the new text is set, and then the pen icon is moved.
    /// </summary>
    void UpdateMainName(string _name)
    {
        if(!isMainData) return;
        _roleName.horizontalOverflow = HorizontalWrapMode.Wrap;
        _roleName.text = _name;
        StartCoroutine(SetNameEditButtonOffset());
    }

    IEnumerator SetNameEditButtonOffset()
    {
        yield return new WaitForSeconds(0.1f);
        var widthName = _roleName.GetComponent<RectTransform>().GetWidth();
        if (widthName < 20f)
        {
            widthName = 20f;
        }
        var widthEditIcon = _nameEditIcon.GetComponent<RectTransform>().GetWidth();
        // Places the icon at half the combined widths past the name's x, plus 15, capped at 115.
        // Names narrower than 20 count as 20. A 100-wide name, a 30-wide icon and a name at x -20
        // give 65 - 20 + 15 = 60.
        var offsetX = (widthName + widthEditIcon)*0.5f + _roleName.transform.localPosition.x + 15f;
        if (offsetX >115)
        {
            offsetX = 115;
        }
        _nameEditIcon.transform.SetLocal_X(offsetX);
    }
}
