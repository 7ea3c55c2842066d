/*
 * Builds a three-tier wedding cake from a CakeData: tier meshes, a shared 2D decoration, two 3D
 * decorations, three ribbon pieces and a topper. Each part is loaded by a path made from category
 * indices and the per-tier variants from CakeConfigData.GetShapeArray. Create makes the root and
 * calls SetCakeData. Start then runs InitShape first, because UpdateColor and Update2D work on the
 * renderer lists it fills. The public Update methods can be called again later; Update3D,
 * UpdateRibbon and UpdateTop destroy what they created before loading new pieces.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Cake;
using ZenmeNia;

public class WeddingCakeControl : MonoBehaviour {
    private CakeData m_CakeData;

    private List<MeshRenderer> m_ShapeRenderList;
    private List<MeshRenderer> m_2DRenderList;

    private List<GameObject> m_List3D;
    private List<GameObject> m_ListRibbon;
    private GameObject m_Decoration_Top;

    /// <summary>
    /// Variant number for each tier, with element 0 for tier 1; SetCakeData caches it from the
    /// shape index.
    /// </summary>
    private int[] m_ShapeArray;

    #region Public interface

    public static WeddingCakeControl Create(CakeData cakeData, Transform parent)
    {
        // For example, shape index 5 names the root "cake_005".
        string name = string.Format("cake_{0:D3}", cakeData.GetIndex(CakeCategory.Shape));
        GameObject goRoot = new GameObject(name);
        goRoot.transform.parent = parent;
        goRoot.transform.localPosition = Vector3.zero;
        goRoot.transform.localEulerAngles = Vector3.zero;
        goRoot.transform.localScale = Vector3.one;
        WeddingCakeControl cake = goRoot.AddComponent<WeddingCakeControl>();
        cake.SetCakeData(cakeData);
        return cake;
    }

    public void SetCakeData(CakeData cakeData)
    {
        m_CakeData = cakeData;
        // This must run before Start, since InitShape indexes m_ShapeArray; Create calls it right
        // after adding the component.
        m_ShapeArray = CakeConfigData.GetShapeArray(m_CakeData.GetIndex(CakeCategory.Shape));
    }

    #endregion

    private void Start()
    {
        InitShape();
        Update2D();
        UpdateTop();
        UpdateRibbon();
        Update3D();
    }

    private void InitShape()
    {
        m_ShapeRenderList = new List<MeshRenderer>();
        m_2DRenderList = new List<MeshRenderer>();

        // For shape {1, 3, 1}, the tier paths are shape/cakedesign_cake_001_01, _003_02 and
        // _001_03; the 2D renderers follow the same pattern and stay hidden until Update2D.
        for (int i = 1; i <= 3; ++i)
        {
            // shape
            string shapePath = string.Format("shape/cakedesign_cake_{0:D3}_{1:D2}", m_ShapeArray[i-1], i);
            MeshRenderer meshrendererOne = CocoLoad.Instantiate<MeshRenderer>(shapePath, this.transform, CocoLoad.TransStayOption.Local);
            m_ShapeRenderList.Add(meshrendererOne);

            // 2d
            string path = string.Format("2D/cakedesign_decoration_2d_{0:D3}_{1:D2}", m_ShapeArray[i - 1], i);
            MeshRenderer meshrenderer_2d = CocoLoad.Instantiate<MeshRenderer>(path, this.transform, CocoLoad.TransStayOption.Local);
            meshrenderer_2d.gameObject.SetActive(false);
            m_2DRenderList.Add(meshrenderer_2d);
        }

        int cakeIndex = m_CakeData.GetIndex(CakeCategory.Color);
        // With Color 0 the new meshes keep their own materials; UpdateColor is applied only when a
        // color is chosen.
        if (cakeIndex > 0)
        {
            UpdateColor();
        }
    }

    public void UpdateColor()
    {
        int cakeIndex = m_CakeData.GetIndex(CakeCategory.Color);

        for (int i = 0; i < 3; ++i)
        {
            string path = string.Empty;

            // shape_embryo
            if (cakeIndex == 0)
            {
                // Color 0 selects the tier variant's plain embryo material; any other color
                // selects the material for that variant and color, e.g. variant 3 with color 5
                // loads color/cakedesign_cake_003_005.
                path = string.Format("color/cakedesign_embryo_{0:D2}", m_ShapeArray[i]);
            }
            else
            {
                path = string.Format("color/cakedesign_cake_{0:D3}_{1:D3}", m_ShapeArray[i], cakeIndex);
            }
            
            Material mat = Resources.Load<Material>(path);
            // Assigning .material gives each renderer its own material instance in Unity.
            this.m_ShapeRenderList[i].material = mat;
        }
    }

    public void Update2D()
    {
        int decoration2D = m_CakeData.GetIndex(CakeCategory.Decoration_2D);

        // An index of 0 or below hides every tier's 2D layer; otherwise all three tiers share one
        // loaded material.
        if (decoration2D <= 0)
        {
            foreach (MeshRenderer item in this.m_2DRenderList)
            {
                item.gameObject.SetActive(false);
            }
            return;
        }

        string path = string.Format("2D/mat/cakedesign_decoration_2d_{0:D3}", decoration2D);
        Material mat = Resources.Load<Material>(path);

        foreach (MeshRenderer item in this.m_2DRenderList)
        {
            item.gameObject.SetActive(true);
            item.material = mat;
        }
    }

    public void Update3D()
    {
        if (m_List3D == null)
        {
            m_List3D = new List<GameObject>();
        }
        foreach (GameObject go in m_List3D)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        m_List3D.Clear();

        int index = m_CakeData.GetIndex(CakeCategory.Decoration_3D);
        // Only indices 1–8 load pieces; any other value leaves the cake with none, because the old
        // pieces were already destroyed above.
        if (index <= 0 || index > 8)
        {
            return;
        }

        for (int i = 1; i <= 2; i++)
        {
            // i runs over 1 and 2 and reads m_ShapeArray[i], the variants of tiers 2 and 3. With
            // shape {2, 1, 4} and index 3, the paths end in 003_001_01 and 003_004_02.
            string path = string.Format("3D/cakedesign_decoration_3d_{0:D3}_{1:D3}_{2:D2}", index, m_ShapeArray[i], i);
            GameObject go = CocoLoad.Instantiate(path, this.transform, CocoLoad.TransStayOption.Local);
            m_List3D.Add(go);
        }
    }

    public void UpdateRibbon()
    {
        if (m_ListRibbon == null)
        {
            m_ListRibbon = new List<GameObject>();
        }
        else
        {
            foreach (GameObject go in m_ListRibbon)
            {
                if (go != null)
                {
                    Destroy(go);
                }
            }
            m_ListRibbon.Clear();
        }
        
        int index = m_CakeData.GetIndex(CakeCategory.Ribbon);
        // As with the 3D pieces, only indices 1–8 load ribbons; the old ones are already gone.
        if (index <= 0 || index > 8)
        {
            return;
        }

        for (int i = 1; i <= 3; i++)
        {
            // One ribbon piece per tier, using that tier's variant m_ShapeArray[i - 1].
            string path = string.Format("ribbon/ribbon_{0:D3}_{1:D3}_{2:D2}", index, m_ShapeArray[i - 1], i);
            GameObject go = CocoLoad.Instantiate(path, this.transform, CocoLoad.TransStayOption.Local);
            m_ListRibbon.Add(go);
        }
    }

    public void UpdateTop()
    {
        // The old topper is removed first, so at most one exists.
        if (m_Decoration_Top != null)
        {
            Destroy(m_Decoration_Top);
            m_Decoration_Top = null;
        }

        int index = m_CakeData.GetIndex(CakeCategory.Top);
        if (index <= 0 || index > 8)
        {
            return;
        }

        string path = string.Format("top/decoration_topper_{0:D3}", index);
        m_Decoration_Top = CocoLoad.Instantiate(path, this.transform, CocoLoad.TransStayOption.Local);
    }

    public void Clear()
    {

    }

    public void PlayEffect(CakeCategory category)
    {
        // Each call spawns new particle objects under the cake and keeps no reference to them;
        // Shape, Color and any other category spawn nothing.
        switch (category)
        {
            case CakeCategory.Decoration_2D:
            case CakeCategory.Decoration_3D:
            case CakeCategory.Ribbon:
                CocoLoad.Instantiate("cakeparticle_ribbon_01", this.transform, CocoLoad.TransStayOption.Local);
                CocoLoad.Instantiate("cakeparticle_ribbon_02", this.transform, CocoLoad.TransStayOption.Local);
                CocoLoad.Instantiate("cakeparticle_ribbon_03", this.transform, CocoLoad.TransStayOption.Local);
                break;
            case CakeCategory.Top:
                CocoLoad.Instantiate("cake_particle_01", this.transform, CocoLoad.TransStayOption.Local);
                break;
            default:
                break;
        }
    }
}
