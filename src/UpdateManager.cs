/*
 * Holds the player at startup until two server checks finish: first a maintenance query, then a
 * version query. Each is a POST whose JSON reply decides which panel is shown. A passed
 * maintenance check sets isPassInspect, so a retry goes straight to the version check. The version
 * check runs under a 10 second Invoke timeout that the coroutine cancels once its reply arrives.
 * If the timeout fires first, all coroutines stop and the error panel is shown. Passing both
 * checks hides the whole version-check panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;

public class UpdateManager : MonoBehaviour {

	public bool On = false;

	public GameObject panel_VersionCheck;
	public GameObject panel_checking;
	public GameObject panel_update;
	public GameObject panel_error;
	public GameObject panel_Inspect;
	public Text Text_Inspect;

	// 실제 출시될 때 바뀔 값
	public const int currentVersion = 9;

	private string versionCheckUrl = WebProtocolManager.WEB_URL +"Game/version/last_version";
	private string updateUrl = string.Empty;
	private string inspectUrl = WebProtocolManager.WEB_URL +"Game/check_up/get_data";
	private bool isPassInspect = false;

	void Start () {
		if (Application.platform == RuntimePlatform.Android) 
		{
			On = true;
		} 
		else 
		{
			On = false;
		}	
		On = true;
		if(On)
	    StartCoroutine(startinspectCheck());
		else
			OnVersionCheckPassed ();
	}

	IEnumerator startinspectCheck()
	{
		panel_Inspect.SetActive (false);
		panel_VersionCheck.SetActive (true);
		panel_checking.SetActive (true);
		panel_update.SetActive (false);
		panel_error.SetActive (false);

		if(!string.IsNullOrEmpty(inspectUrl)){
			Dictionary<string, string> text_headers = new Dictionary<string, string>();
			text_headers.Add("Content-Type", "text/plain");
			
			// A one-space body makes WWW send a POST instead of a GET.
			byte[] sending = System.Text.Encoding.UTF8.GetBytes(" ");
			
			WWW req = new WWW(inspectUrl, sending, text_headers);
			yield return req;
			yield return new WaitForSeconds(1.0f);

			if(!string.IsNullOrEmpty(req.error))
			{
				Debug.Log("점검 정보를 받아오지 못함 + "+req.error);
				OnVersionCheckError();
			}
			else
			{
				string text = Encoding.UTF8.GetString(req.bytes);
				JSONNode root = JSON.Parse(text);
				
				Debug.Log("점검 정보 : " + text);

				if(root==null)
				{
					OnVersionCheckError();
				}
				else
				{
					string datetime = root["datetime"];
					string message = root["message"];
					// Status 0 means no maintenance and moves on to the version check. Any other
					// value shows the server message and stops here, and Retry repeats this
					// maintenance query.
					int status = (int)root["status"].AsLong;
					if(status == 0)
					{
						isPassInspect = true;
						VersionCheck();
					}
					else{
						Text_Inspect.text = message;
						panel_Inspect.SetActive(true);
					}
				}
			}
		}
		else
		{
			isPassInspect = true;
			VersionCheck();
		}
	}

	void VersionCheck()
	{
		startVersionCheckJob ();
	}

	void startVersionCheckJob()
	{
		// The timer starts before the request, and CheckUpdateJob cancels it only after the reply
		// plus its one-second wait. A reply slower than about nine seconds therefore ends on the
		// error panel.
		Invoke("NetTimeOutJob", 10.0f);

		// 인트로 끝나면 업데이트 확인
		StartCoroutine(CheckUpdateJob());
	}

	IEnumerator CheckUpdateJob()
	{
		panel_VersionCheck.SetActive (true);
		panel_checking.SetActive (true);
		panel_update.SetActive (false);
		panel_error.SetActive (false);

		int newVersion = 0;
		string uploadDatetime = string.Empty;
		int index =0;
		Dictionary<string, string> text_headers = new Dictionary<string, string>();
		text_headers.Add("Content-Type", "text/plain");
		
		byte[] sending = System.Text.Encoding.UTF8.GetBytes(" ");
		
		WWW req = new WWW(versionCheckUrl, sending, text_headers);
		yield return req;    
		yield return new WaitForSeconds(1.0f);

		CancelInvoke("NetTimeOutJob");

		if(!string.IsNullOrEmpty(req.error))
		{
			OnVersionCheckError();
			yield break;
		}
		else
		{
			string text = Encoding.UTF8.GetString(req.bytes);

			if(string.IsNullOrEmpty(text))
			{
				OnVersionCheckError();
				yield break;
			}
			JSONNode root = JSON.Parse(text);
			Debug.Log("버전 정보 해석 : " + text);
			if(root==null)
			{
				OnVersionCheckError();
				yield break;
			}

			newVersion =  (int)root["version"].AsLong;
			updateUrl =  root["url"];
			
			index = (int)root["index"].AsLong;
			uploadDatetime = root["datetime"];
		}
		Debug.Log(newVersion + " / " + updateUrl+"////"+uploadDatetime);


		// An empty url counts as an error before the versions are compared. For example, version
		// 10 with an empty url shows the error panel, not the update panel.
		if(updateUrl.Length == 0)
		{
			OnVersionCheckError();
			yield break;
		}
		
		// Example: with currentVersion 9, a server version of 10 shows the update panel, while 9
		// or 8 passes.
		if(currentVersion < newVersion)
		{
			OnVersionCheckFailed();
		}
		else
		{
			OnVersionCheckPassed();
		}
	}

	public void NetTimeOutJob()
	{
		// Stops the pending request coroutine, so a late reply cannot switch panels after the
		// error is shown.
		StopAllCoroutines();
		OnVersionCheckError();
	}

	public void OnVersionCheckError()
	{
		// panel_VersionCheck stays active, so the error panel appears inside it.
		panel_checking.SetActive(false);
		panel_error.SetActive(true);
	}

	public void OnVersionCheckFailed()
	{
		panel_checking.SetActive(false);
		panel_error.SetActive(false);
		panel_update.SetActive(true);
	}

	public void OnVersionCheckPassed()
	{
		// 접속 성공!!
		panel_VersionCheck.SetActive (false);
	}


	public void OnClickRetry()
	{
		// Once maintenance has passed, a retry only repeats the version check, with a fresh
		// timeout.
		if (isPassInspect) {
			startVersionCheckJob ();
		} else {
			StartCoroutine(startinspectCheck());
		}
	}

	public void OnClickExit()
	{
		Application.Quit();
	}

	public void OnClickUpdate()
	{
		// Opens the url taken from the latest version reply.
		Application.OpenURL(updateUrl);
	}
}
