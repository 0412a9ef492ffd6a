/*
 * Shows one notice record in a scrollable popup and lets the player hide it. Bind stores the
 * record and fills the text, growing the text box to fit and scrolling to the top. The skip toggle
 * writes or deletes a per-notice PlayerPrefs key, and closing plays the Off animation, whose
 * callback destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup_Notice : MonoBehaviour {
    public Text noticeText;
    public GameObject loadingText;
    public Toggle noticeSkipButton;
    public ScrollRect scroll;

    noticeInfo info;

    public void OnClickClose()
    {
        GameObject seplayer = GameObject.Find ("SEPlayer");
        if(seplayer != null)
            seplayer.GetComponent<SEPlayer> ().play (SEPlayer.BUTTON); // play sound

        GetComponent<PopupEffAni> ().Off (() => {
            Destroy(gameObject);
        });
    }
    public void OnDontShowClick(bool dontshow)
    {

        // One key per notice index; it stores the date as yyyyMMdd.
        string key = "NoticeSkip" + info.index;
        if (dontshow)
        {
            // The yyyyMMdd string parses to an eight-digit number, which fits in an int.
            PlayerPrefs.SetInt(key, int.Parse(System.DateTime.Today.ToString("yyyyMMdd")));
            PlayerPrefs.Save();
        }
        else
        {
            PlayerPrefs.DeleteKey(key);
            PlayerPrefs.Save();
        }
    }
    public void Bind(noticeInfo info)
    {
        this.info = info;
        startShow();
    }

    public void startShow()
    {
        // The toggle is reset to off each time a notice is shown.
        noticeSkipButton.isOn = false;
        if(noticeText == null)
        {
            return;
        }
        noticeText.text = info.notice;
        float height = UTIL.GetTextHeight(noticeText);
        // The text rect only grows, never shrinks, so short notices keep the height set on the
        // object.
        if(height > noticeText.gameObject.GetComponent<RectTransform>().rect.height)
        {
            noticeText.rectTransform.sizeDelta = new Vector2(noticeText.rectTransform.sizeDelta.x, height);
            scroll.verticalNormalizedPosition = 1f;
        }
        loadingText.SetActive(false);
    }
}
