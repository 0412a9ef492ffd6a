/*
 * Makes a button's image pulse brighter while it is on and restores the original colour whenever
 * SetOn is called. SetInteractable toggles the Button on the same object.
 */
using UnityEngine.UI;
using UnityEngine;

public class OddEvenButton : MonoBehaviour
{
    private const float SPEED = 0.5f;
    private Image image;
    private Color originalColor;
    /// <summary>
    /// Brightness step
    /// </summary>
    private float rgb;

    private bool isOn;

    private float variation = 0.5f;

    void Start()
    {
        image = this.GetComponent<Image>();
        originalColor = image.color;
    }

    void Update()
    {
        if (isOn)
        {
            SetColor();
        }
    }

    /// <summary>
    /// The colour is reset only once Start has cached the image. rgb is kept, so a later pulse
    /// resumes from the last brightness offset.
    /// </summary>
    public void SetOn(bool on)
    {
        if (image != null)
        {
            image.color = originalColor;
        }

        this.isOn = on;
    }

    private void SetColor()
    {
        // Reverses direction at the bounds, so the added brightness sweeps between about 0 and
        // 0.3, taking 0.6 seconds each way at 0.5 per second.
        if (rgb <= 0)
        {
            variation = 0.5f;
        }
        else if (rgb >= 0.3f)
        {
            variation = -0.5f;
        }

        rgb += variation * Time.deltaTime;

        image.color = new Color(rgb, rgb, rgb) + originalColor;
    }

    public void SetInteractable(bool on)
    {
        Button b = this.GetComponent<Button>();
        b.interactable = on;

    }

}
