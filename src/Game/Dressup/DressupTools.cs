/*
 * Helpers for dress-up scenes. One attaches a bouquet model to a role's right hand, keeping at
 * most one bouquet at a time. The other turns a gender and secondary choice into the saloon task
 * type sent with UseItemSignal.
 */
using UnityEngine;
using System;
using Game.Task;
using ZenmeNia;
using TabTale;

namespace Game.Dressup
{
    public class DressupTools :GameView
    {
        

        public DressupTools()
        {

        }

        [Inject]
        public TallenorRoleControl RoleControl { get; set; }

        [Inject]
        public UseItemSignal UseItemSignal { get; set; }

        private GameObject _bouquetObj;
        public void AddBouquets(TallenorRoleEntity roleEntity, int pIndex, Action endAction=null) 
        {
            int index = pIndex;
            // Index 0 means no bouquet. The method returns without touching the current bouquet or
            // calling endAction.
            if (index == 0)
                return;

            // Pads the index to three digits, so index 7 loads "flower/bouquets_007".
            string assetName = string.Format("flower/bouquets_{0:D3}", index);
          
            Transform parent = roleEntity.Body.GetBone(TallenorRoleBoneID.Hand_Right);
            // Destroys the previous bouquet first, so repeated calls replace it instead of
            // stacking models in the hand.
            if (_bouquetObj != null)
            {
                GameObject.Destroy(_bouquetObj);
            }
            _bouquetObj = TallenorLoad.Instantiate(assetName, parent, TallenorLoad.TransStayOption.Non);
            // A fixed offset and rotation seat the model in the hand bone's local space.
            _bouquetObj.transform.localPosition = new Vector3(-0.081f, 0.042f, -0.013f);
            _bouquetObj.transform.localEulerAngles = new Vector3(9.1712f, 0.209f, 28.76f);

            if (endAction != null)
                endAction();
        }

        public void RemoveBouquets()
        {
            if (_bouquetObj != null)
            {
                GameObject.Destroy(_bouquetObj);
            }
        }


        public void UseItem(RoleGender gender,bool secondary,string itemID)
        {
            // Any gender other than Female maps to the groom tasks.
            bool isGirl = gender == RoleGender.Female;
            UseItem(isGirl, secondary, itemID);
        }
        public void UseItem(bool isGirl, bool secondary, string itemID)
        {
            TaskType type;
            // Secondary picks the _Sec variant of the bridal or groom saloon task.
            if (secondary)
                type = isGirl ? TaskType.BridalSaloon_Sec : TaskType.GroomSaloon_Sec;
            else
                type = isGirl ? TaskType.BridalSaloon : TaskType.GroomSaloon;

            UseItemSignal.Dispatch(type, itemID);
        }
        
      
    }
}
