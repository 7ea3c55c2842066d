/*
 * Gathers string constants in one place: a store key, path-like names for category button images
 * and particles, a sound name, and shader texture property names.
 */
using UnityEngine;

	public class PlayerKey
	{
		public const string Store_NoInternet = "Store_NoInternet";
		public const string button_category_normal = "Category/btn_item_normal";
		public const string button_category_focus = "Category/btn_item_focus";
		public const string Nailsalon_Particle_001 = "particle/Particle_nail_star_001";
		public const string Nailsalon_Particle_002 = "particle/Particle_nail_star_002";
		public const string GameAudioType_Nail_Remove = "button_click_07";
		/// <summary>
		/// These values must match texture property names declared in the target shader; _MainTex
		/// and _BumpMap follow Unity's usual naming.
		/// </summary>
		public const string Shader_MainTex = "_MainTex";
		public const string Shader_BumpMap = "_BumpMap";
		public const string Shader_PropertyTex = "_PropertyTex";
	}
