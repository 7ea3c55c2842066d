using UnityEngine;

public class SpaSceneUIControl:MonoBehaviour {
	[SerializeField]private GameObject _UIPanel;
	[SerializeField]private GameObject _selectButtons;
	public void Hide()
	{
		_UIPanel.SetActive (false);
		_selectButtons.SetActive (true);
	}

	public void Show()
	{
	    _UIPanel.SetActive (true);
		_selectButtons.SetActive (false);
	}

	public void ShowWithAnim()
	{
		_selectButtons.SetActive (false);
		float animTime = 0.4f;

		LeanTween.moveLocalY (_UIPanel, 0, animTime);
	}

	public void HideWithAnim()
	{
		float animTime = 0.4f;

		LeanTween.moveLocalY (_UIPanel, -300, animTime)
            .setOnComplete(()=>{_selectButtons.SetActive (true);});
	}

    public void SetHidePos()
	{
        _UIPanel.transform.SetLocal_Y(-300);
	}
}
