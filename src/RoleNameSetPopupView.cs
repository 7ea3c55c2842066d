/*
 * Popup for editing the main role's name. It pre-fills the field, lifts the dialog while the field
 * has focus and shows the grey button overlay while the text is empty. On save it stores the name
 * and broadcasts it so rank rows can update.
 */
using ZenmeNia;
using Game;
using TabTale;
using UnityEngine;
using UnityEngine.UI;

public class RoleNameSetPopupView : TallenorGenericPopupBase
{
    [SerializeField] private InputField _inputFieldName;
    [SerializeField] private GameObject _vButtonGrey;
    [Inject]
    public RoleNameUpdateSignal NameUpdateSingal { get; set; }

    [Inject]
    public GameRoleStateModel RoleStateModel { get; set; }

    public static void Create()
    {
        TallenorMainController.Instance.popManager.Add(new AppModalHandle("nameEdittPopup", IModalMaskType.NonMasked), true, true);
    }

    protected override void Start()
    {
        base.Start();

        // The name "You" is treated as unset, so the field starts empty.
        if (RoleStateModel.MainRoleName.Equals("You"))
        {
            _inputFieldName.text = string.Empty;
        }
        else
        {
            _inputFieldName.text = RoleStateModel.MainRoleName;
        }
    }

    private bool _isFocused = false;

    protected override void OnUIButtonClick(TallenorUINormalButton button)
    {
        base.OnUIButtonClick(button);
        switch (button.ButtonKey)
        {
            case "editName_close":
                CloseBtnClick();
                break;
            case "saveName":
                SaveName(_inputFieldName.text);
                CloseBtnClick();
                break;
        }
    }

    void SaveName(string text)
    {
        RoleStateModel.MainRoleName = text;
        RoleStateModel.PublicSave();
        // Dispatched after the save, so listeners such as rank rows read a name already stored.
        NameUpdateSingal.Dispatch(text);
    }

    void Update()
    {
        // The flag makes each focus change start one tween, over 0.2 seconds: up 80 on gaining
        // focus and back to 0 on losing it.
        if (!_isFocused)
        {
            if (_inputFieldName.isFocused)
            {
                LeanTween.moveLocalY(m_ScaleParent.gameObject, 80f, 0.2f);                
                _isFocused = true;

            }
        }
        else
        {
            if (!_inputFieldName.isFocused)
            {
                LeanTween.moveLocalY(m_ScaleParent.gameObject, 0f, 0.2f);
                _isFocused = false;
            }
        }
        var nameLess = _inputFieldName.text.Length <= 0;
        _vButtonGrey.SetActive(nameLess);
    }
}
