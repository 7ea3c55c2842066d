/*
 * Shows one rock-paper-scissors hand icon. Show pops the panel in with the icon hidden. PlayRandom
 * cycles the sprites and stops on the requested type. Hide shrinks the panel and then deactivates
 * it. Sprite arrays are indexed by GetIndex.
 */
using ZenmeNia;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.WeddingGame
{
    public class WGGPlayButton : MonoBehaviour
    {
        [SerializeField]
        private Image m_Icon = null;
        [SerializeField]
        private Transform m_End = null;
        [SerializeField]
        private Sprite[] m_SpriteArray = null;
        [SerializeField]
        private Sprite[] m_DarkArray = null;

        public void SetSprite(WGGuessingType type)
        {
            m_Icon.sprite = m_SpriteArray[type.GetIndex()];
        }

        public void Move(Transform start)
        {
            transform.position = start.position;
            // Jumps to the start transform and slides to m_End over 0.3 s.
            LeanTween.move(gameObject, m_End.position, 0.3f).setEaseInSine();
        }

        public IEnumerator PlayRandom(WGGuessingType type)
        {
            Debug.LogError(type);
            SetIconEnable(true);
            CocoAudio.PlayOnTarget(gameObject, "Sfx/Minigames/Rock Paper Sccisors/rock_paper_sccisors_random-0.7", true);
            // Chooses the cycle length so the last frame lands on the target. With Paper (index 2)
            // and a roll of 4, the count is 4*3+2+1 = 15, the last i is 14, and 14 % 3 = 2.
            int randomCount = UnityEngine.Random.Range(4, 6) * 3 + type.GetIndex() + 1;
            for (int i = 0; i < randomCount; i++)
            {
                int index = i % 3;
                m_Icon.sprite = m_SpriteArray[index];
                yield return new WaitForSeconds(0.1f);
            }
            CocoAudio.StopOnTarget(gameObject);
        }

        public void SetIconEnable(bool enable)
        {
            m_Icon.gameObject.SetActive(enable);
        }

        public void Show()
        {
            SetIconEnable(false);
            gameObject.SetActive(true);
            transform.localScale = Vector3.one * 0.8f;
            LeanTween.scale(gameObject, Vector3.one, 0.3f).setEaseInOutBack();
        }

        public void Hide()
        {
            // Scale is reset after shrinking so the object is restored at full size.
            LeanTween.scale(gameObject, Vector3.one * 0.3f, 0.2f).setEaseInSine().setOnComplete(() =>
            {
                transform.localScale = Vector3.one;
                gameObject.SetActive(false);
            });
        }
    }
}
