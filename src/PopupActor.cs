using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Shared dialog with a title, a text and OK (and cancel) buttons. Either button closes it, through
/// its PopupEffAni when it has one, and then runs that button's action.
/// </summary>
public class PopupActor : MonoBehaviour
{
    public Text m_title;
    public Text m_content;

    private UnityAction m_onOk;
    private UnityAction m_onCancel;

    public void setTitle(string title)
    {
        m_title.text = title;
    }

    public void setContent(string content)
    {
        m_content.text = content;
    }

    public void On(UnityAction onOk, UnityAction onCancel = null)
    {
        m_onOk = onOk;
        m_onCancel = onCancel;

        // A dialog still closing is opened again through its PopupEffAni.
        PopupEffAni ani = GetComponent<PopupEffAni>();
        if (ani != null && gameObject.activeSelf)
            ani.On();
        else
            gameObject.SetActive(true);
    }

    public void onOkPressed()
    {
        Close(m_onOk);
    }

    public void onCancelPressed()
    {
        Close(m_onCancel);
    }

    private void Close(UnityAction action)
    {
        m_onOk = null;
        m_onCancel = null;

        PopupEffAni ani = GetComponent<PopupEffAni>();
        if (ani != null)
            ani.Off(null);
        else
            gameObject.SetActive(false);

        if (action != null)
            action();
    }
}
