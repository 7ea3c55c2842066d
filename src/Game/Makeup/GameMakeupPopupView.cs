/*
 * Builds and runs the makeup popup, a sliding panel with a row of category buttons and a
 * scrollable grid of item buttons for one gender. Create instantiates the prefab and stores the
 * gender. Start then shows the matching gender button, sets the grey V button from the started
 * task, loads the role's makeup data and builds the categories, selecting the first one and
 * parking the panel at the hide position. Picking a category swaps the grid contents behind a
 * slide-out while touch is off. Makeup item clicks write the choice into the role's makeup record,
 * save the task record, apply it to the model and play a particle effect, while hair clicks report
 * task use and trigger face reactions; Hide slides the panel away and destroys it.
 */
using UnityEngine;
using System.Collections;
using ZenmeNia;
using System;
using System.Collections.Generic;
using Game.Task;
using TabTale;
using Game.FTUE;
using Game.Common;
using Game.Dressup;

namespace Game.Makeup
{
    public class GameMakeupPopupView : GameView
    {
        /// <summary>
        /// Category and item catalogue, created fresh in InitDatas and queried by InitCategories
        /// and InitItems.
        /// </summary>
        GameMakeupData _makeupData;
        /// <summary>
        /// Makeup choices kept on the current role's database record; InitItems reads the worn
        /// index per category from it and OnItemClick writes each new choice into it.
        /// </summary>
        MakeupRoleData _makeupRoleData;
        /// <summary>
        /// Applies chosen items to the current role's model; bound to that role and its makeup
        /// record in InitDatas.
        /// </summary>
        MakeupRoleUnit _makeupUnit;
        [Inject]
        public TallenorUIButtonClickSignal ButtonClickSignal { get; set; }
        [Inject]
        public TallenorRoleControl RoleControl { get; set; }
        [Inject]
        public TaskRecordModel TaskRecordModel { get; set; }
        [Inject]
        public UseItemSignal UseItemSignal { get; set; }
        [Inject]
        public TargetItemUsedSignal TargetItemUsedSignal { get; set; }
        [Inject]
        public GameDressupItemBtnClickSignal DressupItemBtnClickSignal { get; set; }
        [Inject]
        public GameTaskManager TaskManager { get; set; }

        [Inject]
        public GameRoleStateModel RoleStateModel { get; set; }

        [Inject]
        public FTUEGuideSignal FtueGuideSignal { get; set; }
        /// <summary>
        /// Defaults to Female, but Create overwrites it right after instantiation, before Unity
        /// runs Start, so CheckGender and every data query see the caller's gender.
        /// </summary>
        private RoleGender _curRoleGender = RoleGender.Female;

        [SerializeField]
        private Transform _categoryScrollGrid;

        [SerializeField]
        private TallenorScrollControl _itemScroll;

        [SerializeField]
        private MakeupEffectControl _effectControl;

        /// <summary>
        /// Generic button clicks, the task-target-used event (which reveals the V button) and
        /// dressup item clicks, handled here as hair choices.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            ButtonClickSignal.AddListener(OnButtonClick);
            TargetItemUsedSignal.AddListener(ShowVButton);
            DressupItemBtnClickSignal.AddListener(OnHairCategoryClick);
        }

        protected override void RemoveListeners()
        {
            ButtonClickSignal.RemoveListener(OnButtonClick);
            TargetItemUsedSignal.RemoveListener(ShowVButton);
            DressupItemBtnClickSignal.RemoveListener(OnHairCategoryClick);
            base.RemoveListeners();
        }

        private MakeupCategoryButton _curCategoryButton;
        private MakeupCategoryButton m_SelectedCategoryButton;

        /// <summary>
        /// Parents the popup prefab under uiParent, keeping local transform values, and records the
        /// gender for Start; the panel stays at the hide position until ShowPanel runs.
        /// </summary>
        public static GameMakeupPopupView Create(RoleGender gender, Transform uiParent)
        {
            GameMakeupPopupView view = TallenorLoad.Instantiate<GameMakeupPopupView>("makeup/MakeupPopup", uiParent, TallenorLoad.TransStayOption.Local);
            view._curRoleGender = gender;
            return view;
        }

        /// <summary>
        /// Gender buttons and the V button depend only on serialized objects and the task record,
        /// while Init needs RoleControl.CurRole and the task manager to build data before any
        /// category button can exist.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            CheckGender(_curRoleGender);
            InitVBtton();
            Init();


        }

        private void CheckGender(RoleGender gender)
        {
            if (gender == RoleGender.Female)
            {
                GirlFocus();
            }
            else
            {
                BoyFocus();
            }
        }

        private void Init()
        {
            InitDatas();
            InitCategories();
        }

        /// <summary>
        /// Reads the makeup record from the current role's bind info and binds the model unit to
        /// it. Then it takes the first target of the current scene task as the id
        /// OnHairCategoryClick compares category names against; with no task or an empty target
        /// list, _targetDressId stays null.
        /// </summary>
        private void InitDatas()
        {
            _makeupRoleData = RoleControl.CurRole.GetComponent<CharacterBindInfo>().GameRoleDB.MakeUpData;
            _makeupData = new GameMakeupData();
            _makeupUnit = new MakeupRoleUnit();
            _makeupUnit.SetRole(RoleControl.CurRole, _makeupRoleData);
            TaskItem taskItem = TaskManager.GetCurSceneTaskItem(_curRoleGender == RoleGender.Female);

            if (taskItem != null && taskItem.TaskTargetItems.Count > 0)
            {
                TaskTargetItem item = taskItem.TaskTargetItems[0];
                _targetDressId = item.TargetItem;
            }
        }

        /// <summary>
        /// Panel root that is tweened along local X between the X of _showTrans and the X of
        /// _hideTrans.
        /// </summary>
        [HeaderAttribute("ui view")]
        [SerializeField]
        private GameObject _popupScaleParent;
        [SerializeField]
        private Transform _showTrans;
        [SerializeField]
        private Transform _hideTrans;
        /// <summary>
        /// Seconds for both slide tweens and for the waits that follow them.
        /// </summary>
        [SerializeField]
        private float _showTime = 0.3f;
        private bool _isShowed = false;
        private Coroutine _showPanelCoroutine;

        /// <summary>
        /// Set on the first HidePanel run, so later Hide calls neither start another tween nor
        /// destroy the view a second time.
        /// </summary>
        private bool m_InHide = false;

        [SerializeField]
        private GameObject _boyButton;
        [SerializeField]
        private GameObject _boyHideButton;
        [SerializeField]
        private GameObject _girlButton;
        [SerializeField]
        private GameObject _girlHideButton;

        /// <summary>
        /// Runs as a coroutine on this view; the view destroys itself once the slide has finished.
        /// </summary>
        public void Hide()
        {
            StartCoroutine(HidePanel());
        }

        /// <summary>
        /// Yields for the tween length, so a caller yielding on this coroutine resumes only after
        /// the slide in.
        /// </summary>
        public IEnumerator ShowPanel()
        {
            LeanTween.moveLocalX(_popupScaleParent, _showTrans.localPosition.x, _showTime);
            yield return new WaitForSeconds(_showTime);
        }

        private IEnumerator HidePanel()
        {
            if (m_InHide) yield break;
            m_InHide = true;
            LeanTween.moveLocalX(_popupScaleParent, _hideTrans.localPosition.x, _showTime);
            yield return new WaitForSeconds(_showTime);
            Clear();
        }

        /// <summary>
        /// Female focus hides the boy button, shows its hidden variant and moves the girl button to
        /// last sibling so UGUI draws it above the others.
        /// </summary>
        private void GirlFocus()
        {
            _boyButton.SetActive(false);
            _boyHideButton.SetActive(true);
            _girlButton.transform.SetAsLastSibling();
        }

        private void BoyFocus()
        {
            _girlButton.SetActive(false);
            _girlHideButton.SetActive(true);
            _boyButton.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Only dressupClose is handled: it completes the current task for this gender and hands
        /// over to the next task logic; other keys pass through untouched.
        /// </summary>
        private void OnButtonClick(TallenorUINormalButton button)
        {
            switch (button.ButtonKey)
            {
                case "dressupClose":
                    {
                        TaskManager.CompleteTask(_curRoleGender == RoleGender.Female);
                        TaskManager.DoNextTaskLogic();
                        break;
                    }
            }
        }

        /// <summary>
        /// Creates one button per category for the gender and keeps the first one, which is
        /// selected and filled straight away with no animation. At least one category is expected,
        /// since the first button is dereferenced after the loop.
        /// </summary>
        private void InitCategories()
        {
            List<GameMakeupCategoryData> categories = new List<GameMakeupCategoryData>();
            categories = _makeupData.GetMakeupCategoryList(_curRoleGender);
            MakeupCategoryButton initBtn = null;
            for (int i = 0; i < categories.Count; ++i)
            {
                MakeupCategoryButton button = MakeupCategoryButton.Create(categories[i], _categoryScrollGrid);
                button.OnClickAction = OnCategoryClick;
                if (initBtn == null)
                {
                    initBtn = button;
                }
            }

            InitItems(initBtn.CategoryData.Category);
            initBtn.SetSelected(true);
            m_SelectedCategoryButton = initBtn;
            // Places the panel at the hide X so the later ShowPanel slide brings it in from there.
            _popupScaleParent.transform.SetLocal_X(_hideTrans.localPosition.x);
        }

        /// <summary>
        /// A click on the already selected button is ignored, so the grid is rebuilt only when the
        /// category actually changes.
        /// </summary>
        private void OnCategoryClick(MakeupCategoryButton pButton)
        {
            if (pButton == null || pButton == m_SelectedCategoryButton)
                return;

            if (m_SelectedCategoryButton != null)
                m_SelectedCategoryButton.SetSelected(false);

            m_SelectedCategoryButton = pButton;
            m_SelectedCategoryButton.SetSelected(true);

            StartCoroutine(UpdateItemList(m_SelectedCategoryButton.CategoryData));
        }

        /// <summary>
        /// Touch and scrolling stay off during the swap. The grid slides to local Y -768 over 0.3
        /// s, is cleared, and one frame end passes before InitItems, which sizes the grid from its
        /// child count.
        /// </summary>
        private IEnumerator UpdateItemList(GameMakeupCategoryData data)
        {
            TallenorMainController.Instance.TouchEnable = false;
            _itemScroll.ScrollRect.enabled = false;
            
            CCAction.MoveLocalY(_itemScroll.GridGroup.gameObject, -768f, 0.3f,LeanTweenType.linear);
            yield return new WaitForSeconds(0.3f);

            _itemScroll.Clear();
            yield return new WaitForEndOfFrame();

            InitItems(data.Category);

            // The grid jumps to local Y -10000 and scrolling comes back, but touch is restored
            // only one second later.
            _itemScroll.GridGroup.transform.SetLocal_Y(-10000f);
            _itemScroll.ScrollRect.enabled = true;

            yield return new WaitForSeconds(1f);
            TallenorMainController.Instance.TouchEnable = true;
        }

        

        /// <summary>
        /// Makeup item button last selected, either preselected as worn or clicked; OnItemClick
        /// deselects it when a different button is clicked.
        /// </summary>
        private MakeupItemButton _selectButton;
        private List<MakeupItemButton> _buttonList = new List<MakeupItemButton>();
        private List<GameDressupItemButton> _hairButtonList = new List<GameDressupItemButton>();
        /// <summary>
        /// Category name the current task targets, set in InitDatas; null when there is no task
        /// target.
        /// </summary>
        private string _targetDressId;
        /// <summary>
        /// Fills the grid for one category. Hair categories list dressup hair entries from the
        /// asset config of the gender's scene, and other categories list makeup items, preselecting
        /// the one whose index equals the role's worn index. Both button lists are emptied first,
        /// so they only hold buttons from the latest fill.
        /// </summary>
        private void InitItems(GameMakeupCategory category)
        {
            _buttonList.Clear();
            _hairButtonList.Clear();
            _itemScroll.GridGroup.SetInfo(GameMakeupData.GetGridInfo(category));
            if (category == GameMakeupCategory.Hair || category == GameMakeupCategory.HairBoy)
            {
                TallenorAssetControl assetControl = TallenorRoot.GetInstance<TallenorAssetControl>();
                TallenorAssetConfigHolder configHolder = assetControl.ConfigHolder;
                string gender = _curRoleGender == RoleGender.Female ? "girl" : "boy";
                TallenorRoleDressSceneHolder sceneHolder = configHolder.GetRoleDressHolder(gender).GetSceneHolder(gender);
                Dictionary<string, List<TallenorRoleDressItemHolder>> dic = sceneHolder.CategoryItemHolderDic;

                // A "hair" key must exist in the category dictionary; the null check covers only a
                // null list stored under that key.
                var items = dic["hair"];
                if (items != null)
                {
                    for (int j = 0; j < items.Count; ++j)
                    {
                        var itemHolder = items[j];
                        // Each entry's list position is written into its order field before its
                        // button is built.
                        itemHolder.order = j;
                        var item = GameDressupItemButton.Create(@"button/dressupItem", itemHolder, _itemScroll.GridGroup.transform);
                        item.CurRoleGender = _curRoleGender;
                        item.IsIconNeedOutline = true;
                        item.InitInfo(itemHolder);
                        item.OnItemClick = OnHairItemClick;
                        _hairButtonList.Add(item);
                    }
                }
            }
            else
            {
                var items = _makeupData.GetMakeupItemList(category);
                string prefabsPath = _makeupData.GetMakeupCategoryData(category).ItemPrefabsPath;
                // Index the role currently wears in this category; the matching button starts
                // selected and becomes _selectButton.
                int wearIndex = _makeupRoleData.GetItemData(category).index;
                if (items != null)
                {
                    for (int j = 0; j < items.Count; ++j)
                    {
                        var data = items[j];
                        MakeupItemButton button = MakeupItemButton.Create(prefabsPath, _itemScroll.GridGroup.transform);
                        _buttonList.Add(button);
						button.InitInfo(data, wearIndex);
                        button.onItemClick = OnItemClick;
                        if (data.index == wearIndex)
                        {
                            button.SetSelected(true);
                            _selectButton = button;
                        }
                    }
                }
            }
            // Sizes the grid: rows are children divided by columns, rounded up, and each row is
            // cellSize.y plus spacing.y. The result is raised to at least 440, and above 440 gets
            // 20 extra. E.g. 7 children in 3 columns at 120+10 gives 3 rows = 390, so 440; 12
            // children gives 4 rows = 520, set to 540.
            int xCount = _itemScroll.GridGroup.constraintCount;
            int yCount = _itemScroll.GridGroup.transform.childCount;
            float cellSizeY = _itemScroll.GridGroup.cellSize.y;
            float cellSpacingY = _itemScroll.GridGroup.spacing.y;
            int minHeight = 440;
            int rowCount = yCount % xCount == 0 ? yCount / xCount : yCount / xCount + 1; 
            float height = rowCount * (cellSizeY + cellSpacingY);
            height = height <= minHeight ? minHeight : height + 20f;
            _itemScroll.GridGroup.GetComponent<RectTransform>().SetHeight(height);
            _itemScroll.SetGridEnable(true);
        }

        private void OnHairItemClick(string categoryId)
        {

        }

        /// <summary>
        /// Clicking a selected button applies its ClearData and deselects it, while clicking an
        /// unselected one applies its ItemData, plays the category effect and selects it. Either
        /// way the data goes to the role record, the task record is saved and the model updated.
        /// Example: with A worn, clicking B stores B and deselects A; clicking B again stores B's
        /// clear data and leaves B unselected but still held as _selectButton.
        /// </summary>
        private void OnItemClick(MakeupItemButton pBtn)
        {
            var button = pBtn.IsSelected ? pBtn.ClearData : pBtn.ItemData;
            _makeupRoleData.SetItemData(button);
            TaskRecordModel.SaveCurTask();
            _makeupUnit.SetRoleItem(button);
            if (!pBtn.IsSelected)
                _effectControl.PlayEffect(pBtn.ItemData.category, RoleControl.CurRole);
            pBtn.SetSelected(!pBtn.IsSelected);
            if (_selectButton != null && _selectButton != pBtn)
            {
                _selectButton.SetSelected(false);
            }
            _selectButton = pBtn;

        }

        /// <summary>
        /// The clip name is read before any reaction is started. The reported category comes from
        /// m_SelectedCategoryButton, which InitCategories always sets before any click can arrive.
        /// </summary>
        private void OnHairCategoryClick(GameDressupItemButton button)
        {
            string animName = RoleControl.CurRole.Animation._CurPlayingClip.name;
            _effectControl.PlayEffect(GameMakeupCategory.Hair, RoleControl.CurRole);
            // Hair is a makeup category here: it is reported under the makeup task type, and the
            // target is the category name ("Hair"/"HairBoy") as the task makes it.
            TaskType taskType = _curRoleGender == RoleGender.Male ? TaskType.BeautyArtist_boy : TaskType.BeautyArtist;
            UseItemSignal.Dispatch(taskType, m_SelectedCategoryButton.CategoryData.Category.ToString());
            // Only the first task target counts, as read in InitDatas; a matching category nods
            // once for an unselected button, unless du_like is already playing.
            if (!_targetDressId.IsNullOrEmpty() && m_SelectedCategoryButton.CategoryData.Category.ToString().Equals(_targetDressId))
            {
                if (button.IsSelect) return;
                if (!animName.Equals("du_like"))
                {
                    RoleControl.CurRole.Animation.Play(AnimationConfig.FACE_NOD_PLAYER01);
                }
            }
            else
            {
                // Outside the target, no new reaction starts while a yes or no reaction clip is
                // already playing.
                if (animName.Equals("face_no") || animName.Equals("face_nod"))
                {
                    return;
                }
                // Random.Range over 0 to 1 gives a nod when the roll is above 0.3, about 70% of
                // the time, and a head shake otherwise.
                float max = UnityEngine.Random.Range(0f, 1f);
                if (max > 0.3f)
                {
                    RoleControl.CurRole.Animation.Play(AnimationConfig.FACE_NOD_PLAYER01);
                }
                else
                {
                    RoleControl.CurRole.Animation.Play(AnimationConfig.FACE_NO_PLAYER01);
                }
            }
        }


        [SerializeField]
        private GameObject _vButton;
        [SerializeField]
        private GameObject _vButtonGrey;

        /// <summary>
        /// The grey V cover shows only while the started task is not yet complete; with no started
        /// task it is left as the prefab has it.
        /// </summary>
        private void InitVBtton()
        {
            //controll whether show v button 
            TaskItem taskItem = TaskRecordModel.CurStartTaskItem;
            if (taskItem == null) return;
            if (taskItem.TaskCompleteState)
            {
                _vButtonGrey.SetActive(false);
                return;
            }
            else
            {
                _vButtonGrey.SetActive(true);
            }
        }

        /// <summary>
        /// Runs when a task target item is used: the grey cover goes away and the real V button
        /// plays its effect.
        /// </summary>
        private void ShowVButton()
        {
            _vButtonGrey.SetActive(false);
            var uiButton = _vButton.GetComponent<GameUIScaleButton>();
            uiButton.PlayWithEffect();
        }

        /// <summary>
        /// Destroys the popup's whole GameObject; called at the end of HidePanel.
        /// </summary>
        private void Clear()
        {
            GameObject.Destroy(this.gameObject);
        }
    }
}
