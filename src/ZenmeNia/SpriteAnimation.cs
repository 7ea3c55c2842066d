/*
 * Play resets the clock and shows frame 0; each Update turns elapsed time into a frame index, and
 * SetFrame writes that sprite to the Image and the SpriteRenderer, whichever exist.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZenmeNia
{
    /// <summary>
    /// Flips through sprites on the object's Image or SpriteRenderer at a frame rate. Without loop it
    /// stops on the last frame; playCount counts the finished passes.
    /// </summary>
    public class SpriteAnimation : MonoBehaviour
    {
        public Sprite[] sprites = new Sprite[0];
        public float frameRate = 12f;
        public bool loop = true;
        public int playCount;

        public bool IsPlaying { get; private set; }
        private float _time;

        public void Play()
        {
            IsPlaying = true;
            _time = 0f;
            SetFrame(0);
        }

        private void Update()
        {
            if (!IsPlaying || sprites.Length == 0) return;
            _time += Time.deltaTime;
            // At 12 fps, 0.2 s gives (int)2.4, which is frame 2.
            int frame = (int)(_time * frameRate);
            if (frame >= sprites.Length)
            {
                playCount++;
                if (!loop)
                {
                    // Holds the last frame, because the overshooting index would be out of range.
                    SetFrame(sprites.Length - 1);
                    IsPlaying = false;
                    return;
                }
                // Takes off one pass's length rather than zeroing, so leftover time carries over:
                // with 4 sprites at 12 fps, _time 0.35 becomes about 0.017 and frame 4 wraps to 0.
                _time -= sprites.Length / frameRate;
                frame %= sprites.Length;
            }
            SetFrame(frame);
        }

        private void SetFrame(int frame)
        {
            if (sprites.Length == 0) return;
            Image image = GetComponent<Image>();
            if (image != null) image.sprite = sprites[frame];
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer != null) spriteRenderer.sprite = sprites[frame];
        }
    }
}
