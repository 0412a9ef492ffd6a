/*
 * Shows a plain message string in a scrollable popup. On sets the text, activates the object,
 * resets the text box to 760 units high, and grows it when the measured text is taller. Closing
 * only runs the Off animation, which deactivates rather than destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Popup_Notice2 : MonoBehaviour {
    public Text m_textNotice;
    public ScrollRect scroll;

    public void On(string str)
    {
        m_textNotice.text = str;
        gameObject.SetActive(true);

        m_textNotice.rectTransform.sizeDelta = new Vector2(m_textNotice.rectTransform.sizeDelta.x, 760);
        float height = UTIL.GetTextHeight(m_textNotice);
        if(height > m_textNotice.gameObject.GetComponent<RectTransform>().rect.height)
        {
            m_textNotice.rectTransform.sizeDelta = new Vector2(m_textNotice.rectTransform.sizeDelta.x, height);
            StartCoroutine(SetScrollNormalizedPosition());
        }
    }

    IEnumerator SetScrollNormalizedPosition()
    {
        // Waits for the end of the frame so the resized content is laid out before the scroll
        // jumps to the top, where 1 is the top.
        yield return new WaitForEndOfFrame();
        scroll.verticalNormalizedPosition = 1f;
    }

    public void OnClickClose()
    {
        GameObject seplayer = GameObject.Find ("SEPlayer");
        if(seplayer != null)
            seplayer.GetComponent<SEPlayer> ().play (SEPlayer.BUTTON); // play sound

        GetComponent<PopupEffAni> ().Off (null);
    }
}
