/*
 * Base controller for scene managers. It keeps a list of dynamically added popups and two reusable
 * dialog popups. Escape closes the newest listed popup, else an open dialog, else asks to confirm
 * exit. Subclasses override isPopupClose, ExitPopup and Exit to change that chain.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class MySceneManager : MonoBehaviour
{
    public PopupActor popup2;
    public PopupActor popup1;

    public List<GameObject> m_popup_list = new List<GameObject>();

    void Awake()
    {
        Application.targetFrameRate = 30;
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (m_popup_list.Count != 0)
            {
                OffLastPopup();
            }
            else if (isPopupClose())
            {
                ExitPopup();
            }
        }
    }

    public void AddPopup(GameObject go)
    {
        m_popup_list.Add(go);
    }

    /// <summary>
    /// Takes the newest entry. Destroyed entries compare equal to null and are removed, then the
    /// method retries. A live popup leaves the list at once and is destroyed only after its closing
    /// animation ends. An empty list falls through to the dialog check and exit prompt.
    /// </summary>
    public void OffLastPopup()
    {
        if (m_popup_list.Count == 0)
        {
            if (isPopupClose())
            {
                ExitPopup();
            }
            return;
        }
        GameObject go = m_popup_list[m_popup_list.Count - 1];
        if (go == null)
        {
            m_popup_list.Remove(go);
            OffLastPopup();
        }
        else
        {
            go.GetComponent<PopupEffScaleAni>().Off(() => {
                Destroy(go);
            });
            m_popup_list.Remove(go);
        }
    }

    /// <summary>
    /// popup1 is checked before popup2; closing one returns false, and true means neither was open.
    /// </summary>
    public virtual bool isPopupClose()
    {
        if (popup1.gameObject.activeSelf)
        {
            popup1.onCancelPressed();
            return false;
        }
        else if (popup2.gameObject.activeSelf)
        {
            popup2.onCancelPressed();
            return false;
        }

        return true;
    }

    public void ShowPopup1(string title, string content, UnityAction onOkAction = null)
    {
        popup1.setTitle(title);
        popup1.setContent(content);
        popup1.On(onOkAction);
    }

    public void ShowPopup2(string title, string content, UnityAction onOkAction = null, UnityAction onCancelAction = null)
    {
        popup2.setTitle(title);
        popup2.setContent(content);
        popup2.On(onOkAction, onCancelAction);
    }

    /// <summary>
    /// popup2 doubles as the exit confirmation with Exit as its OK action, so an override of Exit
    /// decides where confirming leads.
    /// </summary>
    public virtual void ExitPopup()
    {
        popup2.setTitle(Lang.Instance.getValue("BtnExitGame"));
        popup2.setContent(Lang.Instance.getValue("ExitGame"));
        popup2.On(Exit);
    }

    public virtual void Exit()
    {
        Application.Quit();
    }

    public void ErrorPopup(string str)
    {
        ShowPopup1(Lang.Instance.getValue("Error"), str);
    }
}
