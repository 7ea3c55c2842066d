/*
 * Holds a fixed table of 21 hair tint presets and applies them to hair materials through shader
 * properties. A single HairColorData is built lazily by Instance, and its constructor fills the
 * table. Presets are read by 1-based index through GetPaintData, or looked up by their index field
 * in the two role-based setters. Each setter takes the renderer's material, turns the preset hue
 * into a full-saturation RGB color for "_Hue", and copies the saturation and light vectors into
 * six float properties. Preset 1 stands for untinted hair: it clears the hue alpha on plain hair
 * and leaves hat hair and raw renderers untouched.
 */
using System.Collections.Generic;
using ZenmeNia;
using Game.Dressup;
using UnityEngine;

namespace Game.Makeup
{
    /// <summary>
    /// One tint preset. hue is in degrees and is divided by 359 before HSV conversion.
    /// saturationFix x, y, z feed _SaturMin, _SaturRatio and _SaturAdd, and lightFix x, y, z feed
    /// _LightMax, _LightRatio and _LightAdd. Presets that never set lightFix keep the (2, 0.5, 3)
    /// default.
    /// </summary>
    [System.Serializable]
    public class HairPaintingData
    {
        public float hue; //色相
        public int index; //索引 
        public bool replaceHue = true; //是否替换色相
        public Vector3 saturationFix = new Vector3(0, 1, 0.1f); //饱和度
        public Vector3 lightFix = new Vector3(2, 0.5f, 3); //亮度
    }


    public class HairColorData
    {
        /// <summary>
        /// Shared instance, created on the first Instance read and never reset here.
        /// </summary>
        private static HairColorData _this = null;
        
        /// <summary>
        /// Filled once by InitPaintData. The entry at position i has index i + 1, which
        /// GetPaintData relies on.
        /// </summary>
        private List<HairPaintingData> paintingDatas;

        //粒子特效颜色
        public string[] ParticleColors = new string[]
        {
            "973D00",
            "CD2A06",
            "8A5500",
            "816131",
            "5B7F13",
            "166E1B",
            "0CD606",
            "06D1B7",
            "065F76",
            "0250BC",
            "081ACF",
            "4603CF",
            "501BF4",
            "C90DE7",
            "790759",
            "BF1038",
            "DD072E",
            "d9d636",
            "cac9de",
            "491800",
            "000000"
        };

        /// <summary>
        /// Private, so Instance is the only way to obtain the table.
        /// </summary>
        private HairColorData()
        {
            InitPaintData();
        }

        public static HairColorData Instance
        {
            get
            {
                // The first access builds the table; later accesses return the same object.
                if (_this == null)
                {
                    _this = new HairColorData();
                }
                return _this;
            }
        }

        /// <summary>
        /// Builds the presets in index order 1 to 21. Hues rise from 0 to 348 through index 17, and
        /// then indices 18 to 21 add 58, 241, 20 and 21. Only presets 4, 19, 20 and 21 override
        /// lightFix; the rest use the class default.
        /// </summary>
        private void InitPaintData()
        {
            paintingDatas = new List<HairPaintingData>();

            // Preset 1 is the only one with replaceHue false and hue 0; the setters treat index 1
            // as untinted.
            HairPaintingData data = new HairPaintingData();
            data.replaceHue = false;
            data.hue = 0f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 1;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 11f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 2;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 26f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 3;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 36f;
            data.saturationFix = new Vector3(1.1f, 1, -0.2f);
            data.lightFix = new Vector3(0.4f, 0.94f, 0);
            data.index = 4;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 80f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 5;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 98f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 6;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 118f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 7;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 172f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 8;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 192f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 9;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 214f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 10;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 234f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 11;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 259f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 12;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 271f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 13;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 291f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 14;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 316f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 15;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 333f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 16;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 348f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 17;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 58f;
            data.saturationFix = new Vector3(0, 1, 0.1f);
            data.index = 18;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 241f;
            data.saturationFix = new Vector3(1.1f, 0.06f, 0.01f);
            data.lightFix = new Vector3(0.9f, 0.9f, 0.1f);
            data.index = 19;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 20f;
            data.saturationFix = new Vector3(1.1f, 1f, 0.01f);
            data.lightFix = new Vector3(0.1f, 0.5f, 0);
            data.index = 20;
            paintingDatas.Add(data);

            data = new HairPaintingData();
            data.replaceHue = true;
            data.hue = 21f;
            data.saturationFix = new Vector3(1.1f, 0.01f, 0.01f);
            data.lightFix = new Vector3(0.01f, 0.5f, -0.26f);
            data.index = 21;
            paintingDatas.Add(data);
        }

        public HairPaintingData GetPaintData(int texture_index)
        {
            // Converts the 1-based texture index to a list position. For example, 4 gives position
            // 3, the hue-36 preset, while 0, negatives or anything above 21 return null.
            int index = texture_index - 1;
            if (index < 0 || index >= paintingDatas.Count)
            {
                return null;
            }
            return paintingDatas[index];
        }

        public void SetHairMaterial(TallenorRoleEntity pRoleEntiry, int pIndex)
        {
            // Only the first item of the "hair" category and its first renderer are tinted, and no
            // hair item means nothing happens. That item must hold at least one renderer, because
            // ItemRenderers[0] is read without a check.
            List<TallenorDressItemModelSet> list = pRoleEntiry.Dress.GetDressItemsByCategory("hair");
            if (list == null || list.Count == 0)
            {
                return;
            }
            TallenorDressItemModelSet target = list[0];
            SkinnedMeshRenderer smr = target.ItemRenderers[0];
            // Renderer.material gives this renderer its own material instance, so the tint does
            // not spread to other renderers sharing the asset.
            Material material = smr.material;
            // Looks up by the preset's index field, not by list position; an unknown pIndex
            // returns with no property changed.
            HairPaintingData data = paintingDatas.Find(d => { return d.index == pIndex; });
            if (data == null)
            {
                return;
            }
            if (data.index == 1)
            {
                // Untinted preset: keeps the current _Hue RGB and only zeroes its alpha, while the
                // six saturation and light floats keep their previous values.
                Color color = material.GetColor("_Hue");
                color.a = 0;
                material.SetColor("_Hue", color);
            }
            else
            {
                // Scales the hue in degrees to 0..1 with full saturation and value; for example
                // 118 gives 118/359 ≈ 0.329, a green. Alpha 1 marks the tint as active, the
                // opposite of the index-1 branch.
                Color color = Color.HSVToRGB(data.hue / 359, 1, 1);
                color.a = 1;
                material.SetColor("_Hue", color);
                material.SetFloat("_SaturMin", data.saturationFix.x);
                material.SetFloat("_SaturRatio", data.saturationFix.y);
                material.SetFloat("_SaturAdd", data.saturationFix.z);
                material.SetFloat("_LightMax", data.lightFix.x);
                material.SetFloat("_LightRatio", data.lightFix.y);
                material.SetFloat("_LightAdd", data.lightFix.z);
            }
        }

        public void SetHatHairMaterial(TallenorRoleEntity pRoleEntiry, int pIndex)
        {
            // Same flow as SetHairMaterial for the "hair_hat" category, except that index 1
            // returns early, so hat hair keeps whatever _Hue alpha it already had.
            List<TallenorDressItemModelSet> list = pRoleEntiry.Dress.GetDressItemsByCategory("hair_hat");
            if (list == null || list.Count == 0)
            {
                return;
            }
            TallenorDressItemModelSet target = list[0];
            SkinnedMeshRenderer smr = target.ItemRenderers[0];
            Material material = smr.material;
            HairPaintingData data = paintingDatas.Find(d => { return d.index == pIndex; });
            if (data == null)
            {
                return;
            }

            if (data.index == 1)
            {
                return;
            }

            Color color = Color.HSVToRGB(data.hue / 359, 1, 1);
            color.a = 1;
            material.SetColor("_Hue", color);
            material.SetFloat("_SaturMin", data.saturationFix.x);
            material.SetFloat("_SaturRatio", data.saturationFix.y);
            material.SetFloat("_SaturAdd", data.saturationFix.z);
            material.SetFloat("_LightMax", data.lightFix.x);
            material.SetFloat("_LightRatio", data.lightFix.y);
            material.SetFloat("_LightAdd", data.lightFix.z);
        }

        public void SetHairMaterial(Renderer meshrenderer, HairPaintingData data)
        {
            // Takes the preset directly, for example from GetPaintData, instead of looking it up.
            // Null or preset 1 leave the material's properties unchanged.
            Material material = meshrenderer.material;

            if (data == null)
            {
                return;
            }

            if (data.index == 1)
            {
                return;
            }

            Color color = Color.HSVToRGB(data.hue / 359, 1, 1);
            color.a = 1;
            material.SetColor("_Hue", color);
            material.SetFloat("_SaturMin", data.saturationFix.x);
            material.SetFloat("_SaturRatio", data.saturationFix.y);
            material.SetFloat("_SaturAdd", data.saturationFix.z);
            material.SetFloat("_LightMax", data.lightFix.x);
            material.SetFloat("_LightRatio", data.lightFix.y);
            material.SetFloat("_LightAdd", data.lightFix.z);
        }
    }
}
