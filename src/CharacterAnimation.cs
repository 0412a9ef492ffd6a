/*
 * Cycles the sprites of an Image on a loop, starting when the component is enabled. It shows each
 * frame for frameDelay seconds and pauses an extra loopDelay after the last frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CharacterAnimation : MonoBehaviour
{
    public Image image;
    public Sprite[] sprites;

    [Range(0f, 5f)] public float loopDelay;
    [Range(0f, 1f)] public float frameDelay;

    void OnEnable ()
    {
        StartCoroutine(showingJob());
    }

    IEnumerator showingJob()
    {
        // At least one sprite is required, because index 0 is read before the loop starts.
        image.sprite = sprites [0];

        float startTime = Time.time;
        int currentFrame = 0;
        int maxFrame = sprites.Length;

        while(true)
        {
            yield return new WaitForSeconds (frameDelay);

            currentFrame = (currentFrame + 1) % maxFrame;
            image.sprite = sprites [currentFrame];
            // The extra pause starts once the last frame is shown. With 4 sprites the order is 0,
            // 1, 2, 3, a longer hold, then 0 again.
            if (currentFrame == maxFrame - 1) {
                yield return new WaitForSeconds (loopDelay);
            }
        }
    }
}
