/*
 * Flips an Image through sprites at fps frames per second when PlayAnimation is called. It also
 * replays imageAnim's Fire state on each frame when an animator is set. onClose hides the object
 * and, while the tutorial is active, advances the guide first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SpriteAnimation : MonoBehaviour {
    public int fps;
    public Image Image;

    public Sprite[] sprites;
    public Animator imageAnim;

    private int frameIndex;

    void Start()
    {
    }

    public void onClose()
    {
        if (GameData.Instance.isNoviceGuide == 1)
        {
            NoviceGuide.Instance.SetStep();
        }
        gameObject.SetActive(false);
    }

    public void PlayAnimation()
    {
        StartCoroutine(PlayAnimationOnce());
    }

    IEnumerator PlayAnimationOnce()
    {
        if (sprites.Length > 0)
        {
            foreach (Sprite sprite in sprites)
            {
                if (imageAnim != null)
                {
                    imageAnim.Play("Fire");
                }
                Image.sprite = sprite;
                // For example, fps 20 holds each sprite for 0.05 seconds, so 10 sprites play in
                // half a second.
                yield return new WaitForSeconds(1f / fps);
            }
        }
    }

    IEnumerator PlayaAnimationWithFps(int framepersSecond)
    {
        if (sprites.Length > 0)
        {
            foreach (Sprite sprite in sprites)
            {
                Image.sprite = sprite;
                yield return new WaitForSeconds(1f / framepersSecond);
            }
        }
        gameObject.SetActive(false);
    }

}
