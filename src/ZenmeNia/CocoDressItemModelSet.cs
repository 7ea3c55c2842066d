/*
 * Groups one dress item holder with its skinned mesh renderers and shows or hides those renderers'
 * game objects as one unit through IsActive. A set call that does not change the value does
 * nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenmeNia
{
    public class CocoDressItemModelSet
    {
        public CocoDressItemModelSet(CocoDressItemHolder itemHolder)
        {
            this.ItemHolder = itemHolder;
        }

        public CocoDressItemHolder ItemHolder { get; private set; }
        public List<SkinnedMeshRenderer> ItemRenderers { get; set; }

        private bool m_IsActive = true;

        public bool IsActive
        {
            get { return m_IsActive; }
            set
            {
                if (m_IsActive == value)
                {
                    return;
                }
                m_IsActive = value;
                // Renderers assigned later are not updated until the value changes again.
                if (ItemRenderers != null)
                {
                    ItemRenderers.ForEach(smr => smr.gameObject.SetActive(m_IsActive));
                }
            }
        }
    }
}
