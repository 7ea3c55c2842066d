/*
 * Implements a role-selection tab: it slides between two local Y positions and swaps its icon,
 * background sprite and label colour according to its selection state. A click on an unselected
 * button dispatches its gender flag on the injected signal. Every subscribed button, the sender
 * included, then marks itself selected exactly when that flag equals its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZenmeNia;

public class SwitchRoleButton : TallenorUINormalButton
{
    [Inject]
    public SelectRoleSignal SelectRoleSignal {get;set;}

    [SerializeField]
    float _NormalPosY;
    [SerializeField]
    float _SelectPosY;
    /// <summary>
    /// The setter reapplies the visuals and starts a new 0.3-second tween on every assignment, even
    /// when the value is unchanged.
    /// </summary>
    public bool IsSelect {
        get {
            return _isSelect;
        }
        set {
            _isSelect = value;
            if(value)
            {
                LeanTween.moveLocalY(this.gameObject, _SelectPosY, _animTime);
                _iconGameObject.sprite = _selectSprite;
                _tableImage.sprite = _selectTable;
                _genderTip.color = _selectColor;
            }
            else
            {
                LeanTween.moveLocalY(this.gameObject, _NormalPosY, _animTime);
                _iconGameObject.sprite = _normalSprite;
                _tableImage.sprite = _normalTable;
                _genderTip.color = _normalColor;
            }
        }
    }

    [SerializeField]
    bool _targetIsGirl;

    [SerializeField]
    Image _iconGameObject;
    [SerializeField]
    Sprite _normalSprite;
    [SerializeField]
    Sprite _selectSprite;

    [SerializeField]
    Image _tableImage;
    [SerializeField]
    Sprite _normalTable;
    [SerializeField]
    Sprite _selectTable;

    [SerializeField]
    Color _normalColor;
    [SerializeField]
    Color _selectColor;
    [SerializeField]
    Text _genderTip;

    bool _isSelect;
    float _animTime = 0.3f;

    protected override void AddListeners()
    {
        base.AddListeners();
        SelectRoleSignal.AddListener(OnSelectRole);
    }
    protected override void RemoveListeners()
    {
        base.RemoveListeners();
        SelectRoleSignal.RemoveListener(OnSelectRole);
    }

    protected override void OnClick()
    {
        // Clicking an already selected button would broadcast a state that changes nothing, so the
        // click is ignored.
        if(IsSelect)
            return;
        SelectRoleSignal.Dispatch(_targetIsGirl);
    }
    private void OnSelectRole(bool isgirl)
    {
        // For example, a button whose _targetIsGirl is false receives true and deselects itself.
        IsSelect = (isgirl == _targetIsGirl);
    }
}
