/*
 * Controls the ladder-game scene. On first run it shows the tutorial and records that in
 * PlayerPrefs and CFG. Escape first advances an open tutorial, then falls back to the popup chain.
 * Leaving resets the stored record and loads the Lobby scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IngameManager : MySceneManager
{
    public Panel_Ingame_Tutorial m_tutorial;
    void Start()
    {
        
        Application.targetFrameRate = 30;

        if (CFG.isLadderFirstRun)
        {
            ShowTutorial();
            PlayerPrefs.SetInt(PREF.isLadderFirstRun, 1);
            CFG.isLadderFirstRun = false;
        }
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // While the tutorial is showing, Escape steps it forward instead of closing popups.
            if(m_tutorial.gameObject.activeSelf)
            {
                m_tutorial.NextTutorial();
            }
            else {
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
    }

    public override void Exit()
    {
        SERVERDATA.Record.Init();
        SceneManager.LoadScene("Lobby");
    }

    public void ShowTutorial()
    {
        m_tutorial.gameObject.SetActive(true);
    }
}
