/*
 * Client-side gateway between the game and its REST server. Each public method starts a coroutine
 * on the single persistent instance. That coroutine builds a JSON request from USER.MyInfo or its
 * arguments, encrypts it with AesBase64Wrapper for some endpoints, and posts it with a text/plain
 * header. It then waits through TimeOut and answers through a ResultDelegate with either the
 * server text or a localized message from Lang. Most jobs show the pleaseWait spinner while they
 * run, and a few update shared state (USER.MyInfo, SERVERDATA.ScrollNotice) instead of calling
 * back. Requests depend on Awake having set Instance and on Start having filled the header
 * dictionary.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Text;
using SimpleJSON;
using delme;

/// <summary>
/// Singleton MonoBehaviour; every request runs as a coroutine on this component, so the GameObject
/// must stay active for replies to arrive.
/// </summary>
public class WebProtocolManager : MonoBehaviour
{
	/// <summary>
	/// Callback used by every job that reports back. When isSuccess is false the string is a Lang
	/// message or a fixed text. When it is true the string is the server text (decrypted for some
	/// endpoints), or null for deposit and withdraw.
	/// </summary>
	public delegate void ResultDelegate(bool isSuccess, string result);
	/// <summary>
	/// Seconds TimeOut keeps polling an unfinished request before it stops waiting; the request
	/// itself is not cancelled here.
	/// </summary>
	private const float TIMEOUT = 5.0f;

    /// <summary>
    /// Base address for every endpoint below. The URL_* fields concatenate it once, during static
    /// initialization, so assigning a new value later does not change them.
    /// </summary>
    public static string WEB_URL = "http://game-rest.example/";

    /// <summary>
    /// Each URL_* field is a fixed path appended to WEB_URL and is used by exactly one job below.
    /// </summary>
    private static string URL_SIGNUP		= WEB_URL + "Game/user/signup";
	private static string URL_LOGIN 		= WEB_URL + "Game/user/login";
	private static string URL_NOTICE		= WEB_URL + "Adm/event/get_valid_notice";
	private static string URL_EDITINFO      = WEB_URL + "Game/user/update_info";
	private static string URL_HELPBANK		= WEB_URL + "Game/help/bank_info";
	private static string URL_INOUTLIST		= WEB_URL + "Game/event/in_out_list";
	private static string URL_DEPOSIT		= WEB_URL + "Game/event/in_call_money";
	private static string URL_WITHDRAW		= WEB_URL + "Game/event/out_call_money";
	private static string URL_MYINFO		= WEB_URL + "Game/info/myinfo";
	private static string URL_USERMONEYLOG		= WEB_URL + "Game/user_info/get_user_money_log";
	
	private static string URL_INGGAME 		= WEB_URL + "sadari/game/get_ing_game";
	private static string URL_LASTRESULT 	= WEB_URL + "sadari/game/get_last_result";
	private static string URL_GAMERESULT 	= WEB_URL + "sadari/game/get_game_result";
	private static string URL_TIME 		    = WEB_URL + "sadari/game/time";
	private static string URL_BATTING 		= WEB_URL + "sadari/game/set_user_batting";
	private static string URL_BATTINGINFO 	= WEB_URL + "sadari/game/get_batting_info";
	private static string URL_SECTIME 		= WEB_URL + "sadari/game/sec_time";
	private static string URL_RANK 		    = WEB_URL + "sadari/game/get_user_rank_info";

    private static string URL_SCROLL        = WEB_URL + "Game/scroll_notice/get_notice";

	private static string URL_LOTTERYBATTINGINFO = WEB_URL + "2DGame/info/get_batting_data";
	private static string URL_GETLOTTERYINFO = WEB_URL + "2DGame/info/get_stock";
	private static string URL_LOTTERYBETTING = WEB_URL + "2DGame/play/user_batting";
	private static string URL_GETLOTTERYBEFORENUMBER = WEB_URL + "2DGame/info/result";


	private static string URL_RACINGINGGAME 	= WEB_URL + "race/game/get_ing_game";
	private static string URL_RACINGLASTRESULT 	= WEB_URL + "race/game/get_last_result";
	private static string URL_RACINGGAMERESULT 	= WEB_URL + "race/game/get_game_result";
	private static string URL_RACINGBATTING 		= WEB_URL + "race/game/set_user_batting";
	private static string URL_RACINGBATTINGINFO 	= WEB_URL + "race/game/get_batting_info";
	private static string URL_RACINGRANK	 		    = WEB_URL + "race/game/get_user_rank_info";

	/// <summary>
	/// Headers sent with every POST. It stays empty until Start runs, so a request issued earlier
	/// carries no Content-Type from this dictionary.
	/// </summary>
	Dictionary<string, string> text_headers = new Dictionary<string, string>();
	/// <summary>
	/// Set by the first instance to run Awake; callers reach the manager through it.
	/// </summary>
	public static WebProtocolManager Instance;

	/// <summary>
	/// Optional spinner toggled by WaitOn and WaitOff; a null value simply disables the spinner.
	/// </summary>
	public WaitSpinner pleaseWait;

	/// <summary>
	/// Keeps the first instance, marks it to survive scene loads, and destroys the GameObject of
	/// any later copy, so only one manager issues requests.
	/// </summary>
	void Awake()
	{
		if( Instance == null )
		{
			Instance = this;
			DontDestroyOnLoad(this);
		}
		else if( Instance != this )
		{
			Destroy(gameObject);
			return;
		}
	}
	
	/// <summary>
	/// Start runs once per component, so the single Add cannot hit a duplicate key on this
	/// instance.
	/// </summary>
	void Start()
	{
		text_headers.Add("Content-Type", "text/plain");
	}

	IEnumerator TimeOut(WWW www, bool isMessage)
	{
		float timer = 0;
		bool failed = false;
		
		// The timer grows by Time.deltaTime after each check. With a 0.016 s frame, about 313
		// frames pass before timer exceeds 5.0 and the loop breaks.
		while( !www.isDone )
		{
			if( timer > TIMEOUT )
			{
				failed = true;
				break;
			}
			
			timer += Time.deltaTime;
			
			yield return new WaitForEndOfFrame();
		}

		if( failed && isMessage )
		{}
	}
	/// <summary>
	/// Shows the spinner if one is assigned. Calls are not counted, so when two jobs overlap, the
	/// first one to finish hides it for both.
	/// </summary>
	void WaitOn()
	{
		if (pleaseWait!=null)
		pleaseWait.On();
	}
	void WaitOff()
	{
		if (pleaseWait!=null)
		pleaseWait.Off();
	}
	/// <summary>
	/// Starts the sign-up request from the fields already stored in USER.MyInfo; the result arrives
	/// later through dele.
	/// </summary>
	public void SignUp(ResultDelegate dele)
	{
		StartCoroutine (SignUpJob(dele));
	}
	/// <summary>
	/// Sends the account fields encrypted, then maps the server's plain-text status code to a
	/// success flag and a Lang message.
	/// </summary>
	IEnumerator SignUpJob(ResultDelegate dele)
	{
		Debug.Log("SignUp");
		WaitOn();
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		node["password"] = USER.MyInfo.loginPw;
		node["manager_code"] = USER.MyInfo.manager_code;
		// SimpleJSON stores this number as the string "0", so it serializes quoted, like the two
		// login fields below.
		node["money"].AsInt = 0;
		node["b_info"] = USER.MyInfo.b_info;
		node["phone_nm"] = USER.MyInfo.phone;
		node["email"] = USER.MyInfo.email;
		node["nick_name"] = USER.MyInfo.name;
		node["login_en"].AsInt = 0;
		node["login_st"].AsInt = 0;
		// AndroidManager.instance must already exist here; its regId is sent as the push key.
		node["fcm_key"] = AndroidManager.instance.regId;
		node["datetime"] = string.Empty;
	
		Debug.Log("Send  : user_id " + USER.MyInfo.loginId);
		// The Replace turns every quoted "0" value into a bare 0, so money, login_en and login_st
		// reach the server as numbers before encryption.
		string encoding = AesBase64Wrapper.encrypt (node.ToString().Replace("\"0\"","0"));
		byte[] sending = Encoding.UTF8.GetBytes(encoding);
		
		// Passing post data makes WWW send a POST; the encrypted text goes as UTF-8 bytes.
		WWW www = new WWW(URL_SIGNUP, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		// Success needs both a finished request and no error, so a request still pending after
		// TimeOut falls to the else branch.
		if(www.isDone && www.error == null)
		{
			Debug.Log("SignUp result : " + www.text);
			// The reply is compared as plain text, not decrypted; "125" and any unlisted reply
			// share the failure message, and only "100" reports success.
			switch(www.text)
			{
			case "121": // USER_ID_DUPLICATION
				Debug.Log("USER_ID_DUPLICATION");
				dele(false, Lang.Instance.getValue("IDDuplicate"));
				break;
			case "122": // USER_NICKNAME_DUPLICATION
				Debug.Log("USER_NICKNAME_DUPLICATION");
				dele(false, Lang.Instance.getValue("NicknameDuplicate"));
				break;
			case "123": // USER_PHONENUMBER_DUPLICATION
				Debug.Log("USER_PHONENUMBER_DUPLICATION");
				dele(false, Lang.Instance.getValue("PhoneDuplicate"));
				break;
			case "124": // MANAGER_CODE_NOT_MATCHING
				Debug.Log("MANAGER_CODE_NOT_MATCHING");
				dele(false, Lang.Instance.getValue("NoMatchManagerCode"));
				break;
			case "125": // USER_SIGN_UP_FAIL
			default:
				Debug.Log("USER_SIGN_UP_FAIL");
				dele(false, Lang.Instance.getValue("SignUpFail"));
				break;
			case "100": // USER_SIGN_UP_SUCCESS
				Debug.Log("USER_SIGN_UP_SUCCESS");
				dele(true, Lang.Instance.getValue("Register"));
				break;
			}
		}
		else
		{
			Debug.Log("SignUp Fail");
			dele(false, Lang.Instance.getValue("NetworkError"));
			// Only failed requests are disposed here; successful ones are left to the garbage
			// collector.
			www.Dispose();
		}

		WaitOff();
	}

	/// <summary>
	/// Starts a login with USER.MyInfo.loginId and loginPw; the decrypted reply is handed to dele
	/// for the caller to parse.
	/// </summary>
	public void Login(ResultDelegate dele)
	{
		StartCoroutine(LoginJob(dele));
	}
	
	/// <summary>
	/// Sends user id, password and push key encrypted. On success it passes the decrypted reply
	/// text unchanged apart from quote unwrapping.
	/// </summary>
	IEnumerator LoginJob(ResultDelegate dele)
	{
		Debug.Log("Login");
		WaitOn();
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		node["password"] = USER.MyInfo.loginPw;
		node["fcm_key"] = AndroidManager.instance.regId;
		Debug.Log("Send  : user_id " + USER.MyInfo.loginId);
		
		string encoding = AesBase64Wrapper.encrypt (node.ToString());
		byte[] sending = Encoding.UTF8.GetBytes(encoding);
		
		WWW www = new WWW(URL_LOGIN, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );

		if(www.isDone && www.error == null)
		{
			// After decrypting, removes the quotes around embedded object text. For example
			// "info":"{...}" becomes "info":{...}, so nested objects parse as objects instead of
			// strings.
			string resText = AesBase64Wrapper.decrypt ( www.text).Replace("\"{","{").Replace("}\"","}");

			Debug.Log("Login result : " + resText);
			dele(true, resText);
		}
		else
		{
			Debug.Log("USER_LOGIN_FAIL : " + www.error);
			dele(false, Lang.Instance.getValue("LoginFail"));
			www.Dispose();
		}
		WaitOff();
	}
	
	public void Notice(ResultDelegate dele)
	{
		StartCoroutine(NoticeJob(dele));
	}
	
	/// <summary>
	/// Posts a one-space body to the notice endpoint and passes the raw reply text through without
	/// decryption.
	/// </summary>
	IEnumerator NoticeJob(ResultDelegate dele)
	{
		Debug.Log("Notice");
		WaitOn();
		// A one-character body keeps this a POST with data; the server gets no parameters.
		byte[] sending = Encoding.UTF8.GetBytes(" ");
		
		WWW www = new WWW(URL_NOTICE, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("Notice success");
			dele(true, www.text);
		}
		else
		{
			Debug.Log("Notice fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}

		WaitOff();
	}

	/// <summary>
	/// Starts an account update from a ChangeUserInfo; which fields matter is decided by its
	/// update_info value on the server.
	/// </summary>
	public void EditInfo(ResultDelegate dele, ChangeUserInfo info)
	{
		StartCoroutine(EditInfoJob(dele, info));
	}
	
	/// <summary>
	/// Sends the update encrypted. The reply "123" is the only text treated as failure, and any
	/// other reply is passed to dele as success.
	/// </summary>
	IEnumerator EditInfoJob(ResultDelegate dele, ChangeUserInfo info)
	{
		Debug.Log("EditInfo");
		WaitOn();
		JSONNode node = new JSONClass();
		node["update_info"] = info.update_info;
		node["user_id"] = info.user_id;
		node["now_password"] = info.now_password;
		node["new_password"] = info.new_password;
		node["b_info"] = info.b_info;
		node["hp_num"] = info.hp_num;

		Debug.Log("Send  : user_id " + info.user_id);

		string encoding = AesBase64Wrapper.encrypt (node.ToString());
		byte[] sending = Encoding.UTF8.GetBytes(encoding);
		
		WWW www = new WWW(URL_EDITINFO, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );

		if(www.isDone && www.error == null)
		{
			Debug.Log("EditInfo success : " + www.text);
			// Compared before any decryption, matching the plain status codes used by SignUpJob.
			if(www.text == "123")
            {
				Debug.Log("USER_PHONENUMBER_DUPLICATION");
				dele(false, Lang.Instance.getValue("PhoneDuplicate")); //"123"//전화기번호 중복
            }
            else
            {
                Debug.Log("USER_SIGN_UP_SUCCESS");
                dele(true, www.text);
            }
		}
		else
		{
			Debug.Log("EditInfo fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}
	
	public void HelpBankInfo(ResultDelegate dele)
	{
		StartCoroutine(HelpBankInfoJob(dele));
	}
	
	/// <summary>
	/// Posts a one-space body and passes the bank-help reply through as plain text.
	/// </summary>
	IEnumerator HelpBankInfoJob(ResultDelegate dele)
	{
		Debug.Log("HelpBankInfo");
		WaitOn();
		byte[] sending = Encoding.UTF8.GetBytes(" ");
		
		WWW www = new WWW(URL_HELPBANK, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("HelpBankInfo success : " + www.text);
			dele(true, www.text);
			
		}
		else
		{
			Debug.Log("HelpBankInfo fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}

	/// <summary>
	/// Starts a paged request for the current user's in/out list starting at offset.
	/// </summary>
	public void BreakdownList(ResultDelegate dele, int offset)
	{
		StartCoroutine(BreakdownListJob(dele, offset));
	}
	
	/// <summary>
	/// Encrypts the request and decrypts the reply, unwrapping embedded objects as LoginJob does.
	/// On failure it reports BreakdownError, not NetworkError.
	/// </summary>
	IEnumerator BreakdownListJob(ResultDelegate dele, int offset)
	{
		Debug.Log("BreakdownList");
		WaitOn();
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		node["offset"].AsInt = offset;
		Debug.Log("Send  : " + node.ToString());
		// Unquotes the offset. For offset 20, "offset":"20" becomes "offset":20 before encryption.
		string encoding = AesBase64Wrapper.encrypt (node.ToString().Replace("\""+offset+"\"", offset.ToString()));
		byte[] sending = Encoding.UTF8.GetBytes (encoding);
		
		WWW www = new WWW(URL_INOUTLIST, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		Debug.Log("BreakdownList recevie");
		if(www.isDone && www.error == null)
		{
			string resText = AesBase64Wrapper.decrypt ( www.text).Replace("\"{","{").Replace("}\"","}");
			Debug.Log("BreakdownList result : " + resText);
			dele(true, resText);
		}
		else
		{
			Debug.Log("BreakdownList fail : " + www.error);
			dele(false, Lang.Instance.getValue("BreakdownError"));
			www.Dispose();
		}
		WaitOff();
	}
	/// <summary>
	/// Starts a deposit request for coin, given as text, with a free-form info string.
	/// </summary>
	public void CallDeposit(ResultDelegate dele, string coin, string info)
	{
		StartCoroutine(CallDepositJob(dele, coin, info));
	}
	/// <summary>
	/// Public, so callers may also run it directly as a coroutine. A successful POST reports true
	/// with a null result string, whatever the reply body says.
	/// </summary>
	public IEnumerator CallDepositJob(ResultDelegate dele, string coin, string info)
	{
		Debug.Log("CallDeposit");
		WaitOn();
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		node["money"] = coin;
		node["info"] = info;
		Debug.Log("Send  : " + node.ToString());
		// coin is already a string, so removing its quotes sends it as a bare JSON value; "5000"
		// becomes "money":5000.
		string encoding = AesBase64Wrapper.encrypt (node.ToString().Replace("\""+coin+"\"", coin));
		byte[] sending = Encoding.UTF8.GetBytes (encoding);

		WWW www = new WWW(URL_DEPOSIT, sending, text_headers);
		
		yield return StartCoroutine( TimeOut(www, true) );
		// Logs the reply before the success check, so a failed request logs whatever text WWW
		// exposes at that point.
		Debug.Log("CallDeposit result : " + www.text);
		if(www.isDone && www.error == null)
		{
			Debug.Log("CallDeposit success");
			dele(true, null);
		}
		else
		{
			Debug.Log("Deposit fail");
			dele(false, Lang.Instance.getValue("DepositError"));
			www.Dispose();
		}
		WaitOff();
	}
	
	public void CallWithdraw(ResultDelegate dele, string coin)
	{
		StartCoroutine(CallWithdrawJob(dele, coin));
	}
	/// <summary>
	/// Sends an encrypted withdraw request and, on success, reports true with a null result and
	/// then refreshes the user's info.
	/// </summary>
	public IEnumerator CallWithdrawJob(ResultDelegate dele, string coin)
	{
		Debug.Log("CallWithdraw");
		WaitOn();
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		node["money"] = coin;
		Debug.Log("Send  : " + node.ToString());
		// Same quote removal as the deposit request; coin must be numeric text for the body to
		// stay valid JSON.
		string encoding = AesBase64Wrapper.encrypt (node.ToString().Replace("\""+coin+"\"", coin));
		byte[] sending = Encoding.UTF8.GetBytes (encoding);
		
		WWW www = new WWW(URL_WITHDRAW, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("CallWithdraw success");
			dele(true, null);
			// The refresh runs as its own coroutine after dele returns, so the caller's callback
			// still sees the old USER.MyInfo values.
			GetMyInfo ();
		}
		else
		{
			Debug.Log("Withdraw fail : " + www.error);
			dele(false, Lang.Instance.getValue("WithdrawError"));
			www.Dispose();
		}
		WaitOff();
	}
	/// <summary>
	/// Starts a refresh of USER.MyInfo; no callback is taken, so callers learn of the result only
	/// through the updated object.
	/// </summary>
	public void GetMyInfo()
	{
		StartCoroutine(GetMyInfoJob());
	}
	/// <summary>
	/// Sends the user id encrypted, decrypts and unwraps the reply, and deserializes it into
	/// USER.MyInfo. On failure it only logs and leaves USER.MyInfo unchanged.
	/// </summary>
	public IEnumerator GetMyInfoJob()
	{
		Debug.Log("GetMyInfo");
		WaitOn();
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		Debug.Log("Send  : " + node.ToString());
		string encoding = AesBase64Wrapper.encrypt (node.ToString());
		byte[] sending = Encoding.UTF8.GetBytes (encoding);
		
		WWW www = new WWW(URL_MYINFO, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			string resText = AesBase64Wrapper.decrypt ( www.text).Replace("\"{","{").Replace("}\"","}");

			Debug.Log("GetMyInfo result : " + resText);
			USER.MyInfo.Deserealize(resText);
		}
		else
		{
			Debug.Log("Get My Info fail : " + www.error);
			www.Dispose();
		}
		WaitOff();
	}
	public void GetIngGame(ResultDelegate dele)
	{
		StartCoroutine(GetIngGameJob(dele));
	}
	
	/// <summary>
	/// Posts a one-space body and passes the current-game reply through; unlike most jobs it logs
	/// nothing on success.
	/// </summary>
	IEnumerator GetIngGameJob(ResultDelegate dele)
	{
		WaitOn();
		byte[] sending = Encoding.UTF8.GetBytes(" ");

		WWW www = new WWW(URL_INGGAME, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			dele(true, www.text);
		}
		else
		{
			Debug.Log("GetIngGame fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}

	public void GetLastResult(ResultDelegate dele)
	{
		StartCoroutine(GetLastResultJob(dele));
	}
	
	/// <summary>
	/// Posts a one-space body and passes the last-result reply through as plain text.
	/// </summary>
	IEnumerator GetLastResultJob(ResultDelegate dele)
	{
		Debug.Log("GetLastResult");
		WaitOn();
		byte[] sending = Encoding.UTF8.GetBytes(" ");
		
		WWW www = new WWW(URL_LASTRESULT, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("GetLastResult success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("GetLastResult fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}
	
	public void GetGameResult(ResultDelegate dele, int offset, DateTime date)
	{
		StartCoroutine(GetGameResultJob(dele, offset, date));
	}
	
	/// <summary>
	/// Sends a plain, unencrypted request for one page of results on a given day and passes the
	/// reply text through.
	/// </summary>
	IEnumerator GetGameResultJob(ResultDelegate dele, int offset, DateTime date)
	{
		Debug.Log("GetGameResult");
		WaitOn();
		JSONNode node = new JSONClass();
		node["offset"].AsInt = offset;
		// The DateTime is formatted as four-digit year, two-digit month and day joined by hyphens,
		// dropping the time of day.
		node["date"] = date.ToString("yyyy-MM-dd");

		Debug.Log("Send  : " + node.ToString());
			
		// Unquotes the offset as in BreakdownListJob, but the body goes out as plain JSON.
		byte[] sending = Encoding.UTF8.GetBytes(node.ToString().Replace("\""+offset+"\"", offset.ToString()));
		
		WWW www = new WWW(URL_GAMERESULT, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("GetGameResult success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("GetGameResult fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}
	
	public void GetTime(ResultDelegate dele)
	{
		StartCoroutine(GetTimeJob(dele));
	}
	
	/// <summary>
	/// Posts a one-space body to the time endpoint and returns its text unchanged.
	/// </summary>
	IEnumerator GetTimeJob(ResultDelegate dele)
	{
		Debug.Log("GetTime");
		WaitOn();
		byte[] sending = Encoding.UTF8.GetBytes(" ");
		
		WWW www = new WWW(URL_TIME, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("GetTime success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("GetTime fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}
	
	/// <summary>
	/// Starts a bet for the game identified by resultTime, with money as the stake and result as
	/// the chosen outcome code.
	/// </summary>
	public void Batting(ResultDelegate dele, long resultTime, int money, int result)
	{
		StartCoroutine(BattingJob(dele, resultTime, money, result));
	}
	
	/// <summary>
	/// Builds the bet with quoted placeholders, rewrites them into bare numbers, and sends the
	/// result encrypted. On failure it reports the fixed text "Batting Fail" instead of a Lang
	/// message.
	/// </summary>
	IEnumerator BattingJob(ResultDelegate dele, long resultTime, int money, int result)
	{
		Debug.Log("Batting");
		WaitOn();
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		// A fixed placeholder string stands in for the id because the node is filled with strings;
		// the Replace below swaps it for the long value.
		node["game_id"] = "resultTime";
		node["batting_money"].AsInt = money;
		node["batting_result"].AsInt = result;
		
		// Each Replace unquotes one value. With resultTime 123, money 1000 and result 2, the
		// fields become "game_id":123, "batting_money":1000 and "batting_result":2.
		string nodeResult = node.ToString().Replace("\"resultTime\"", resultTime.ToString()).Replace("\""+money+"\"",money.ToString()).Replace("\""+result+"\"",result.ToString());
		
		Debug.Log("Send  : " + nodeResult);

		string encoding = AesBase64Wrapper.encrypt (nodeResult);
		byte[] sending = Encoding.UTF8.GetBytes (encoding);
		
		WWW www = new WWW(URL_BATTING, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("Batting success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("Batting fail : " + www.error);
			dele(false, "Batting Fail");
			www.Dispose();
		}
		WaitOff();
	}
	
	public void BattingInfo(ResultDelegate dele, long resultTime)
	{
		StartCoroutine(BattingInfoJob(dele, resultTime));
	}
	
	/// <summary>
	/// Asks, without encryption, for the current user's bets on the game identified by resultTime,
	/// and passes the reply through.
	/// </summary>
	IEnumerator BattingInfoJob(ResultDelegate dele, long resultTime)
	{
		Debug.Log("BattingInfo");
		WaitOn();
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		node["game_id"] = "resultTime";
		
		// Same placeholder swap as BattingJob, so game_id is sent as a bare number.
		string nodeResult = node.ToString().Replace("\"resultTime\"", resultTime.ToString());
		Debug.Log("Send  : " + nodeResult);
		
		byte[] sending = Encoding.UTF8.GetBytes(nodeResult);
		
		WWW www = new WWW(URL_BATTINGINFO, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("BattingInfo success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("BattingInfo fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}
	
	public void GetSecTime(ResultDelegate dele)
	{
		StartCoroutine(GetSecTimeJob(dele));
	}
	
	/// <summary>
	/// Posts a one-space body to the sec_time endpoint; its log lines reuse the GetTime labels.
	/// </summary>
	IEnumerator GetSecTimeJob(ResultDelegate dele)
	{
		Debug.Log("GetTime");
		WaitOn();
		byte[] sending = Encoding.UTF8.GetBytes(" ");
		
		WWW www = new WWW(URL_SECTIME, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("GetTime success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("GetTime fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}
	
	public void GetRank(ResultDelegate dele)
	{
		StartCoroutine(GetRankJob(dele));
	}
	
	/// <summary>
	/// Sends the user id as plain JSON and passes the rank reply through.
	/// </summary>
	IEnumerator GetRankJob(ResultDelegate dele)
	{
		Debug.Log("GetRank");
		WaitOn();
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		byte[] sending = Encoding.UTF8.GetBytes(node.ToString());
		
		WWW www = new WWW(URL_RANK, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("GetRank success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("GetRank fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}

	/// <summary>
	/// Starts a scroll-notice refresh that stores its result in SERVERDATA.ScrollNotice instead of
	/// calling back.
	/// </summary>
	public void GetScrollNotice()
	{
		StartCoroutine(GetScrollNoticeJob());
	}
	
	/// <summary>
	/// Runs without the spinner. On failure it only logs, so the previous scroll notice data stays
	/// in place.
	/// </summary>
	IEnumerator GetScrollNoticeJob()
	{
		Debug.Log("GetScrollNotice");
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		byte[] sending = Encoding.UTF8.GetBytes(node.ToString());
		
		WWW www = new WWW(URL_SCROLL, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("GetScrollNotice success : " + www.text);
			SERVERDATA.ScrollNotice.Deserealize( www.text );
		}
		else
		{
			Debug.Log("GetScrollNotice fail : " + www.error);
			www.Dispose();
		}
	}
	
	/// <summary>
	/// Starts a plain request for the user's bets in the lottery round gameID.
	/// </summary>
	public void GetLotteryBattingInfo(ResultDelegate dele, int gameID)
	{
		StartCoroutine(GetLotteryBattingInfoJob(dele, gameID));
	}
	
	/// <summary>
	/// Runs without the spinner; it unquotes game_id and passes the reply through.
	/// </summary>
	IEnumerator GetLotteryBattingInfoJob(ResultDelegate dele, int gameID)
	{
		Debug.Log("GetLotteryBattingInfo");
	
		JSONNode node = new JSONClass();
		node["game_id"].AsInt = gameID;
		node["user_id"] = USER.MyInfo.loginId;
		
		// For gameID 7, "game_id":"7" becomes "game_id":7.
		string result = node.ToString().Replace("\""+gameID+"\"", gameID.ToString());
		Debug.Log("GetLotteryBattingInfo sending : " + result);
		byte[] sending = Encoding.UTF8.GetBytes(result);
		
		WWW www = new WWW(URL_LOTTERYBATTINGINFO, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("GetLotteryBattingInfo success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("GetLotteryBattingInfo fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
	}

	public void GetLotteryInfo(ResultDelegate dele)
	{
		StartCoroutine(GetLotteryInfoJob(dele));
	}
	
	/// <summary>
	/// Fetches the lottery stock with a GET, since no post data is given. The literal reply "null"
	/// counts as failure even though the request succeeded.
	/// </summary>
	IEnumerator GetLotteryInfoJob(ResultDelegate dele)
	{
		Debug.Log("GetLotteryBattingInfo");

		// No headers or body are passed, so this is the only request here that does not use
		// text_headers.
		WWW www = new WWW(URL_GETLOTTERYINFO);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			if(www.text.Equals("null"))
			{
				Debug.Log("GetLotteryInfo fail : " + www.error);
				Debug.Log("GetLotteryInfo fail : " + www.text);
				dele(false, Lang.Instance.getValue("NetworkError"));
			}
			else
			{
				Debug.Log("GetLotteryInfo success : " + www.text);
				dele(true, www.text);
			}
		}
		else
		{
			Debug.Log("GetLotteryInfo fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
	}
	
	/// <summary>
	/// Starts one encrypted request that places the same stake on each number in numList for round
	/// gameID.
	/// </summary>
	public void LotteryBatting(ResultDelegate dele, int gameID, List<string> numList, long money)
	{
		StartCoroutine(LotteryBattingJob(dele, gameID, numList, money));
	}
	
	/// <summary>
	/// Builds one entry per number, all with the same batting_money, unquotes the numeric fields,
	/// and posts the encrypted body. It runs without the spinner.
	/// </summary>
	IEnumerator LotteryBattingJob(ResultDelegate dele, int gameID, List<string> numList, long money)
	{
		Debug.Log("LotteryBatting");
		
		JSONNode node = new JSONClass(); 
		JSONArray array = new JSONArray();
		node["user_id"] = USER.MyInfo.loginId;
		node["game_id"].AsInt = gameID;
		
		// An empty numList still sends a request, with an empty battings array.
		for(int i=0; i<numList.Count; i++)
		{
			JSONNode nodeInList = new JSONClass();
			nodeInList["batting_money"].AsLong= money;
			nodeInList["batting_number"] = numList[i];
			array.Add(nodeInList);
		}
		
		node["battings"] = array;
		
		string result = node.ToString();
		// Matches the key together with the value, so every entry's stake is unquoted at once.
		// With money 500, each "batting_money":"500" becomes "batting_money":500, while
		// batting_number stays a string.
		result = result.Replace("\"batting_money\":\""+money+"\"", "\"batting_money\":" + money);
		result = result.Replace("\""+gameID+"\"", gameID.ToString());
		Debug.Log ("LotteryBatting result : " + result);
		
		string encoding = AesBase64Wrapper.encrypt (result);
		byte[] sending = Encoding.UTF8.GetBytes (encoding);

		WWW www = new WWW(URL_LOTTERYBETTING, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("LotteryBatting success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("LotteryBatting fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
	}
	
	public void GetLotteryBeforeNumber(ResultDelegate dele)
	{
		StartCoroutine(GetLotteryBeforeNumberJob(dele));
	}
	
	/// <summary>
	/// Always asks for the first page of previous lottery numbers; the offset is fixed at 0.
	/// </summary>
	IEnumerator GetLotteryBeforeNumberJob(ResultDelegate dele)
	{
		Debug.Log("GetLotteryBeforeNumber");
		
		JSONNode node = new JSONClass();
		node["offset"].AsInt = 0;
		// The only quoted "0" in this body is the offset, so the Replace yields {"offset":0}.
		byte[] sending = Encoding.UTF8.GetBytes(node.ToString().Replace("\"0\"", "0"));//server want int 
		
		WWW www = new WWW(URL_GETLOTTERYBEFORENUMBER, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("GetLotteryBeforeNumber success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("GetLotteryBeforeNumber fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
	}


	//경마게임
	
	public void GetRacingIngGame(ResultDelegate dele)
	{
		StartCoroutine(GetRacingIngGameJob(dele));
	}
	
	/// <summary>
	/// Racing counterpart of GetIngGameJob: posts a one-space body to the racing endpoint and
	/// passes the reply through.
	/// </summary>
	IEnumerator GetRacingIngGameJob(ResultDelegate dele)
	{
		WaitOn();
		byte[] sending = Encoding.UTF8.GetBytes(" ");

		WWW www = new WWW(URL_RACINGINGGAME, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			dele(true, www.text);
		}
		else
		{
			Debug.Log("GetRacingIngGame fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}

	public void GetRacingLastResult(ResultDelegate dele)
	{
		StartCoroutine(GetRacingLastResultJob(dele));
	}
	
	/// <summary>
	/// Racing counterpart of GetLastResultJob, posting a one-space body to the racing last-result
	/// endpoint.
	/// </summary>
	IEnumerator GetRacingLastResultJob(ResultDelegate dele)
	{
		Debug.Log("GetRacingLastResult");
		WaitOn();
		byte[] sending = Encoding.UTF8.GetBytes(" ");
		
		WWW www = new WWW(URL_RACINGLASTRESULT, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("GetRacingLastResult success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("GetRacingLastResult fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}
	
	public void GetRacingGameResult(ResultDelegate dele, int offset, DateTime date)
	{
		StartCoroutine(GetRacingGameResultJob(dele, offset, date));
	}
	
	/// <summary>
	/// Racing counterpart of GetGameResultJob: plain JSON with a bare offset and a hyphen-joined
	/// date.
	/// </summary>
	IEnumerator GetRacingGameResultJob(ResultDelegate dele, int offset, DateTime date)
	{
		Debug.Log("GetRacingGameResult");
		WaitOn();
		JSONNode node = new JSONClass();
		node["offset"].AsInt = offset;
		node["date"] = date.ToString("yyyy-MM-dd");

		Debug.Log("Send  : " + node.ToString());
			
		byte[] sending = Encoding.UTF8.GetBytes(node.ToString().Replace("\""+offset+"\"", offset.ToString()));
		
		WWW www = new WWW(URL_RACINGGAMERESULT, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("GetRacingGameResult success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("GetRacingGameResult fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}

	public void RacingBatting(ResultDelegate dele, long resultTime, int money, int result)
	{
		StartCoroutine(RacingBattingJob(dele, resultTime, money, result));
	}
	
	/// <summary>
	/// Racing counterpart of BattingJob: the same placeholder and quote-removal steps, the same
	/// encryption, and the fixed failure text "RacingBatting Fail".
	/// </summary>
	IEnumerator RacingBattingJob(ResultDelegate dele, long resultTime, int money, int result)
	{
		Debug.Log("RacingBatting");
		WaitOn();
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		node["game_id"] = "resultTime";
		node["batting_money"].AsInt = money;
		node["batting_result"].AsInt = result;
		
		// With resultTime 123, money 1000 and result 2, the body ends up with bare numbers 123,
		// 1000 and 2 for the three fields.
		string nodeResult = node.ToString().Replace("\"resultTime\"", resultTime.ToString()).Replace("\""+money+"\"",money.ToString()).Replace("\""+result+"\"",result.ToString());
		
		Debug.Log("Send  : " + nodeResult);

		string encoding = AesBase64Wrapper.encrypt (nodeResult);
		byte[] sending = Encoding.UTF8.GetBytes (encoding);
		
		WWW www = new WWW(URL_RACINGBATTING, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("RacingBatting success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("RacingBatting fail : " + www.error);
			dele(false, "RacingBatting Fail");
			www.Dispose();
		}
		WaitOff();
	}
	
	public void RacingBattingInfo(ResultDelegate dele, long resultTime)
	{
		StartCoroutine(RacingBattingInfoJob(dele, resultTime));
	}
	
	/// <summary>
	/// Racing counterpart of BattingInfoJob: plain JSON with game_id swapped from the placeholder
	/// to a bare number.
	/// </summary>
	IEnumerator RacingBattingInfoJob(ResultDelegate dele, long resultTime)
	{
		Debug.Log("RacingBattingInfo");
		WaitOn();
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		node["game_id"] = "resultTime";
		
		string nodeResult = node.ToString().Replace("\"resultTime\"", resultTime.ToString());
		Debug.Log("Send  : " + nodeResult);
		
		byte[] sending = Encoding.UTF8.GetBytes(nodeResult);
		
		WWW www = new WWW(URL_RACINGBATTINGINFO, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("RacingBattingInfo success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("RacingBattingInfo fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}
	
	public void GetRacingRank(ResultDelegate dele)
	{
		StartCoroutine(GetRacingRankJob(dele));
	}
	
	/// <summary>
	/// Racing counterpart of GetRankJob, sending the user id as plain JSON.
	/// </summary>
	IEnumerator GetRacingRankJob(ResultDelegate dele)
	{
		Debug.Log("GetRacingRank");
		WaitOn();
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		byte[] sending = Encoding.UTF8.GetBytes(node.ToString());
		
		WWW www = new WWW(URL_RACINGRANK, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		if(www.isDone && www.error == null)
		{
			Debug.Log("GetRacingRank success : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("GetRacingRank fail : " + www.error);
			dele(false, Lang.Instance.getValue("NetworkError"));
			www.Dispose();
		}
		WaitOff();
	}

	/// <summary>
	/// Starts a paged request for the user's money log from offset.
	/// </summary>
	public void BetList(ResultDelegate dele, int offset)
	{
		StartCoroutine(BetListJob(dele, offset));
	}
	
	/// <summary>
	/// Sends plain, unencrypted JSON and passes the reply through as plain text. Its log lines and
	/// error message reuse the BreakdownList labels even though it posts to the money log endpoint.
	/// </summary>
	IEnumerator BetListJob(ResultDelegate dele, int offset)
	{
		Debug.Log("BetList");
		WaitOn();
		JSONNode node = new JSONClass();
		node["user_id"] = USER.MyInfo.loginId;
		node["offset"].AsInt = offset;
		Debug.Log("Send  : " + node.ToString());
		
		// For offset 0, "offset":"0" becomes "offset":0, the same rewrite used by the other paged
		// requests.
		byte[] sending = Encoding.UTF8.GetBytes(node.ToString().Replace("\""+offset+"\"", offset.ToString()));//server want int 
			
		WWW www = new WWW(URL_USERMONEYLOG, sending, text_headers);
		yield return StartCoroutine( TimeOut(www, true) );
		Debug.Log("BreakdownList recevie");
		if(www.isDone && www.error == null)
		{
			Debug.Log("BreakdownList result : " + www.text);
			dele(true, www.text);
		}
		else
		{
			Debug.Log("BreakdownList fail : " + www.error);
			dele(false, Lang.Instance.getValue("BreakdownError"));
			www.Dispose();
		}
		WaitOff();
	}
}
