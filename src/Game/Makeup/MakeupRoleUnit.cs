/*
 * Applies saved makeup choices to a role by swapping textures on its body renderers and adding or
 * removing dress items. SetRole must run first, since it stores the role and data and sets the
 * girl flag that SetHair_Girl, SetHair_Boy, SetBeard and SetMoustache check; Load then sends each
 * stored item through SetRoleItem to a per-category setter. Each setter builds a resource or dress
 * id from the item index formatted as three digits.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;
using System;

namespace Game.Makeup
{
	public class MakeupRoleUnit
	{
		private TallenorRoleEntity _curRole;
		/// <summary>
		/// Kept across SetRole calls when a null data argument is passed, so Load uses the last
		/// non-null data.
		/// </summary>
		private MakeupRoleData _makeupData;
		private bool _isGirlPlayer;

		private MakeupTools _makeuptools = new MakeupTools();

		public MakeupRoleUnit ()
		{

		}

		public void SetRole(TallenorRoleEntity role,MakeupRoleData makeupData)
		{
			_curRole = role;
			// True when the role's name contains the substring "irl"; the check is case-sensitive.
			_isGirlPlayer = _curRole.name.Contains ("irl");

			if (makeupData != null) 
			{
				_makeupData = makeupData;
			}

		}


		public void Load()
		{
			// Items are applied in list order, so a later item of the same category is applied
			// after an earlier one.
			foreach (var item in _makeupData.MakeupDataList) 
			{
				SetRoleItem (item);
			}
		}

		public void SetRoleItem(MakeupRoleItemData pItemData)
		{
			// Hair and HairBoy match a case but change nothing; unlisted categories are ignored
			// too.
			switch (pItemData.category) 
			{
			case GameMakeupCategory.Hair:
				break;
			case GameMakeupCategory.HairBoy:
				break;
			case GameMakeupCategory.Eyecolor:
				SetEyeColor (pItemData);
				break;
			case GameMakeupCategory.Eyelash:
				SetEyeLash (pItemData);
				break;
			case GameMakeupCategory.Lipstick:
				SetLipstick (pItemData);
				break;
			case GameMakeupCategory.Eyebrow:
				SetEyebrow (pItemData);
				break;
			case GameMakeupCategory.Beard:
				SetBeard (pItemData);
				break;
			case GameMakeupCategory.Moustache:
				SetMoustache (pItemData);
				break;
			}
		}

		void SetHair_Girl(MakeupRoleItemData pItemData)
		{
			if (_isGirlPlayer == false) 
			{
				return;
			}

			// The {0:D3} format pads the index to three digits, so index 7 yields
			// "bride_hair_007_001".
			string id = string.Format ("bride_hair_{0:D3}_001",pItemData.index);
			_curRole.Dress.AddDressItem (id);

			SetHairColor (_curRole,1);
		}

		void SetHair_Boy(MakeupRoleItemData pItemData)
		{
			if (_isGirlPlayer == true) 
			{
				return;
			}
			string id = string.Format ("boy_hair_{0:D3}_001",pItemData.index);
			_curRole.Dress.AddDressItem (id);

			SetHairColor (_curRole,1);
		}

		void SetHairColor(TallenorRoleEntity role,int pColorIndex = 1)
		{
			// Takes the first hair dress item and its first renderer, so the hair item must
			// already be dressed.
			Material mat = role.Dress.GetDressItemsByCategory("hair") [0].ItemRenderers [0].material;

			HairPaintingData HD = HairColorData.Instance.GetPaintData (pColorIndex);
			if (HD.replaceHue) {
				// The hue is read as degrees and scaled into the 0–1 range HSVToRGB expects, e.g.
				// 180 gives about 0.501, at fixed saturation and value of 0.5.
				mat.SetColor ("_Hue", Color.HSVToRGB (HD.hue / 359.0f, 0.5f, 0.5f));
				mat.SetFloat("_SaturMin",HD.saturationFix.x);
				mat.SetFloat("_SaturRatio",HD.saturationFix.y);
				mat.SetFloat("_SaturAdd",HD.saturationFix.z);
				mat.SetFloat("_LightMax",HD.lightFix.x);
				mat.SetFloat("_LightRatio",HD.lightFix.y);
				mat.SetFloat("_LightAdd",HD.lightFix.z);
			} else { 
				// A zero colour in _Hue is written whenever the paint data does not replace the
				// hue.
				mat.SetColor ("_Hue", new Color(0,0,0,0));
			}
		}

		void SetEyeColor(MakeupRoleItemData pItemData)
		{
			SkinnedMeshRenderer mesh = _curRole.Body.GetRenderer(TallenorRoleRendererID.EyeBall);
			if (mesh == null) {
				return;
			}

			string path = string.Format ("texture/eyes/girl_eyeball_{0:D3}",pItemData.index);
			Texture tex = Resources.Load<Texture> (path);
			mesh.material.SetTexture ("_MainTex", tex);
			// Called after the swap so the texture no longer referenced by the material can be
			// released.
			Resources.UnloadUnusedAssets ();
		}

		void SetEyeLash(MakeupRoleItemData pItemData)
		{
			SkinnedMeshRenderer mesh = _curRole.Body.GetRenderer(TallenorRoleRendererID.Eyelash);
			if (mesh == null) {
				return;
			}

			string path = string.Format ("texture/eyelash/eyelash_{0:D3}",pItemData.index);
			Texture tex = Resources.Load<Texture> (path);
			mesh.material.SetTexture ("_MainTex", tex);
			Resources.UnloadUnusedAssets ();

		}

		void SetLipstick(MakeupRoleItemData pItemData)
		{
			SkinnedMeshRenderer mesh = _curRole.Body.GetRenderer(TallenorRoleRendererID.Head);
			if (mesh == null) {
				return;
			}

			string path = string.Format ("texture/lipstick/lipstick_{0:D3}",pItemData.index);
			Texture tex = Resources.Load<Texture> (path);
			// Lipstick goes into the head material's _LayerTex1 slot rather than its main texture.
			mesh.material.SetTexture ("_LayerTex1", tex);
			Resources.UnloadUnusedAssets ();
		}

		void SetEyebrow(MakeupRoleItemData pItemData)
		{
			SkinnedMeshRenderer mesh = _curRole.Body.GetRenderer(TallenorRoleRendererID.EyeBrow);
			if (mesh == null) {
				return;
			}

			string path = string.Format ("texture/brow/boy_brow_{0:D3}",pItemData.index);
			Texture tex = Resources.Load<Texture> (path);
			mesh.material.SetTexture ("_MainTex", tex);
			// CheckBrow is called after the new brow texture is set.
			_makeuptools.CheckBrow (pItemData, _curRole);
			Resources.UnloadUnusedAssets ();
		}

		void SetBeard(MakeupRoleItemData pItemData)
		{
			if (_isGirlPlayer == true) {
				return;
			}

			// Index 0 removes every beard dress item; any other index adds the matching beard
			// item.
			if (pItemData.index == 0) {
				List<string> dressIds = _curRole.Dress.GetDressIdsByCategory ("beards");
				_curRole.Dress.RemoveDressItem (dressIds);

			} else {

				string id = string.Format ("boy_beards_{0:D3}", pItemData.index);
				_curRole.Dress.AddDressItem (id);
			}

		}

		void SetMoustache(MakeupRoleItemData pItemData)
		{
			if (_isGirlPlayer == true) {
				return;
			}

			// Same rule as beards: index 0 removes every moustache item, others add one.
			if (pItemData.index == 0) {
				List<string> dressIds = _curRole.Dress.GetDressIdsByCategory ("moustache");
				_curRole.Dress.RemoveDressItem (dressIds);

			}
			else {
				string id = string.Format ("boy_moustache_{0:D3}", pItemData.index);
				_curRole.Dress.AddDressItem (id);
			}

		}



	}
}
