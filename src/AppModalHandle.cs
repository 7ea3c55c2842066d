/*
 * Non-generic handle that fixes the base type argument to object and passes each constructor's
 * prefab and mask arguments straight through.
 */
using TabTale;
using UnityEngine;

public class AppModalHandle : AppModalHandle<object>
{
    public AppModalHandle(GameObject prefab)
        : base(prefab)
    {
    }

    public AppModalHandle(string prefabPath)
        : base(prefabPath)
    {
    }

    public AppModalHandle(string prefabPath, IModalMaskType maskType)
        : base(prefabPath, maskType)
    {
    }
}
