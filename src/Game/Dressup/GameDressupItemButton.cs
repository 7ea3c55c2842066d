/*
 * Drives one item button in a dress-up list for the current role: it shows the item's icon,
 * outline and selected mark, and dresses or undresses the item when clicked. InitInfo must run
 * before anything else, because it stores the holder that Init, ChangeStatus and OnClick read. A
 * click on an unpurchased item goes to the child state control. Otherwise the item is added or
 * removed, and the tie is switched between its plain and "_a" forms to match the first worn shirt.
 * The role's dress and hair ids are then written back and the task is saved. The shared
 * DressupItemBtnClickSignal is dispatched last, so each listening button re-reads whether its own
 * item is worn.
 */
using System;
using System.Collections.Generic;
using ZenmeNia;
using Game.Common;
using Game.FTUE;
using Game.Task;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Game.Dressup
{
    public class GameDressupItemButton : CocoScrollDragButton
    {
        [SerializeField] Image _icon;

        /// <summary>
        /// Shows the sprite at the icon's path cut at the first '.' with "_a" added, or stays
        /// hidden (see SetIconOutline).
        /// </summary>
        [SerializeField] Image _iconOutline;

        //1.13.04 选中状态图片
        [SerializeField] Image _selectIcon;
        
        [Inject]public CocoRoleControl RoleControl{ get; set; }
        
        [Inject] public GameDressupItemBtnClickSignal DressupItemBtnClickSignal { get; set; }

        [Inject] public TaskRecordModel TaskRecordModel { get; set; }

        [Inject] public GameGlobalData GlobalData { get; set; }

        [Inject] public FTUEGuideSignal FtueGuideSignal { get; set; }

        [Inject] public GameRoleStateModel RoleStateModel { get; set; }

        //价格
        [HideInInspector]
        public int Price;
        
        /// <summary>
        /// 是否选中
        /// </summary>
        bool _isSelect=false;

        /// <summary>
        /// 当前角色性别
        /// </summary>
        public  RoleGender CurRoleGender;
        /// <summary>
        /// 是否副角色
        /// </summary>
        public  bool IsSecondaryRole;
        
        /// <summary>
        /// True when the last ChangeStatus found this item, or its "_a" tie form, on the current
        /// role.
        /// </summary>
        public bool IsSelect
        {
            get { return _isSelect; }
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            // Every button listens to the same signal, so a click on any one of them refreshes the
            // selected state of all listening buttons.
            DressupItemBtnClickSignal.AddListener(OnDressupItemBtnClick);
        }
        
        protected override void RemoveListeners()
        {
            // Removed before the base listeners, the reverse of AddListeners.
            DressupItemBtnClickSignal.RemoveListener(OnDressupItemBtnClick);
            base.RemoveListeners();
        }
        
        protected override void OnCCDragStart(PointerEventData eventData)
        {
            base.OnCCDragStart(eventData);
            // Tells the owning list that a drag started on this item; nothing happens when no
            // handler is set.
            OnItemDrag?.Invoke();
        }
        
        public CocoRoleDressItemHolder DressupItemData
        {
            get { return _dressItemData; }
        }

        /// <summary>
        /// Read by Init only in the MakeUp scene, so it must be set before InitInfo; other scenes
        /// always try the outline.
        /// </summary>
        public bool IsIconNeedOutline = false;
        
        /// <summary>
        /// Instantiates the button prefab under parent, keeping its local transform values;
        /// InitInfo sets the item data afterwards.
        /// </summary>
        public static GameDressupItemButton Create(string prefabsPath, CocoRoleDressItemHolder item, Transform parent)
        {
            var obj = CocoLoad.Instantiate<GameDressupItemButton>(prefabsPath, parent,
                CocoLoad.TransStayOption.Local); 
            return obj;
        }

        /// <summary>
        /// 点击后的回调
        /// </summary>
        public Action<string> OnItemClick;
        
        /// <summary>
        /// 开始拖拽Item
        /// </summary>
        public Action OnItemDrag;

        /// <summary>
        /// Null until InitInfo runs.
        /// </summary>
        CocoRoleDressItemHolder _dressItemData;

        public void InitInfo(CocoRoleDressItemHolder item)
        {
            _dressItemData = item;
            // The GameObject takes the item id as its name.
            name = item.id;
            Price = item.price;
            Init();
        }

        private void Init()
        {
            _dressItemData.LinkedDressItemHolder.LoadIconImage(_icon, true);
            
            // In MakeUp, a female role moves the select mark to local y 9, and the outline follows
            // IsIconNeedOutline; in every other scene SetIconOutline decides.
            if(GlobalData.CurSceneID == CocoSceneID.MakeUp)
            {
                if (CurRoleGender == RoleGender.Female)
                {
                    _selectIcon.transform.SetLocal_Y(9);
                }

                if (IsIconNeedOutline)
                {
                    SetIconOutline();
                }
                else
                {
                    _iconOutline.gameObject.SetActive(false);
                }
            }
            else
            {
                SetIconOutline();
            }
            // ChangeStatus runs before InitStateControl, so the selected look is set even when the
            // prefab has no state control.
            ChangeStatus();
            InitStateControl();
        }

        /// <summary>
        /// 设置Lcon描边
        /// </summary>
        void SetIconOutline()
        {
            // Ids in WantitemTip's fixed set hide the outline; other items build the outline path
            // from the first sprite path, e.g. "icons/tie_01.png" splits at '.' to "icons/tie_01"
            // and becomes "icons/tie_01_a".
            var itemId = _dressItemData.id;
            var needFixIds = WantitemTip.GetFixedDressId();
            if(needFixIds.Contains(itemId))
            {
                _iconOutline.gameObject.SetActive(false);
                return;
            }
            
            _iconOutline.gameObject.SetActive(true);
            var s = _dressItemData.LinkedDressItemHolder.spriteHolders[0].assetPath;
            var strings = s.Split('.');
            var oPath = strings[0] + "_a";
            // Loads from Resources and resizes the outline Image to the sprite's native size.
            _iconOutline.SetSprite(oPath, true);
        }

        [Inject] public CocoDressStateModel DressStateModel { get; set; }

        /// <summary>
        /// Stays null when no GameButtonStateControl child exists; OnClick then treats the item as
        /// purchased.
        /// </summary>
        GameButtonStateControl _buttonState;
        public GameButtonStateControl ButtonState => _buttonState;
        void InitStateControl()
        {
            _buttonState = GetComponentInChildren<GameButtonStateControl>();
            if (_buttonState == null)
            {
                return;
            }

            var lockableItemData = new CocoLockableItemData();
            lockableItemData.itemId = _dressItemData.id;
            // MakeUp items are tied to the FixPack product, items in all other scenes to
            // OnceItemPack.
            lockableItemData.storeProductId = GlobalData.CurSceneID == CocoSceneID.MakeUp ? CocoStoreID.FixPack : CocoStoreID.OnceItemPack;
            lockableItemData.price = _dressItemData.price;
            lockableItemData.level = 13;

            var dressItemCategoryId = _dressItemData.LinkedDressItemHolder.ParentHolder.id;

            // Shirt, tie, necklaces and veil items are never locked; every other category gets its
            // lock type from the role's task type, the category id and the item's order.
            if(dressItemCategoryId == "shirt" || dressItemCategoryId == "tie" || dressItemCategoryId == "necklaces" || dressItemCategoryId == "veil")
            {
                lockableItemData.lockType = CocoLockType.Non;
            }
            else
            {
                var curTaskType = CheckRoleType();
                lockableItemData.lockType = DressupItemLockTypeTool.GetItemLockType(curTaskType, dressItemCategoryId, _dressItemData.order);
            }
            
            // Releasing the state control calls OnClick, so that path runs the same purchased
            // check as a direct click.
            _buttonState.InitState(lockableItemData, DressStateModel);

            _buttonState.OnReleased = OnClick;
        }
        
        /// <summary>
        /// Maps the role to a task type: secondary female gives Bridesmaids, secondary male
        /// BestMan, main female BridalSaloon, main male GroomSaloon; any gender other than Female
        /// takes the male branch.
        /// </summary>
        TaskType CheckRoleType()
        {
            if(IsSecondaryRole)
            {
                if(CurRoleGender == RoleGender.Female)
                {
                    return TaskType.Bridesmaids;
                }
                else
                {
                    return  TaskType.BestMan;
                }
            }
            else
            {
                if(CurRoleGender == RoleGender.Female)
                {
                    return  TaskType.BridalSaloon;
                }
                else
                {
                    return  TaskType.GroomSaloon;
                }
            }
        }
        
        /// <summary>
        /// 外部触发的状态变化
        /// </summary>
        /// <param name="button"></param>
        void OnDressupItemBtnClick(GameDressupItemButton button)
        {
            // The button argument is not used; each listener re-checks its own item, including the
            // one that dispatched.
            ChangeStatus();
        }

        /// <summary>
        /// 改变状态
        /// </summary>
        private void ChangeStatus()
        {
            string itemId = _dressItemData.id;
            bool isDress = RoleControl.CurRole.Dress.ItemIsDressed(itemId);
            // A tie can be worn only in its "_a" form, so a tie id longer than 18 characters is
            // also checked with "_a" inserted at index 18; e.g. a 20-character id gives its first
            // 18 characters, then "_a", then its last 2.
            if (!isDress&&itemId.Contains("tie")&&itemId.Length>18)
            {
                isDress = RoleControl.CurRole.Dress.ItemIsDressed(string.Format(_dressItemData.id.Insert(18,"_a")));
            }
            _isSelect = isDress;
            _selectIcon.gameObject.SetActive(isDress);
            
            // A selected item sits at scale 1, an unselected one at 1.2.
            this.transform.localScale = isDress ? Vector3.one : Vector3.one * 1.2f;
        }
        
        /// <summary>
        /// 被点击
        /// </summary>
        protected override void OnClick()
        {
            // Unpurchased items hand the click to the state control's Work and nothing is dressed.
            if (_buttonState != null && !_buttonState.IsPurchased)
            {
                _buttonState.Work();
                return;
            }

            //存一下当前Id
            var curDressItemId = _dressItemData.id;
            
            // The callbacks below test the id captured above.
            base.OnClick();
            // Reports the item's category id to the list owner.
            OnItemClick?.Invoke(_dressItemData.LinkedDressItemHolder.ParentHolder.id);

            // The select mark's visibility stands for worn state: hidden means add, shown means
            // remove; activeInHierarchy is also false when a parent is inactive.
            if (!_selectIcon.gameObject.activeInHierarchy)
            {
                // The follow-up steps run in the AddDressItem callback, after the item is on the
                // role, so the tie pairing and the saved ids see the new outfit.
                RoleControl.CurRole.Dress.AddDressItem(_dressItemData.id,modelSet =>{ 
                    if (curDressItemId.Contains("tie"))
                    {
                        // Adds the "_a" form of this tie when the first shirt's mesh name ends in
                        // "1".
                        AddTieByShirtType();
                    }

                    if (curDressItemId.Contains("shirt"))
                    {  
                        AddShirtThenCheckAndReplaceTie(curDressItemId);
                    }
                    
                    if (IsSecondaryRole)
                    {
                        SetSecondaryRoleDressData();
                    }
                    else
                    {
                        SetMainRoleDressData();
                    }
                    
                    // Saved only after the dress data above is rewritten, so the stored task holds
                    // the new ids.
                    TaskRecordModel.SaveCurTask();
                    
                    //更换双花门的材质,因为会影响到脸同时更新男士休闲发型门的颜色
                    //因为这里是每次BPManager的时候更新，有些衣服下的元素PartID并没有在CocoDressupItemPartDataManager中
                    //注册，所以也就不会关联到，现在改为，当刷新颜色时，不管有没有PartId的图片都采取颜色刷新的处理
                    //不去抓取PartID不存在时警报的那个以CocoDressupItemPartDataManager为数据管理中心的信号分发的Event
                    GameCoupleControl.ReplaceDoubleMaterials (RoleControl.CurRole);
                    // Dispatched last, so every listening ChangeStatus sees the final outfit.
                    DressupItemBtnClickSignal.Dispatch(this);
                });
            }
            else
            {
                // Hair cannot be taken off by clicking it again; the click still runs the base
                // handling and the category report.
                if (_dressItemData.id.Contains("hair"))
                {
                    return;
                }
                
                RoleControl.CurRole.Dress.RemoveDressItem(_dressItemData.id, () => {
                        
                    if (curDressItemId.Contains("tie"))
                    {
                        // Removing a tie also removes its "_a" form, built with the same insert at
                        // index 18.
                        string needRemove = string.Format(_dressItemData.id.Insert(18, "_a"));
                        RoleControl.CurRole.Dress.RemoveDressItem(needRemove);
                    }

                    if (curDressItemId.Contains("shirt"))
                    {
                        //获取目前存在的shirt
                        var itemList = RoleControl.CurRole.Dress.GetDressItemsByCategory("shirt");
                        // After the removal, the first shirt still worn decides which tie form is
                        // used; with no shirt left the plain tie is used.
                        var curExitsTemId = itemList.Count > 0 ? itemList[0].ItemHolder.id : string.Empty;
                        Debug.LogError("shirt回退后的结果：" + curExitsTemId);

                        // With an empty id the "001" test fails, so the else branch turns any "_a"
                        // tie back into its plain form.
                        AddShirtThenCheckAndReplaceTie(curExitsTemId);
                    }
                    
                    if (IsSecondaryRole)
                    {
                        SetSecondaryRoleDressData();
                    }
                    else
                    {
                        SetMainRoleDressData();
                    }
                      
                    TaskRecordModel.SaveCurTask();
                      
                    //更换双花门的材质,因为会影响到脸同时更新男士休闲发型门的颜色
                    //因为这里是每次BPManager的时候更新，有些衣服下的元素PartID并没有在CocoDressupItemPartDataManager中
                    //注册，所以也就不会关联到，现在改为，当刷新颜色时，不管有没有PartId的图片都采取颜色刷新的处理
                    //不去抓取PartID不存在时警报的那个以CocoDressupItemPartDataManager为数据管理中心的信号分发的Event
                    GameCoupleControl.ReplaceDoubleMaterials (RoleControl.CurRole);
                    DressupItemBtnClickSignal.Dispatch(this); 
                });
            }
        }
        
        /// <summary>
        /// Writes fresh lists of the main role's dress and hair ids to the CharacterBindInfo on the
        /// role object.
        /// </summary>
        private void SetMainRoleDressData()
        {
            var characterBindInfo =
                RoleControl.CurRole.GetComponent<CharacterBindInfo>();
            characterBindInfo.GameRoleDB.CharacterDressDatas = GetCurRoleAllDressId();
            characterBindInfo.GameRoleDB.CharacterHairDatas = GetCurRoleHairId();
        }

        /// <summary>
        /// 设置副角色的换装DB数据
        /// </summary>   
        private void SetSecondaryRoleDressData()
        {
            //大商会伴娘、伴郎,在更换时设置当前副角色的		
            if (CurRoleGender == RoleGender.Female)
            {
                // A female secondary role writes to the selected task's BridesmaidData, any other
                // to its GroomsmanData.
                TaskRecordModel.CurSelectTask.GameSecondaryRoleDb.BridesmaidData.CharacterDressDatas =
                    GetCurRoleAllDressId();
                
                TaskRecordModel.CurSelectTask.GameSecondaryRoleDb.BridesmaidData.CharacterHairDatas =
                    GetCurRoleHairId();
            }
            else
            {
                TaskRecordModel.CurSelectTask.GameSecondaryRoleDb.GroomsmanData.CharacterDressDatas =
                    GetCurRoleAllDressId();
                
                TaskRecordModel.CurSelectTask.GameSecondaryRoleDb.GroomsmanData.CharacterHairDatas =
                    GetCurRoleHairId();;
            }
        }
        
        /// <summary>
        /// 获取该角色所有的发型数据
        /// </summary>
        private List<string> GetCurRoleHairId()
        {
            // Returns the hair ids from the role's dress, unfiltered.
            var hairDatas = RoleControl.CurRole.Dress.GetDressIdsByCategory("hair");
            return hairDatas;
        }


        /// <summary>
        /// 获取该角色所有的换装数据
        /// </summary>
        private List<string> GetCurRoleAllDressId()
        {
            List<string> dressDatas = new List<string>();
            //只有副角色
            if (IsSecondaryRole)
            {
                // Secondary roles collect this fixed category list, tie_alt included; the order of
                // categories sets the order of ids in the result.
                string[] careCategoryId = new string[] {"dress", "earrings", "shoes", "bouquets", "necklaces", "jacket", "pants", "shirt", "tie", "tie_alt"};
                foreach (var id in careCategoryId)
                {
                    var ids = RoleControl.CurRole.Dress.GetDressIdsByCategory(id);
                    dressDatas.AddRange(ids);
                }
                return dressDatas;
            }
            
            // Main roles collect the categories that GameDressupData lists for their gender.
            GameDressupData dressupData = new GameDressupData();
            List<GameDressupCategoryData> tempCategoryDatas =dressupData.GetCategoryDataList(CurRoleGender,IsSecondaryRole);
            foreach (var itemCategoryData in tempCategoryDatas)
            {
                string categoryId = itemCategoryData.CategoryID;
                var ids = RoleControl.CurRole.Dress.GetDressIdsByCategory(categoryId);
                dressDatas.AddRange(ids);
            }
            // The "_a" tie worn over a loose shirt is in category tie_alt, which no tab lists.
            dressDatas.AddRange(RoleControl.CurRole.Dress.GetDressIdsByCategory("tie_alt"));
            return dressDatas;
        }
        
        /// <summary>
        /// 紧身的上衣加载_a类型的领带
        /// </summary>
        private void AddTieByShirtType()
        {
            //判断是否宽松的Shirt,版型不同,经过对比发现,第六个就是之一,分别获取领带和衬衫的网格数据,衬衫的首个网格名称

            var items = RoleControl.CurRole.Dress.GetDressItemsByCategory("shirt");
            // Only the first worn shirt counts; with no shirt nothing is added.
            if (items.Count > 0)
            {
                var shirt = items[0];
                //点击此处发现不是替换，而是重复添加

                var name = shirt.ItemRenderers[0].sharedMesh.name;
                // A first renderer's shared mesh name ending in "1" adds this tie's "_a" form by
                // inserting at index 18; any other name leaves the tie alone.
                if (name.EndsWith("1"))
                {
                    Debug.LogError("********当前为宽松shirt");
                    var needAddTieId = string.Format(_dressItemData.id.Insert(18, "_a"));
                    RoleControl.CurRole.Dress.AddDressItem(needAddTieId);
                    Debug.LogError("已替换成_a类领带: " + needAddTieId);
                }
                else
                {
                    Debug.LogError("********当前为紧身shirt,不用替换");
                    return;
                }
            }
        }

        /// <summary>
        /// 4.1新增：当换上Shirt时，检验当前的tie，如果是紧身的则保留保存的Id，如果宽松的则添加领带优化款，
        /// 当回退时也判断宽松则添加优化款领带，否则还原为正常tie
        /// </summary>
        /// <param name="shirtId"></param>
        private void AddShirtThenCheckAndReplaceTie(string shirtId)
        {
            //判断当前的decorate_upper是否宽松
            if (shirtId.Contains("001"))
            {
                Debug.LogError("换上宽松shirt");
                // Shirt ids containing "001" switch the first worn tie to its "_a" form by
                // inserting "_a" at index 18.
                var tieItems = RoleControl.CurRole.Dress.GetDressItemsByCategory("tie");
                if (tieItems.Count > 0)
                {
                    var tie = tieItems[0];
                    //点击替换，而不是重复添加     
                    var titleId = tie.ItemHolder.id;
                    var needAddTieId = string.Format(titleId.Insert(18, "_a"));
                    RoleControl.CurRole.Dress.AddDressItem(needAddTieId);
                    Debug.LogError("已替换成_a类领带: " + needAddTieId);
                }
            }
            else
            {
                Debug.LogError("换上紧身shirt");
                
                // Any other shirt id, empty included, turns the first tie_alt item back:
                // Remove(18, 2) undoes Insert(18, "_a"), so a plain id P round-trips to P.
                var tieItems = RoleControl.CurRole.Dress.GetDressItemsByCategory("tie_alt");
                if (tieItems.Count > 0)
                {
                    var tie = tieItems[0];
                    //点击替换，而不是重复添加     
                    var titleId = tie.ItemHolder.id;
                    var needAddTieId = string.Format(titleId.Remove(18,2));
                    RoleControl.CurRole.Dress.AddDressItem(needAddTieId);
                    Debug.LogError("已替换成正常领带: " + needAddTieId);
                }
            }
        }
    }
}

/// <summary>
/// Carries the clicked button; GameDressupItemButton both dispatches and listens to it.
/// </summary>
public class GameDressupItemBtnClickSignal:Signal<Game.Dressup.GameDressupItemButton>
{
    
}
