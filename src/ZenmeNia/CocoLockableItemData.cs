using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;
using Game.SaveModule;
using Game.Common;

namespace ZenmeNia
{
	/// <summary>
	/// Lockable item data.
	/// </summary>
	public class CocoLockableItemData
	{
		/// <summary>
		/// The item id.
		/// </summary>
		public string itemId = string.Empty;

		/// <summary>
		/// The store product id.
		/// </summary>
		public Game.CocoStoreID storeProductId = Game.CocoStoreID.AllItems;

		/// <summary>
		/// The price.
		/// </summary>
		public int price = 0;

		/// <summary>
		/// The level.
		/// </summary>
		public int level = 0;

		/// <summary>
		/// The lock type.
		/// </summary>
		public CocoLockType lockType = CocoLockType.None;

		/// <summary>
		/// Temp unlock as purchased
		/// </summary>
		public bool tempUnlockAsPurchased = true;

        /// <summary>
        /// 暂时没用
        /// </summary>
		public string flurryKey = string.Empty;
	}
}
