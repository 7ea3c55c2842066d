/*
 * Creates role entities for task customers and for secondary characters, and caches each task's
 * couple by its customer key. GetOrCreateCouple is the entry point: it either reuses a cached
 * list, switching its dress set if needed, or builds new entities through CreateRoleEntity.
 * CreateRoleEntity applies dress, hair, body shape and makeup, and attaches a CharacterBindInfo to
 * each role. Boy and Girl find their members of the current couple through that CharacterBindInfo
 * and cache them until another couple is selected. The static material helpers run as dress-load
 * callbacks and rebuild clothing materials per sub-mesh, depending on which other garments are
 * worn.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.Makeup;
using Game;
using System;
using Game.Task;
using ZenmeNia;

/// <summary>
/// 用于创建和管理多个Couple
/// </summary>
public class GameCoupleControl : TabTale.GameView
{
    //角色集合
	private Dictionary<string, List<CocoRoleEntity>> m_Roles;
    //当前Couple
    private List<CocoRoleEntity> _CurCouple;
    /// <summary>
    /// Cached members of _CurCouple, filled lazily. CleanLinkInfo clears them so they are looked up
    /// again after the current couple changes.
    /// </summary>
    private CocoRoleEntity _boy;
    private CocoRoleEntity _girl;
    
    [Inject]
    public CocoAssetControl assetControl{ get; set; }
    [Inject]
    public CocoRoleControl CocoRoleControl{ get; set;}
    [Inject]
    public GameGlobalData GlobalData { get; set; }
    [Inject]
    public TaskRecordModel TaskRecordModel { get;set; }

    public List<CocoRoleEntity> CurCouple
    {
        get
        {
            return _CurCouple;
        }
    }

    public CocoRoleEntity Boy
    {
        get
        {
            // The Unity null check also treats a destroyed entity as missing, so the search runs
            // again. Entities without a CharacterBindInfo never match. If no member is a Boy, _boy
            // stays null and the search repeats on every call.
            if (!_boy && _CurCouple != null)
            {
                _boy = _CurCouple.Find((value) =>
                {
                    CharacterBindInfo info = value.gameObject.GetComponent<CharacterBindInfo>();
                    if (info)
                    {
                        return info.RoleId == GameRoleID.Boy;
                    }
                    return false;
                });
            }
            return _boy;
        }
    }

    public CocoRoleEntity Girl
    {
        get
        {
            // Same lookup as Boy, but it matches GameRoleID.Girl.
            if (!_girl && _CurCouple != null)
            {
                _girl = _CurCouple.Find((value) =>
                {
                    CharacterBindInfo info = value.gameObject.GetComponent<CharacterBindInfo>();
                    if (info)
                    {
                        return info.RoleId == GameRoleID.Girl;
                    }
                    return false;
                });
            }
            return _girl;
        }
    }

    /// <summary>
    /// 清理其他Couple角色
    /// </summary>
    public void ClearOtherCouple()
    {
        // Destroys the GameObjects of every cached couple except the current one, compared by list
        // reference, and then drops their keys.
        if (m_Roles == null)return;

        List<string> ids = new List<string>();
        foreach (var key in m_Roles.Keys)
        {
            List<CocoRoleEntity> roles = m_Roles[key];
            if (roles != _CurCouple)
            {
                foreach (var role in roles)
                {
                    Destroy(role.gameObject);
                }
                ids.Add(key);
            }
        }
        // Keys are removed after the loop because removing from a Dictionary while enumerating its
        // Keys throws.
        foreach (var id in ids)
        {
            m_Roles.Remove(id);
        }
    }

    public void CleanLinkInfo() {
        _boy = null;
        _girl = null;
    }

    /// <summary>
    /// 获取或者创建角色
    /// 参数：根据任务创建
    /// </summary>
    public List<CocoRoleEntity> GetOrCreateCouple(TaskSystem task, bool useBasicDress)
    {
        if (m_Roles == null)
        {
            m_Roles = new Dictionary<string, List<CocoRoleEntity>>();
        }

        // The current couple and the Boy/Girl cache are reset first, so those properties never
        // return members of the previously selected task.
        _CurCouple = null;
        CleanLinkInfo();
        if (m_Roles.ContainsKey(task.CustomerKey))
        {
            _CurCouple = m_Roles[task.CustomerKey];
            // A cached couple may have been built with the other dress set. SwitchDress swaps only
            // the roles whose stored state differs.
            SwitchDress(_CurCouple, useBasicDress);
            return m_Roles[task.CustomerKey];
        }
        List<CocoRoleEntity> tempCouple = new List<CocoRoleEntity>();
        // For a new couple, one entity is made per role data entry, in list order, and parented
        // under this component's transform. An empty CustomersRoleData caches an empty list.
        task.CustomersRoleData.ForEach(roledata =>
        {
            tempCouple.Add(CreateRoleEntity(roledata, transform, useBasicDress));
        });

        m_Roles.Add(task.CustomerKey, tempCouple);
        _CurCouple = tempCouple;
        return tempCouple;
    }

    private void SwitchDress(List<CocoRoleEntity> couple,bool useBasicDress) {
        foreach (var role  in couple)
        {
            CharacterBindInfo characterbindInfo = role.GetComponent<CharacterBindInfo>();
            // XOR is true only when the stored state differs from the request. For example, stored
            // true and requested false gives true, so the basic items are swapped for the task
            // dress. Equal states leave the role untouched.
            if (characterbindInfo.UseBasicDress ^ useBasicDress)
            {
                if (useBasicDress)
                {
                    role.Dress.RemoveDressItem(characterbindInfo.GameRoleDB.CharacterDressDatas);
                    // The material fix runs in the load callback, after the new items exist,
                    // because it inspects which categories are worn.
                    role.Dress.AddDressItem(characterbindInfo.GameRoleDB.CharacterBasicDressDatas,
                        (data) => { ReplaceBasicClothDoubleMaterials(role); });

                }
                else
                {
                    role.Dress.RemoveDressItem(characterbindInfo.GameRoleDB.CharacterBasicDressDatas);
                    role.Dress.AddDressItem(characterbindInfo.GameRoleDB.CharacterDressDatas,
                        (data) => { ReplaceDoubleMaterials(role); });
                }
                // The flag is recorded right away, not in the callback, so a repeated call with
                // the same flag does nothing.
                characterbindInfo.UseBasicDress = useBasicDress;
            }
        }

    }

    /// <summary>
    /// 根据一串ID来创建角色
    /// ID 包括： 化妆ID、服装ID、头发ID 等
    /// </summary>
    /// <param name="roleData"></param>
    /// <returns></returns>
    public CocoRoleEntity CreateRoleEntity(GameRoleDB roleData, Transform parenTransform,bool isBasicDress) {

        // 根据 GameRoleID 获得配置中的 Character ID
        string char_id = GlobalData.GetRoleConfigID(roleData.roleID);
        // The config ID from GlobalData is passed as both arguments of CreateTempRole.
        var temp = CocoRoleControl.CreateTempRole(char_id, char_id, parenTransform);
        //添加服装
		if (!isBasicDress)
		{
			// Only one dress set is applied: the task dress, or the basic dress when isBasicDress
			// is true. A null list skips dressing.
			if (roleData.CharacterDressDatas != null)
			{
				temp.Dress.AddDressItem(roleData.CharacterDressDatas, (x) =>
				{
					ReplaceDoubleMaterials(temp);
				});
			}
		}
		else if (roleData.CharacterBasicDressDatas != null) {
			temp.Dress.AddDressItem(roleData.CharacterBasicDressDatas, (x) =>
			{
				ReplaceBasicClothDoubleMaterials(temp);
			});
		}
			
        //添加头发
        temp.Dress.AddDressItem(roleData.CharacterHairDatas,null);
        //添加角色绑定
        var bind = temp.gameObject.AddComponent<CharacterBindInfo>();

        // The bind info is required because Boy, Girl and SwitchDress find roles and their dress
        // lists through it.
        bind.InitData(roleData,isBasicDress);
        //添加体型
        if (roleData.CharacterHomeDatas != null) {
            // Skin color and body shape are applied through SetHomeData, one entry at a time.
            SetHomeData(roleData.roleID,temp, roleData.CharacterHomeDatas);
        }

        //添加化妆
        if (roleData.MakeUpData != null)
        {
            // Makeup is read from bind.GameRoleDB, which is the same roleData object that was
            // passed in.
            var makeupUnit = new MakeupRoleUnit();
            makeupUnit.SetRole(temp, bind.GameRoleDB.MakeUpData);
            makeupUnit.Load();
        }

        return temp;
    }

    public CocoRoleEntity CreateOtherRole(GameRoleID roleID, Transform parent)
    {
        // Boy and Girl only get an error log. They match no branch below and return null, as does
        // any other unlisted ID.
        if (roleID==GameRoleID.Girl || roleID == GameRoleID.Boy)
        {
            Debug.LogError("roleID 不可以为 GameRoleID.Gril 和 GameRoleID.Boy");
        }
        if (roleID == GameRoleID.Designer)
        {
            string char_id = GlobalData.GetRoleConfigID(GameRoleID.Designer);
            // Designer roles get a bare entity with no dress, hair, body or makeup data and no
            // CharacterBindInfo.
            var temp = CocoRoleControl.CreateTempRole(char_id, char_id, parent);
            return temp;
        }
        else if (roleID == GameRoleID.Designer02)
        {
            string char_id = GlobalData.GetRoleConfigID(GameRoleID.Designer02);
            var temp = CocoRoleControl.CreateTempRole(char_id, char_id, parent);
            return temp;
        }
        else if (roleID == GameRoleID.Bridesmaid)
        {
            // Bridesmaid and Groomsman use the selected task's secondary role data, always with
            // the task dress rather than the basic dress.
            return CreateRoleEntity(TaskRecordModel.CurSelectTask.GameSecondaryRoleDb.BridesmaidData, parent, false);
        }
        else if (roleID == GameRoleID.Groomsman)
        {
            return CreateRoleEntity(TaskRecordModel.CurSelectTask.GameSecondaryRoleDb.GroomsmanData, parent, false);
        }
        return null;
    }
    public CocoRoleEntity CreateRanomRoleEntity(GameRoleID roleID,Transform parent)
    {
        if (roleID == GameRoleID.Bridesmaid)
        {
            // The factory builds a Girl-based role DB, which supplies body, hair and makeup; only
            // its dress list is replaced with the task's bridesmaid dress. Groomsman does the same
            // from a Boy-based DB.
            GameRoleDB boydata = GameDataFactory.GetInstance().CreateGameRoleDB(GameRoleID.Girl, true);
            boydata.CharacterDressDatas = TaskRecordModel.CurSelectTask.GameSecondaryRoleDb.BridesmaidData.CharacterDressDatas;
            return CreateRoleEntity(boydata, parent,false);
        }
        else if (roleID == GameRoleID.Groomsman)
        {
            GameRoleDB boydata = GameDataFactory.GetInstance().CreateGameRoleDB(GameRoleID.Boy, true);
            boydata.CharacterDressDatas = TaskRecordModel.CurSelectTask.GameSecondaryRoleDb.GroomsmanData.CharacterDressDatas;
            return CreateRoleEntity(boydata, parent, false);
        }
        return null;
    }
    public CocoRoleEntity CreateRanomRoleEntity(GameRoleID roleID, Transform parent,List<string> DressData)
    {
        if (roleID == GameRoleID.Bridesmaid)
        {
            GameRoleDB boydata = GameDataFactory.GetInstance().CreateGameRoleDB(GameRoleID.Girl, true);
            // Works like the overload above, except the caller supplies the dress item list.
            boydata.CharacterDressDatas = DressData;
            return CreateRoleEntity(boydata, parent,false);
        }
        else if (roleID == GameRoleID.Groomsman)
        {
            GameRoleDB boydata = GameDataFactory.GetInstance().CreateGameRoleDB(GameRoleID.Boy, true);
            boydata.CharacterDressDatas = DressData;
            return CreateRoleEntity(boydata, parent, false);
        }
        return null;
    }


    /// <summary>
    /// 设置角色的体型等
    /// </summary>
    /// <param name="role"></param>
    /// <param name="homeDatas"></param>
    public void SetHomeData(GameRoleID id,CocoRoleEntity role, List<GameCharacterHomeData> homeDatas)
    {
        SkinnedMeshRenderer bodyRenderer = role.Body.GetRenderer(CocoRoleRendererID.Body);
        SkinnedMeshRenderer headRenderer = role.Body.GetRenderer(CocoRoleRendererID.Head);
        SkinnedMeshRenderer eyebullRenderer = role.Body.GetRenderer(CocoRoleRendererID.EyeBall);
        SkinnedMeshRenderer eyelashRenderer = role.Body.GetRenderer(CocoRoleRendererID.Eyelash);
        if (!bodyRenderer || !headRenderer)
        {
            Debug.LogError("body or head is NUll");
        }
        foreach (var he in homeDatas)
        {
            // Skin color entries tint both body and head. Every other category is set as a blend
            // shape on the head, on the eyeballs when present, and on the eyelashes only for Girl
            // roles.
            if (he.category == HomeCategory.SkinColor || he.category == HomeCategory.SkinColor_Boy)
            {
                HomeCategoryExtend.SetRenderColor(he.category,bodyRenderer, he.index);
                HomeCategoryExtend.SetRenderColor(he.category, headRenderer, he.index);
            }
            else
            {
                HomeCategoryExtend.SetBlendShape(he.category, headRenderer, he.index);
                if (eyebullRenderer)
                    HomeCategoryExtend.SetBlendShape(he.category, eyebullRenderer, he.index);

                if (id == GameRoleID.Girl && eyelashRenderer)
                { HomeCategoryExtend.SetBlendShape(he.category, eyelashRenderer, he.index); }
            }
        }
    }

	public static void ReplaceDoubleMaterials(CocoRoleEntity entity)
	{
		// For the task dress: if the role wears any jacket, each shirt gets a single material;
		// otherwise each shirt sub-mesh gets its own copy. With no shirt there is nothing to do.
		string toProcessCategory = "shirt";
		List<CocoDressItemModelSet> dresses = entity.Dress.GetDressItemsByCategory(toProcessCategory);
		if (dresses == null || dresses.Count <= 0)
		{
			return;
		}
		string needReplaceCategory = "jacket";
		List<CocoDressItemModelSet> dressReplaces = entity.Dress.GetDressItemsByCategory(needReplaceCategory);
		bool isReplace = (dressReplaces != null && dressReplaces.Count > 0);

		foreach (var set in dresses)
		{
			ModifyModelMatrial(set, isReplace);
		}
	}
	/// <summary>
	/// 修改衬衣材质如果使用了西服
	/// </summary>
	/// <param name="entity"></param>
	public static void ReplaceBasicClothDoubleMaterials(CocoRoleEntity entity)
	{
		string toProcess = "top";
		List<CocoDressItemModelSet> dresses = entity.Dress.GetDressItemsByCategory(toProcess);
		Debug.LogError(dresses == null ? 0 : dresses.Count);
		if (dresses == null || dresses.Count <= 0)
		{
			return;
		}

		string needReplaceCategory = "outfitter";
		List<CocoDressItemModelSet> dressReplaces = entity.Dress.GetDressItemsByCategory(needReplaceCategory);
		// Becomes true when at least one outfitter item has an ID other than the one checked
		// below. For example, if that ID is the only outfitter, the value stays false and the top
		// keeps one material per sub-mesh. Any other outfitter forces a single material.
		bool needApplyDoubleMaterial = false;
        if (dressReplaces != null)
        {
            foreach (var outfitterSet in dressReplaces)
            {
                if (!outfitterSet.ItemHolder.id.Equals("boy_outfitter_011"))
                {
                    needApplyDoubleMaterial = true;
                    break;
                }
            }  
        }

        foreach (var set in dresses)
		{
			ModifyModelMatrial(set, needApplyDoubleMaterial);
		}
    }

    /// <summary>
    /// 修改服装材质
    /// </summary>
    /// <param name="set"></param>
    /// <param name="singleMat"></param>
    public static void ModifyModelMatrial(CocoDressItemModelSet set, bool singleMat)
    {
        // A null set is ignored.
        if (set == null)
        {
            return;
        }

        List<SkinnedMeshRenderer> renderers = set.ItemRenderers;

        for (int i = 0; i < renderers.Count; i++)
        {
            int subMeshCount = renderers[i].sharedMesh.subMeshCount;
            // The renderer's first material is cloned and used as the base for every slot.
            Material mainMat = new Material(renderers[i].materials[0]);

            // For example, a mesh with 3 sub-meshes and singleMat false gets [base, copy, copy].
            // With singleMat true, or with only 1 sub-mesh, the array holds just [base].
            if (subMeshCount > 1 && !singleMat)
            {
                var mats = new Material[subMeshCount];
                mats[0] = mainMat;
                for (int j = 1; j < subMeshCount; j++)
                {
                    mats[j] = new Material(mainMat);
                }
                renderers[i].materials = mats;
            }
            else
            {
                var mats = new Material[1];
                mats[0] = mainMat;
                renderers[i].materials = mats;
            }
        }
    }
}
