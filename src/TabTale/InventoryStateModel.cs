using System.Collections.Generic;

namespace TabTale
{
    /// <summary>How many of each item the player owns, saved as "inventoryState".</summary>
    public class InventoryStateData : IStateData
    {
        public Dictionary<string, int> items = new Dictionary<string, int>();

        public string GetStateName()
        {
            return "inventoryState";
        }
    }

    /// <summary>The player's owned items; every change is saved at once.</summary>
    public class InventoryStateModel : StateModel<InventoryStateData>
    {
        private InventoryStateData Items
        {
            get
            {
                if (_data == null) Init();
                return _data;
            }
        }

        public bool HasItem(string itemId)
        {
            int quantity;
            return itemId != null && Items.items.TryGetValue(itemId, out quantity) && quantity > 0;
        }

        public void SetQuantity(string itemId, int quantity)
        {
            Items.items[itemId] = quantity;
            Save();
        }
    }
}
