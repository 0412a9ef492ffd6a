/*
 * Controls the lottery scene. It shows the tutorial on first run and records that, and sets the
 * player's name once. The money label refreshes every frame. Escape goes through a popup chain
 * where the number-gathering panel closes before popup1 and popup2, and Exit returns to the Lobby
 * scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LottoryManager : MySceneManager
{
    public Panel_Ingame_Tutorial m_tutorial;
    public NumberGather m_gather;
    public Text m_userName;
    public Text m_userMoney;
    void Start()
    {
        
        Application.targetFrameRate = 30;
        if (CFG.isLottoryFirstRun)
        {
            ShowTutorial();
            PlayerPrefs.SetInt(PREF.isLottoryFirstRun, 1);
            CFG.isLottoryFirstRun = false;
        }
        m_userName.text = USER.MyInfo.name;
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
        // Refreshed every frame so balance changes from server replies appear without extra calls;
        // N0 adds group separators, e.g. 1234567 as "1,234,567" in cultures that use commas.
        m_userMoney.text = string.Format("{0:N0}", USER.MyInfo.money);
    }

    public override void Exit()
    {
        SceneManager.LoadScene("Lobby");
    }

    public void ShowTutorial()
    {
        m_tutorial.gameObject.SetActive(true);
    }

    /// <summary>
    /// Closes the first open overlay and returns false; true lets Escape fall through to the exit
    /// prompt.
    /// </summary>
    public override bool isPopupClose()
    {
        if (m_gather.gameObject.activeSelf)
        {
            m_gather.Close();
            return false;
        }
        else if (popup1.gameObject.activeSelf)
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

    public void ShowNumberGather()
    {
        GameObject obj = GameObject.Find("SEPlayer");
        if (obj != null)
        {
            SEPlayer seObj = obj.GetComponent<SEPlayer>();
            seObj.play((int)SFX.Notice);

        }
        m_gather.On();
    }
}
