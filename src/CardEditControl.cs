/*
 * Places a number label over each photo slot of a card and offers index-based calls to show, hide
 * and set those labels. Init must run before the other methods, because it creates the lists they
 * index into. WGCardNumber is the label component that shows the integer as text.
 */
using System.Collections.Generic;
using Game.Wedding;
using UnityEngine;
using UnityEngine.UI;

public class CardEditControl : MonoBehaviour {

    private CardMakerItem m_CardItem;
    private List<CardEditDeleteButton> m_ButtonList;
    private List<WGCardNumber> m_NumberList;

    [SerializeField]
    private CardEditDeleteButton buttonPrefabs;
    [SerializeField]
    private WGCardNumber numberPrefabs;

    /// <summary>
    /// Both lists are reset on every call, so a null card item leaves them empty rather than null.
    /// One label is created per entry of m_RawImageArray, in order, so label index i belongs to
    /// slot i.
    /// </summary>
    public void Init(CardMakerItem cardItem) {

        m_CardItem = cardItem;
        m_ButtonList = new List<CardEditDeleteButton>();
        m_NumberList = new List<WGCardNumber>();

        if (m_CardItem==null) {
            return;
        }

        for (int i = 0; i < m_CardItem.m_RawImageArray.Length; i++) {
            RawImage aParent = m_CardItem.m_RawImageArray[i];

            var number = Instantiate<WGCardNumber>(numberPrefabs,aParent.transform);
            number.gameObject.SetActive(true);
            number.transform.localPosition = Vector3.zero;
            // Only card index 7 moves its labels to local Y 18; every other card keeps them at the
            // slot's origin.
            if (cardItem.m_CardIndex == 7)
            {
                number.transform.SetLocal_Y(18);
            }
            number.transform.localScale = Vector3.one;
            m_NumberList.Add(number);
        }
    }

    /// <summary>
    /// Removes the button's texture from the card, hides the button, then signals the deletion.
    /// </summary>
    private void OnDeleteTexture(CardEditDeleteButton button) {
        m_CardItem.DeleteTexture(button.ButtonData);
        button.gameObject.SetActive(false);
        WeddingSignals.WiddingPhotoDeleteSingal.Dispatch();
    }

    public void SetButtonActive(bool active) {
        active = false;
        int index = 0;
        foreach (CardEditDeleteButton item in m_ButtonList)
        {
            bool tempBool = m_CardItem.GetTextureEnable(index);
            if (tempBool)
            {
                item.gameObject.SetActive(active);
            }
            else {
                item.gameObject.SetActive(false);
            }

            index++;
        }
    }

    public void SetNumberActive(int index, bool active) {
        m_NumberList[index].gameObject.SetActive(active);
    }

    public void SetNumber(int index,int number) {
        m_NumberList[index].Set(number);
    }

}

public class WGCardNumber : MonoBehaviour {
    [SerializeField]
    private Text m_Text;

    public void Set(int number) {
        m_Text.text = number.ToString();
    }
}
