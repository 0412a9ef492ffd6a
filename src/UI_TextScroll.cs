/*
 * Scrolls a single-line Text leftward across scrollRange at 100 units per second. Once the text
 * has moved fully past the range plus 50 units, the next message is taken from
 * SERVERDATA.ScrollNotice and restarted on the right. An empty message asks WebProtocolManager to
 * fetch more.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TextScroll : MonoBehaviour {
    public RectTransform scrollRange;
    float canvasWidth;
    Text text;
    float width;
    float pos;

    void Start()
    {
        canvasWidth = scrollRange.rect.width;
        text = GetComponent<Text>();
        width = GetTextWidth();

        text.rectTransform.sizeDelta = new Vector2(width, text.rectTransform.sizeDelta.y);
    }

    void Update()
    {
        text.rectTransform.localPosition = new Vector3(text.rectTransform.localPosition.x - 100 * Time.deltaTime, text.rectTransform.localPosition.y, text.rectTransform.localPosition.z);

        // With text width 300 and range width 600, the reset happens once x reaches -(900)/2 - 50
        // = -500.
        if (text.rectTransform.localPosition.x <= -(width + canvasWidth)/2 - 50f)
        {
            string notice = SERVERDATA.ScrollNotice.GetMessage();
            SetText(notice);

            if (notice.Equals(string.Empty) && WebProtocolManager.Instance != null)
            {
                WebProtocolManager.Instance.GetScrollNotice();
            }
        }
    }

    float GetTextWidth()
    {
        // GUIStyle.CalcSize measures the string with the Text's font, style and size, giving its
        // unwrapped width.
        GUIStyle gs = new GUIStyle();
        gs.font = text.font;
        gs.fontStyle = text.fontStyle;
        gs.fontSize = text.fontSize;
        return gs.CalcSize(new GUIContent(text.text)).x;
    }

    public void SetText(string str)
    {
        text.text = str;
        width = GetTextWidth();
        text.rectTransform.sizeDelta = new Vector2(width, text.rectTransform.sizeDelta.y);
        // The start x, 450 in that example, mirrors the exit point without the 50-unit margin.
        text.rectTransform.localPosition = new Vector3((width + canvasWidth) / 2, text.rectTransform.localPosition.y, text.rectTransform.localPosition.z);
    }
}
