/*
 * Runs the title screen. Awake loads preferences and the language table. Start caps the frame rate
 * at 30 and keeps the screen awake. The button handlers swap between the main and register panels
 * or load the Lobby scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TitleManager : MySceneManager {

	public GameObject m_panelMain;
	public GameObject m_panelRegister; // 회원가입 정보 입력 패널

	private void Awake()
	{
		PREF.Init ();
		Lang.Instance.ReadTable ();
	}

	private void Start()
	{
		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	public void OpenRegister()
	{
		m_panelMain.SetActive(false);
		m_panelRegister.SetActive(true);
	}

	public void CloseRegister()
	{
		m_panelMain.SetActive(true);
		m_panelRegister.SetActive(false);
	}

	public void Login(){
		SceneManager.LoadScene("Lobby");
		// This still runs after LoadScene, because a non-additive scene switch completes on a
		// later frame.
		Debug.Log ("fcm key : " + AndroidManager.instance.regId);
	}


}
