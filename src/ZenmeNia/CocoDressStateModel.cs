/*
 * Stores lists of dressed item ids per role in the lockable state data; each update is saved at
 * once, while reads only query the data.
 */
using System.Collections.Generic;

namespace ZenmeNia
{
    public class CocoDressStateModel : CocoLockableStateModel<CocoDressStateData>
    {
        public void UpdateRoleDressItems(string roleId, List<string> dressItemIds)
        {
            _data.UpdateRoleDressItems(roleId, dressItemIds);
            Save();
        }

        public List<string> GetRoleDressItems(string roleId)
        {
            return _data.GetRoleDressItems(roleId);
        }
    }
}
