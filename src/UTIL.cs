/*
 * UI helpers. One measures how tall a Text's content is at its current width. The other creates a
 * popup under the scene's Canvas and registers it with the scene manager.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UTIL
{
    public static float GetTextHeight(Text text)
    {
        GUIStyle gUIStyle = new GUIStyle()
        {
            font = text.font,
            fontStyle = text.fontStyle,
            fontSize = text.fontSize,
            alignment = text.alignment,
            wordWrap = true
        };

        // Uses an IMGUI style with word wrap, copying the Text's font settings, to compute the
        // height at the rect's width.
        return gUIStyle.CalcHeight(new GUIContent(text.text), text.rectTransform.rect.width);
    }

    public static GameObject AddPopup(MySceneManager manager, GameObject popup)
    {
        GameObject child = GameObject.Instantiate(popup);
        // Requires an object named Canvas. GameObject.Find returns null when there is none, and
        // reading transform from null throws.
        Transform parent = GameObject.Find("Canvas").transform;
        child.transform.SetParent(parent);
        child.transform.localScale = Vector3.one; // (스케일 초기화)
        child.transform.localPosition = Vector3.zero;    // (좌표 초기화)
        RectTransform trect = child.GetComponent<RectTransform>();
        // Zero sizeDelta makes the rect exactly its anchor area, so with stretched anchors the
        // popup fills the canvas.
        trect.sizeDelta = new Vector2(0, 0); // (스케일 초기화)

        manager.AddPopup(child);

        return child;
    }
}
