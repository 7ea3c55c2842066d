/*
 * Creates the bridesmaid and groomsman display roles for the dressup scene and places them under
 * their scene roots. InitCharacter looks up each role's config id in GameGlobalData, creates a
 * temporary role with it, and parents it with worldPositionStays set to false, so the role sits at
 * its root.
 */
using Game;
using UnityEngine;

namespace Game.Dressup
{
    public class DressupGroomsmanRoleControl : TabTale.GameView
    {
        [Inject]
        public ZenmeNia.CocoRoleControl RoleControl { get; set; }

        [Inject]
        public GameGlobalData GlobalData { get; set; }

        private ZenmeNia.CocoRoleEntity _bridesmaidPlayer;
        private ZenmeNia.CocoRoleEntity _groomsmanPlayer;


        [SerializeField] private Transform _girlRoot;
        [SerializeField] private Transform _boyRoot;

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Uses the injected RoleControl and GlobalData, so it can run only after injection; each
        /// call creates two new roles.
        /// </summary>
        public void InitCharacter()
        {
            var roleKey = GlobalData.GetRoleConfigID(GameRoleID.Girl);
            _bridesmaidPlayer = RoleControl.CreateTempRole(roleKey, roleKey, null, false);
            _bridesmaidPlayer.transform.SetParent(_girlRoot, false);

            roleKey = GlobalData.GetRoleConfigID(GameRoleID.Boy);
            _groomsmanPlayer = RoleControl.CreateTempRole(roleKey, roleKey, null, false);
            _groomsmanPlayer.transform.SetParent(_boyRoot, false);
        }
    }
}
