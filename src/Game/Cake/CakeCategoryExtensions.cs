/*
 * Maps a cake category and an item index to an icon resource path and to an item ID, both ending
 * in the index zero-padded to three digits.
 */
namespace Game.Cake
{
	public static class CakeCategoryExtensions
	{

		public static string GetItemImagePath(this CakeCategory category, int index)
		{
			switch (category)
			{
				case CakeCategory.Color:
					// D3 pads the index: Color with index 7 gives
					// ico/cakedesign_cake/cakedesign_cake_007.
					return string.Format("ico/cakedesign_cake/cakedesign_cake_{0:D3}", index);
				case CakeCategory.Decoration_2D:
					return string.Format("ico/cakedesign_decoration_2d/cakedesign_decoration_2d_{0:D3}", index);
				case CakeCategory.Decoration_3D:
					return string.Format("ico/cakedesign_decoration_3d/cakedesign_decoration_3d_{0:D3}", index);
				case CakeCategory.Ribbon:
					return string.Format("ico/ribbon/ribbon_{0:D3}",index);
				case CakeCategory.Top:
					return string.Format("ico/decoration_topper/decoration_topper_{0:D3}",index);
				case CakeCategory.Shape:
				// Shape and any category not listed above share this fallback path.
				default:
					return string.Format("ico/cake/cake_{0:D3}",index);
			}
		}

		/// <summary>
		/// Ribbon, Top and Shape IDs use a cakedesign_ prefix that their image paths lack, e.g. Top
		/// with 12 gives cakedesign_topper_012.
		/// </summary>
		public static string GetItemID(this CakeCategory category, int index)
		{
			switch (category)
			{
				case CakeCategory.Color:
					return string.Format("cakedesign_cake_{0:D3}", index);
				case CakeCategory.Decoration_2D:
					return string.Format("cakedesign_decoration_2d_{0:D3}", index);
				case CakeCategory.Decoration_3D:
					return string.Format("cakedesign_decoration_3d_{0:D3}", index);
				case CakeCategory.Ribbon:
					return string.Format("cakedesign_ribbon_{0:D3}", index);
				case CakeCategory.Top:
					return string.Format("cakedesign_topper_{0:D3}", index);
				case CakeCategory.Shape:
				default:
					return string.Format("cakedesign_shape_{0:D3}", index);
			}
		}


	}
}
