/*
 * During InitObjects, gets or adds a GameCoupleControl on this GameObject and registers that
 * instance through BindValue.
 */
using UnityEngine;

public class CoupleModule : ZenmeNia.CocoModuleBase {

    private GameCoupleControl m_CoupleControl;

    protected override void InitObjects() {
        base.InitObjects();
        m_CoupleControl = ZenmeNia.CocoLoad.GetOrAddComponent<GameCoupleControl>(gameObject);
        BindValue<GameCoupleControl>(m_CoupleControl);

    }
}
