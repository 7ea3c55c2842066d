/*
 * A material holder that takes all its behavior from CocoAssetHolder.
 */
using UnityEngine;

namespace ZenmeNia
{
    public class CocoAssetMaterialHolder : CocoAssetHolder<Material>
    {

    }
}
