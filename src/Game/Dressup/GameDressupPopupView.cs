/*
 * Runs a slide-in dressup popup that lists clothing categories and items for one role, either
 * female or male, as main or secondary role. Create sets the gender and secondary flags. Start
 * then builds the category buttons and the first item grid from the asset config and parks the
 * panel off screen. Clicking a category rebuilds the item grid behind a global touch lock and asks
 * the camera to zoom; for shoes it also runs the dress-lift animations. Bouquets use their own
 * button type and store the chosen index in the current task record. Throughout, RoleStateModel
 * flags decide which FTUE guide step to dispatch, and the V button completes the current task.
 */
using System.Collections;
using System.Collections.Generic;
using ZenmeNia;
using ZenmeNia.Localization;
using strange.extensions.signal.impl;
using TabTale;
using UnityEngine;
using UnityEngine.UI;
using Game.Task;
using Game.Makeup;
using Game.FTUE;

namespace Game.Dressup
{
    public class GameDressupPopupView : GameView
    {
        [Inject]public GameDressupCategoryBtnClickSignal DressupCategoryBtnClickSignal { get; set; }
        [Inject]public GameDressupZoomCameraSignal ZoomCameraSignal { get; set; }
        [Inject]public CocoUIButtonClickSignal ButtonClickSignal { get; set; }
        [Inject] public CocoRoleControl RoleControl { get; set; }
        [Inject] public TargetItemUsedSignal TargetItemUsedSignal { get; set; }
        [Inject] public TaskRecordModel TaskRecordModel { get; set; }
        [Inject] public DressupTools DressupTools { get; set; }
        [Inject] public GameTaskManager TaskManager {get; set;}
        [Inject] public GameTaskManager GameTaskManager { get; set; }
        [Inject] public FTUEGuideSignal FtueGuideSignal { get; set; }
        [Inject] public GameRoleStateModel RoleStateModel { get; set; }
        [SerializeField] Transform _categoryScroll;
        [SerializeField] CocoScrollControl _itemScroll;
        private string _itemPrefabPath = "button/dressupItem";
        private bool _isSecondaryRole;
        private GameDressupCategoryButton m_SelectedCategoryButton;
        [SerializeField] Collider _popupCollider;
        /// <summary>
        /// Maps category ID to its item holders and is filled by InitPanel; InitItems indexes it
        /// directly, so a category from the data list with no key here throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, List<CocoRoleDressItemHolder>> _categoryItemDic;
        private RoleGender _curRoleGender = RoleGender.Female;

        [Header("ui view")]
        [SerializeField] GameObject _popupScaleParent;
        [SerializeField] Transform _showTrans;
        [SerializeField] Transform _hideTrans;
        private bool _isShowed;
        float _showTime = 0.3f;
        /// <summary>
        /// Makes HidePanel run only once; it is never reset because the hide ends by destroying the
        /// popup.
        /// </summary>
        bool m_InHide;
        [SerializeField] private GameObject _boyButton;
        [SerializeField] private GameObject _boyHideButton;
        [SerializeField] private GameObject _girlButton;
        [SerializeField] private GameObject _girlHideButton;
        [SerializeField] private Text[] _girlText;
        [SerializeField] private Text[] _boyText;
        [SerializeField] private GameObject _vButton;
        [SerializeField] private GameObject _vButtonGrey;
        /// <summary>
        /// Holds the regular item buttons of the current category and is cleared on every
        /// InitItems; bouquet buttons are never added.
        /// </summary>
        private List<GameDressupItemButton> _buttonList = new List<GameDressupItemButton>();
        /// <summary>
        /// The currently selected bouquet button, kept so that picking another bouquet can deselect
        /// it.
        /// </summary>
        private MakeupItemButton _selectButton;
        private GameObject _bouquetObj;
        private int _recordBouquetIndex;
        /// <summary>
        /// Listens for global UI button clicks (V button) and for target-item-used (greyed V button
        /// swap); RemoveListeners unsubscribes both before calling base.
        /// </summary>
        protected override void AddListeners()
        {
            base.AddListeners();
            ButtonClickSignal.AddListener(OnButtonClick);
            TargetItemUsedSignal.AddListener(ShowVButton);
        }

        protected override void RemoveListeners()
        {
            ButtonClickSignal.RemoveListener(OnButtonClick);
            TargetItemUsedSignal.RemoveListener(ShowVButton);
            base.RemoveListeners();
        }

        /// <summary>
        /// Shows the dressup item hint only while the FTUE is unfinished and no item click has been
        /// tracked yet.
        /// </summary>
        public void PlayGuide()
        {
            if (RoleStateModel.IsFtueFinished)
            {
                return;
            }
            if (!RoleStateModel.IsDuItemHaveTracked)
            {
                FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_dressup_item);
            }
        }

        /// <summary>
        /// Runs on each regular item click. The first tracked click sets IsDuItemHaveTracked, saves
        /// it, and points to the boy tab unless the category is an accessory. Later clicks point to
        /// the V button once gender is tracked, and otherwise repeat the boy hint. Example: a first
        /// click in "earrings" sets the flag and dispatches nothing.
        /// </summary>
        private void CheckFtueItem(string categoryId)
        {
            if (RoleStateModel.IsFtueFinished)
            {
                return;
            }
            if (!RoleStateModel.IsDuItemHaveTracked)
            {
                RoleStateModel.IsDuItemHaveTracked = true;
                RoleStateModel.PublicSave();

                if (!categoryId.Contains("earrings") && !categoryId.Contains("necklaces") && !categoryId.Contains("shoes"))
                {
                    FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_dressup_boy);
                }
            }
            else if (RoleStateModel.IsDuGenderTracked)
            {
                FtueGuideSignal.Dispatch(FtueSubStep.Non);
                FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_dressup_vbutton);
            }
            else if (!categoryId.Contains("earrings") && !categoryId.Contains("necklaces") && !categoryId.Contains("shoes"))
            {
                FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_dressup_boy);
            }
            // For a male role, IsBoyItemTracked is set in memory only; nothing here saves it.
            if (_curRoleGender == RoleGender.Male)
            {
                RoleStateModel.IsBoyItemTracked = true;
            }
        }

        /// <summary>
        /// Marks the dressup FTUE step as current and persists the model.
        /// </summary>
        private void SaveFtue()
        {
            RoleStateModel.FtueCurStep = FtueStep.Ftue_DU;
            RoleStateModel.PublicSave();
        }

        /// <summary>
        /// Order matters: gender buttons and labels first, then the V button state, then InitPanel,
        /// which builds the lists and leaves the panel at the hide position until a caller runs
        /// ShowPanel.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            CheckGender(_curRoleGender);
            InitVBtton();
            InitPanel();
        }

        void CheckGender(RoleGender gender)
        {
            if(gender == RoleGender.Female)
            {
                GirlFocus();
            }else{
                BoyFocus();
            }
            UpdateLabelText();
        }

        /// <summary>
        /// Unity does not call Start during Instantiate, so the gender and secondary flags set here
        /// are already in place when Start builds the panel.
        /// </summary>
        public static GameDressupPopupView Create(RoleGender gender,Transform transParent,bool isSecondaryRole = false)
        {
            var popupPrefab = CocoLoad.Instantiate<GameDressupPopupView>(@"dressupPopup",transParent,CocoLoad.TransStayOption.Local);
            popupPrefab._curRoleGender = gender;
            popupPrefab._isSecondaryRole = isSecondaryRole;
            return popupPrefab;
        }

        public Collider GetPopupCollider{
            get{
                return _popupCollider;
            }
        }

        public void Hide()
        {
            // Runs on this component, so destroying the popup stops the coroutine as well.
            StartCoroutine(HidePanel());
        }

        /// <summary>
        /// Tweens the panel to the show x over _showTime. After the tween, it dispatches the boy
        /// item hint if this is a male role, the FTUE is unfinished, gender is tracked and no boy
        /// item has been clicked.
        /// </summary>
        public IEnumerator ShowPanel()
        {
            LeanTween.moveLocalX(_popupScaleParent, _showTrans.localPosition.x, _showTime);
            yield return new WaitForSeconds(_showTime);
            if (!RoleStateModel.IsFtueFinished && _curRoleGender==RoleGender.Male
            && RoleStateModel.IsDuGenderTracked && !RoleStateModel.IsBoyItemTracked)
            {
                FtueGuideSignal.Dispatch(FtueSubStep.FtueSub_dressup_item_boy);
            }
        }

        IEnumerator HidePanel()
        {
            if (m_InHide) yield break;
            m_InHide = true;
            // Cancels any tween still running, such as a show in progress, so that it cannot fight
            // the hide tween before the object is destroyed.
            LeanTween.cancel(_popupScaleParent);
            LeanTween.moveLocalX(_popupScaleParent, _hideTrans.localPosition.x, _showTime);
            yield return new WaitForSeconds(_showTime);
            Clear();
        }

        /// <summary>
        /// Disables the boy button, enables its hidden-state counterpart, and moves the girl button
        /// to last sibling so it draws on top.
        /// </summary>
        void GirlFocus()
        {
            _boyButton.SetActive(false);
            _boyHideButton.SetActive(true);
            _girlButton.transform.SetAsLastSibling();
        }

        void BoyFocus()
        {
            _girlButton.SetActive(false);
            _girlHideButton.SetActive(true);
            _boyButton.transform.SetAsLastSibling();
        }

        /// <summary>
        /// Each text array needs at least two entries, and both entries get the same string. Both
        /// Chinese variants share one set of strings, and every other language uses the English
        /// set.
        /// </summary>
        void UpdateLabelText()
        {
            CocoLanguage lan = CocoLanguageSetting.Language;
            if(lan == CocoLanguage.ChineseSimplified || lan == CocoLanguage.ChineseTraditional){
                _girlText[0].text = _isSecondaryRole ? "伴娘" : "新娘";
                _girlText[1].text = _girlText[0].text;
                _boyText[0].text = _isSecondaryRole ? "伴郎" : "新郎";
                _boyText[1].text = _boyText[0].text;
            }else{
                _girlText[0].text = _isSecondaryRole ? "Women" : "Bride";
                _girlText[1].text = _girlText[0].text;
                _boyText[0].text = _isSecondaryRole ? "Men" : "Groom";
                _boyText[1].text = _boyText[0].text;
            }
        }

        void OnButtonClick(CocoUINormalButton button)
        {
            // Only the V button key is handled. It saves the DU step, clears the guide during
            // FTUE, completes the task (passing true for a female role), moves to the next task
            // and reports the tutorial step.
            switch (button.ButtonKey)
            {
                case "dressupVbutton":
                    SaveFtue();
                    if (!RoleStateModel.IsFtueFinished)
                    {
                        FtueGuideSignal.Dispatch(FtueSubStep.Non);
                    }
                    TaskManager.CompleteTask(_curRoleGender == RoleGender.Female);
                    TaskManager.DoNextTaskLogic();
                    FtueDDNAExtensions.TutorialStepComplete("Mission1_dressup");
                    break;
            }
        }

        private void InitPanel()
        {
            // A female secondary role gets the bridemaids categories plus any girl categories
            // whose keys are missing; on a key clash the bridemaids list is kept.
            if(_curRoleGender == RoleGender.Female && _isSecondaryRole){ //girl secondary
                var assetControl = CocoRoot.GetInstance<CocoAssetControl>();
                var holder = assetControl.ConfigHolder;
                var sceneHolder = holder.GetRoleDressHolder("bridemaids").GetSceneHolder("bridemaids");
                _categoryItemDic = sceneHolder.CategoryItemHolderDic;
                sceneHolder = holder.GetRoleDressHolder("girl").GetSceneHolder("girl");
                var girlHolderDic = sceneHolder.CategoryItemHolderDic;
                foreach(KeyValuePair <string, List<CocoRoleDressItemHolder>> pair in girlHolderDic){
                    if(!_categoryItemDic.ContainsKey(pair.Key))
                    {
                        _categoryItemDic.Add(pair.Key, pair.Value);
                    }
                }
            }else{
                // Other roles read one dress holder whose name comes from the gender.
                var holderType = GameDressupData.GetHolderType(_curRoleGender);
                var assetControl = CocoRoot.GetInstance<CocoAssetControl>();
                var holder = assetControl.ConfigHolder;
                var sceneHolder = holder.GetRoleDressHolder(holderType).GetSceneHolder(holderType);
                _categoryItemDic = sceneHolder.CategoryItemHolderDic;
            }

            var data = new GameDressupData();
            var dataList = data.GetCategoryDataList(_curRoleGender, _isSecondaryRole);
            // The first created button becomes the initial selection, so at least one category is
            // expected; with an empty list firstBtn stays null when it is used below.
            GameDressupCategoryButton firstBtn = null;
            for (var i=0;i<dataList.Count;i++)
            {
                var btn = GameDressupCategoryButton.Create(data, dataList[i].CategoryID, _categoryScroll.transform);
                btn.OnClickAction = OnDressupCategoryBtnClick;
                if (firstBtn == null)
                {
                    firstBtn = btn;
                }
            }
            InitItems(firstBtn.DressupCategoryData);
            firstBtn.SetSelected(true);
            m_SelectedCategoryButton = firstBtn;
            // Places the panel at the hide x instantly, without a tween, so ShowPanel slides it in
            // from there.
            _popupScaleParent.transform.SetLocal_X(_hideTrans.localPosition.x);
        }

        void OnDressupCategoryBtnClick(GameDressupCategoryButton pBtn)
        {
            // A repeat click on the selected category does nothing, which avoids rebuilding the
            // same grid.
            if(pBtn == null || pBtn == m_SelectedCategoryButton)
            {
                return;
            }
            if(m_SelectedCategoryButton!=null)
            {
                m_SelectedCategoryButton.SetSelected(false);
            }
            m_SelectedCategoryButton = pBtn;
            m_SelectedCategoryButton.SetSelected(true);

            // The grid is rebuilt asynchronously while listeners are told at once, so the signal
            // fires before the new items exist.
            StartCoroutine(UpdateItemList(pBtn.DressupCategoryData));
            DressupCategoryBtnClickSignal.Dispatch(pBtn);

            FtueGuideSignal.Dispatch(FtueSubStep.Non);
        }

        /// <summary>
        /// Locks touch and disables scrolling, then slides the grid down 768 over 0.3s before
        /// clearing it. Frame waits separate clearing, rebuilding and re-enabling scroll. The
        /// camera zoom then starts, and touch comes back 0.1s later unless a shoe animation still
        /// holds it.
        /// </summary>
        IEnumerator UpdateItemList(GameDressupCategoryData data)
        {
            SetTouchableFalse();
            _itemScroll.ScrollRect.enabled = false;
            _itemScroll.GridGroup.gameObject.MoveLocalY(-768,0.3f, LeanTweenType.linear);
            yield return new WaitForSeconds(0.3f);
            _itemScroll.Clear();
            yield return new WaitForEndOfFrame();
            InitItems(data);
            yield return new WaitForEndOfFrame();
            _itemScroll.ScrollRect.enabled = true;
            yield return new WaitForEndOfFrame();
            StartCoroutine(ZoomCheckCurCategory(data));
            yield return new WaitForSeconds(0.1f);
            SetTouchableTrue();
        }

        void InitItems(GameDressupCategoryData data)
        {
            _itemScroll.GridGroup.SetInfo(GameDressupData.GetGridInfo(data.CategoryID));
            // Bouquets use a different source, a different prefab and MakeupItemButton. Children
            // are removed directly, and a null list returns before the height calculation.
            if(data.CategoryID.Equals("bouquets"))
            {
                var gameData = new GameDressupData();
                var itemList = gameData.GetBridemaidsBouquets();
                _buttonList.Clear();
                _itemScroll.GridGroup.transform.RemoveAllChildren();
                if(itemList == null)
                {
                    return;
                }
                // A button is preselected when its index matches the saved task index; a removed
                // bouquet stores 0, so no button matches unless an item has index 0.
                int targetBouquetIndex = TaskRecordModel.CurSelectTask.BouquetIndex;
                for(int i = 0;i < itemList.Count;i++)
                {
                    var item = itemList[i];
                    var path = @"prefabs/Dressupup_Item_Bouquets";
                    var btn = MakeupItemButton.Create(path, _itemScroll.GridGroup.transform);
                    btn.InitInfo(item, 1);
                    btn.onItemClick = OnBouquetsItemClick;
                    if(item.index == targetBouquetIndex) 
                    {
                        btn.SetSelected(true);
                        _selectButton =btn;
                    }
                }
            }else{
                var itemList = _categoryItemDic[data.CategoryID];
                _buttonList.Clear();
                if (itemList != null)
                {
                    for (int i = 0; i < itemList.Count; i++)
                    {
                        var item = itemList[i];
                        // Writes the list position onto the shared holder, so order reflects the
                        // last category build.
                        item.order = i;
                        var btn = GameDressupItemButton.Create(_itemPrefabPath, item, _itemScroll.GridGroup.transform);
                        btn.CurRoleGender = _curRoleGender;
                        btn.IsSecondaryRole = _isSecondaryRole;
                        btn.InitInfo(item);
                        btn.OnItemClick = OnItemClick;
                        btn.OnItemDrag = OnDressScrollDrag;
                        _buttonList.Add(btn);
                    }

                }
            }
            
            // Sizes the grid to its rows, with a floor of 440. Rows are the ceiling of children
            // over columns, so constraintCount must be nonzero. Example: 7 children in 3 columns
            // gives 3 rows; with 200 cell height and 20 spacing that is 660. 2 rows gives 440,
            // which keeps the floor.
            int columnCount = _itemScroll.GridGroup.constraintCount;
            int childCount = _itemScroll.GridGroup.transform.childCount;
            float cellHeight = _itemScroll.GridGroup.cellSize.y;
            float spacing = _itemScroll.GridGroup.spacing.y;
            int defaultHeight = 440;
            int maxRow = childCount % columnCount == 0 ? childCount / columnCount : childCount / columnCount + 1;
            float visualHeight = maxRow * (cellHeight + spacing);
            visualHeight = visualHeight <= defaultHeight ? defaultHeight : visualHeight;
            _itemScroll.GridGroup.GetComponent<RectTransform>().SetHeight(visualHeight);
            _itemScroll.SetGridEnable(true);
        }

        void OnItemClick(string categoryId)
        {
            // Item clicks only drive the FTUE flow here; the dressing itself happens in the item
            // button.
            CheckFtueItem(categoryId);
        }

        void OnDressScrollDrag()
        {
            // Dragging the item list clears any guide hint.
            FtueGuideSignal.Dispatch(FtueSubStep.Non);
        }

        /// <summary>
        /// With no started task, the prefab state is left alone. A completed task hides the greyed
        /// V button; otherwise the greyed button is shown.
        /// </summary>
        private void InitVBtton()
        {
            var item = TaskRecordModel.CurStartTaskItem;
            if (item == null)
                return;
            if (item.TaskCompleteState)
            {
                _vButtonGrey.SetActive(false);
                return;
            }
            if(_vButtonGrey != null)
                _vButtonGrey.SetActive(true);
        }

        /// <summary>
        /// Runs when the task's target item is used: it hides the greyed V button and plays the
        /// scale effect on the live one. _vButton must carry a GameUIScaleButton.
        /// </summary>
        void ShowVButton()
        {
            Debug.LogError("外~~");
            if(_vButtonGrey == null)
            {
                Debug.LogError("空了");
                return;
            }
            _vButtonGrey.SetActive(false);
            if(_vButton == null)
            {
                Debug.LogError("也空了");
                return;
            }
            var scaleButton = _vButton.GetComponent<GameUIScaleButton>();
            scaleButton.PlayWithEffect();
        }

        void OnBouquetsItemClick(MakeupItemButton pBtn)
        {
            // Clicking the selected bouquet removes it from the role, stores index 0, saves the
            // task and toggles the button off.
            if(pBtn.IsSelected)
            {
                DressupTools.RemoveBouquets();
                TaskRecordModel.CurSelectTask.BouquetIndex = 0;
                TaskRecordModel.SaveCurTask();
                pBtn.SetSelected(!pBtn.IsSelected);
                return;
            }
            // The index is saved and the bouquet animation played only in the callback, once the
            // bouquet has been added, while the button selection changes immediately below.
            DressupTools.AddBouquets(RoleControl.CurRole,pBtn.ItemData.index,(()=>{
                PlayBouquetAnimation();
                TaskRecordModel.CurSelectTask.BouquetIndex = pBtn.ItemData.index;
                TaskRecordModel.SaveCurTask();
            }));
            pBtn.SetSelected(!pBtn.IsSelected);
            if (_selectButton != null && _selectButton != pBtn)
            {
                _selectButton.SetSelected(false);
            }
            _selectButton = pBtn;
            // Reports item use under the current category ID, which is bouquets here.
            DressupTools.UseItem(_curRoleGender,_isSecondaryRole,m_SelectedCategoryButton.DressupCategoryData.CategoryID);
        }

        void PlayBouquetAnimation()
        {
            // Avoids restarting the bouquet animation when its clip is already playing, by
            // comparing clip names.
            if(RoleControl.CurRole.Animation._CurPlayingClip.name.Equals("du_bouquet"))
                return;
            RoleControl.CurRole.Animation.Play(AnimationConfig.DU_BOUQUET_PLAYER01);
        }

        /// <summary>
        /// _isShoes records that the female dress was lifted for shoes. _isNeedGoStraightToBoyPos
        /// marks accessory categories for SwitchGenderHandle. _touchAbleWaitForShoes keeps touch
        /// locked during the dress lift and lower animations.
        /// </summary>
        bool _isShoes = false;
        bool _isNeedGoStraightToBoyPos = false;
        bool _touchAbleWaitForShoes = false;
        IEnumerator ZoomCheckCurCategory(GameDressupCategoryData data)
        {
            // Feet and accessory categories need the camera reset when the gender is switched.
            if(data.CategoryID == "shoes" || data.CategoryID == "necklaces" || data.CategoryID == "earrings" || data.CategoryID == "tie"){
                _isNeedGoStraightToBoyPos = true;
            }else{
                _isNeedGoStraightToBoyPos = false;
            }
            if(data.CategoryID == "shoes"){
                // Only the female role lifts her dress for shoes; a male role just zooms.
                if(_curRoleGender != RoleGender.Female)
                {
                    ZoomCameraSignal.Dispatch(data.CategoryID,null);
                    yield break;
                }
                // Holds the touch lock, plays standby and zooms; the zoom-end callback lifts the
                // dress, which releases the lock.
                _touchAbleWaitForShoes = true;
                RoleControl.CurRole.Animation.Play(AnimationConfig.COMMON_STANDBY_PLAYER01);
                ZoomCameraSignal.Dispatch(data.CategoryID,()=>{
                    StartCoroutine(OnZoomEndLiftDress());
                });
                _isShoes = true;
            }else{
                if(_isShoes){//如果从鞋子到别的项目，需要放下裙子
                    _touchAbleWaitForShoes = true;
                    RoleControl.CurRole.Animation.Play(AnimationConfig.DU_JOIN02_PLAYER01);
                    RoleControl.CurRole.Animation.SetAutoSwithEnable(true);
                    _isShoes = false;
                    // Waits 1s for the lowering animation before zooming, then releases the hold
                    // and restores touch itself.
                    yield return new WaitForSeconds(1f);
                    ZoomCameraSignal.Dispatch(data.CategoryID,null);
                    _touchAbleWaitForShoes = false;
                    SetTouchableTrue();
                    yield break;
                }
                ZoomCameraSignal.Dispatch(data.CategoryID,null);
            }
        }

        /// <summary>
        /// Plays the lift clip and turns off auto-switching so the role stays in the lifted pose,
        /// then waits the clip's length before releasing the shoe hold and touch.
        /// </summary>
        IEnumerator OnZoomEndLiftDress()
        {
            RoleControl.CurRole.Animation.Play(AnimationConfig.DU_JOIN01_PLAYER01);
            RoleControl.CurRole.Animation.SetAutoSwithEnable(false);
            float length = RoleControl.CurRole.Animation._CurPlayingClip.length;
            yield return new WaitForSeconds(length);
            _touchAbleWaitForShoes = false;
            SetTouchableTrue();
        }

        /// <summary>
        /// Acts only when the last category was feet or an accessory: it resets the camera to the
        /// boy position and, for a female role, lowers the dress.
        /// </summary>
        public void SwitchGenderHandle(){
            if(!_isNeedGoStraightToBoyPos)
            {
                return;
            }
            ZoomCameraSignal.Dispatch("resetBoyCameraPos",null);
            if(_curRoleGender == RoleGender.Female){
                PutDownGirlDress();
            }
        }

        void PutDownGirlDress()
        {
            // Turning auto-switching back on lets the role leave the held pose after this clip.
            RoleControl.CurRole.Animation.Play(AnimationConfig.DU_JOIN02_PLAYER01);
            RoleControl.CurRole.Animation.SetAutoSwithEnable(true);
        }

        void SetTouchableFalse(){
            // Sets touch off for the whole app through the main controller, not only for this
            // popup.
            CocoMainController.Instance.TouchEnable = false;
        }
        void SetTouchableTrue()
        {
            // While a shoe animation holds the lock, this returns without enabling touch; the shoe
            // coroutines enable it once they finish.
            if(_touchAbleWaitForShoes)
                {
                    return;
                }
            CocoMainController.Instance.TouchEnable = true;
        }
        private void Clear()
        {
            // Destroys the whole popup object, which also stops any of its coroutines still
            // running.
            Destroy(this.gameObject);
        }
    }
}
