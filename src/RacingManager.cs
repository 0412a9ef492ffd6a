/*
 * Controls the racing scene: shows the tutorial on first run and records that, and on exit loads
 * the Lobby scene and resets the stored racing record.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RacingManager : MySceneManager
{
    public Panel_Ingame_Tutorial m_tutorial;
    void Start()
    {
        Application.targetFrameRate = 30;
        if (CFG.isRacingFirstRun)
        {
            ShowTutorial();
            PlayerPrefs.SetInt(PREF.isRacingFirstRun, 1);
            CFG.isRacingFirstRun = false;
        }
    }

    public override void Exit()
    {
        SceneManager.LoadScene("Lobby");
        SERVERDATA.RacingRecord.Init(); 
    }
    public void ShowTutorial()
    {
        m_tutorial.gameObject.SetActive(true);
    }
}
