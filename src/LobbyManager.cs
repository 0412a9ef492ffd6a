/*
 * Controls the lobby scene. On start it fetches notices and adds a popup for each one not skipped.
 * Buttons play a sound and load a game scene or the Title scene. The Open methods switch panels so
 * only the requested one of the six stays active. Escape is overridden so the second notice popup
 * closes first, and away from the main panel Escape returns there before any exit prompt.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LobbyManager : MySceneManager
{
    public GameObject m_panelMain;
    public GameObject m_panelSetting;
    public GameObject m_panelGameInfo;
    public GameObject m_panelNotice;
    public GameObject m_panelShop;
    public GameObject m_panelBetList;

    public GameObject m_popup_notice;
    public Popup_Notice2 m_popup_notice2;

    void Start()
    {
        Application.targetFrameRate = 30;
        // A failed notice request is ignored and no popup appears.
        WebProtocolManager.Instance.Notice((isSuccess, result) =>
        {
            if (!isSuccess)
            {
            }
            else
            {
                SERVERDATA.Notice.Deserealize(result);
                // Walks from the last notice to the first, so the first notice in the list is the
                // last popup added.
                for(int i = SERVERDATA.Notice.list.Count - 1; i >= 0; i--)
                {
                    // The key is per notice index, e.g. index 12 gives "NoticeSkip12"; an unset
                    // key reads as -1 and never matches the yyyyMMdd integer.
                    string key = "NoticeSkip"+ SERVERDATA.Notice.list[i].index;

                    // A notice is hidden only when its skip key holds today's date and its status
                    // is not 1. Status-1 notices always show.
                    if (!(PlayerPrefs.GetInt(key, -1) == int.Parse(DateTime.Today.ToString("yyyyMMdd")) && !(SERVERDATA.Notice.list[i].status == 1)))
                    {
                        Popup_Notice popup = UTIL.AddPopup(this, m_popup_notice).GetComponent<Popup_Notice>();
                        popup.Bind(SERVERDATA.Notice.list[i]);
                    }
                }
                
            }
        });
    }

    //****************게임 시작****************//
    // 래더 게임 시작

    public void LadderStart()
    {
        GameObject obj = GameObject.Find("SEPlayer");
        if (obj != null)
        {
            SEPlayer seObj = obj.GetComponent<SEPlayer>();
            seObj.play((int)SFX.BtnSound);
        }

        SceneManager.LoadScene("Ingame");
    }

    // 파워볼 게임 시작
    public void LotteryStart()
    {
        GameObject obj = GameObject.Find("SEPlayer");
        if (obj != null)
        {
            SEPlayer seObj = obj.GetComponent<SEPlayer>();
            seObj.play((int)SFX.BtnSound);
        }

        SceneManager.LoadScene("lottery");
    }

    //스피드키노
    public void RacingStart()
    {
        GameObject obj = GameObject.Find("SEPlayer");
        if (obj != null)
        {
            SEPlayer seObj = obj.GetComponent<SEPlayer>();
            seObj.play((int)SFX.BtnSound);
        }

        SceneManager.LoadScene("Racing");
    }

    // 로그아우셔
    public void LogOut()
    {
        GameObject obj = GameObject.Find("SEPlayer");
        if (obj != null)
        {
            SEPlayer seObj = obj.GetComponent<SEPlayer>();
            seObj.play((int)SFX.BtnSound);
        }

        SceneManager.LoadScene("Title");
    }

    //****************생상 주요 메소드****************//
    private void CloseAllPanel()
    {
        GameObject obj = GameObject.Find("SEPlayer");
        if (obj != null)
        {
            SEPlayer seObj = obj.GetComponent<SEPlayer>();
            seObj.play(SEPlayer.SLIP);

        }

        m_panelMain.SetActive(false);
        m_panelSetting.SetActive(false);
        m_panelGameInfo.SetActive(false);
        m_panelNotice.SetActive(false);
        m_panelShop.SetActive(false);
        m_panelBetList.SetActive(false);
    }

    public void OpenMain()
    {
        CloseAllPanel();
        m_panelMain.SetActive(true);
    }

    public void OpenSetting()
    {
        CloseAllPanel();
        m_panelSetting.SetActive(true);
    }

    public void OpenGameInfo()
    {
        CloseAllPanel();
        m_panelGameInfo.SetActive(true);
    }

    public void OpenNotice()
    {
        CloseAllPanel();
        m_panelNotice.SetActive(true);
    }

    public void OpenShop()
    {
        CloseAllPanel();
        m_panelShop.SetActive(true);
    }

    public void OpenBetList()
    {
        CloseAllPanel();
        m_panelBetList.SetActive(true);

    }

    /// <summary>
    /// Checks the second notice popup, then popup1, then popup2; the first open one is asked to
    /// close and false is returned, while true lets Escape go on to ExitPopup.
    /// </summary>
    public override bool isPopupClose()
    {
        if (m_popup_notice2.gameObject.activeSelf)
        {
            m_popup_notice2.OnClickClose();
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

    /// <summary>
    /// From a sub-panel Escape goes back to the main panel; only from the main panel does the base
    /// exit prompt appear.
    /// </summary>
    public override void ExitPopup()
    {
        if (!m_panelMain.activeInHierarchy)
        {
            OpenMain();
            return;
        }
        base.ExitPopup();
    }

    /// <summary>
    /// Plays the notice sound if an SEPlayer object exists, then shows the text in the second
    /// notice popup.
    /// </summary>
    public void ShowNoticePopup2(string notice)
    {
        GameObject obj = GameObject.Find("SEPlayer");
        if (obj != null)
        {
            SEPlayer seObj = obj.GetComponent<SEPlayer>();
            seObj.play((int)SFX.Notice);

        }

        m_popup_notice2.On(notice);
    }
}
