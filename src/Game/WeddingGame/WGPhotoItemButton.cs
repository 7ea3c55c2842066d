/*
 * Describes one photo option by type and index and gives its shooting duration. It also binds that
 * data to a UI button that shows a highlight while pressed or selected and can be greyed out.
 */
using UnityEngine;
using ZenmeNia;

namespace Game.WeddingGame
{
    [System.Serializable]
    public class WGPhotoItemData
    {
        public WGPhotoType type;
        public int index;
        public int sortIndex;

        /// <summary>
        /// Starts from 30, overrides it per type and index, then divides by 30f so the result is a
        /// float: Type_02 index 1 gives 67/30 ≈ 2.23, and any unlisted combination gives 1.0.
        /// </summary>
        public float GetShootTime()
        {
            var shootTime = 30;
            if(type == WGPhotoType.Type_02)
            {
                switch (index)
                {
                    case 1:
                        shootTime = 67;
                        break;
                    case 2:
                        shootTime = 50;
                        break;
                    case 3:
                        shootTime = 50;
                        break;
                }
            }
            else if(type == WGPhotoType.Type_06)
            {
                switch (index)
                {
                    case 1:
                        shootTime = 38;
                        break;
                    case 2:
                        shootTime = 50;
                        break;
                }
            }
            else if(type == WGPhotoType.Type_0104)
            {
                shootTime = 24;
            }
            else if (type == WGPhotoType.Type_0204)
            {
                shootTime = 43;
            }
            return shootTime / 30f;
        }
    }

    public class WGPhotoItemButton : CocoUIDataButton<WGPhotoItemButton,WGPhotoItemData>
    {
        [SerializeField]
        private GameObject m_SelectedObj;
        [SerializeField]
        private Material m_GreyMat;

        public void SetSelect(bool selectEnable)
        {
            m_SelectedObj.SetActive(selectEnable);
        }

        /// <summary>
        /// The highlight follows the press, so releasing hides it even if SetSelect had turned it
        /// on.
        /// </summary>
        protected override void OnButtonPress(bool press)
        {
            base.OnButtonPress(press);
            m_SelectedObj.SetActive(press);
        }

        /// <summary>
        /// Stops the component and its click handling and swaps in the grey material; nothing here
        /// restores them.
        /// </summary>
        public void SetDisable()
        {
            this.enabled = false;
            this.handleClick = false;
            MainImage.material = m_GreyMat;
        }
    }
}
