/*
 * Runs the odd/even ladder round: it holds the current round's RecordInfo, counts down with
 * LadderTimer, takes one bet per round, then draws the ladder and shows the result. Start loads
 * the running round, restores any bet already placed, and polls SetNextTurn every 5 seconds. At
 * zero, CheckTimeZero fetches the result once. PlayLadder picks one of four LineGroups,
 * LadderAnimation reports the record and shows the win or loss, and Init resets the screen for the
 * next round. doBatting marks a placed bet and OddEven holds its side.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class PlayManager : MonoBehaviour
{
	/// <summary>
	/// Stake limits and the step used by the plus and minus buttons.
	/// </summary>
	private const int BAT_MONEY_MIN = 500; 
	private const int BAT_MONEY_MAX = 100000;
	private const int BAT_MONEY_PLUS = 100;	
	
	public IngameManager manager;
	public GameObject m_Curtain;
	public LineGroup left3;
	public LineGroup left4;
	public LineGroup right3;
	public LineGroup right4;
	
	public GameObject m_panelResult;
	public Text m_textResult;
	public Button m_btnBatting;	
	public OddEvenButton m_btnOdd;
	public OddEvenButton m_btnEven;
	public Text m_textBtnBat;
	public Text m_textUserMoney;
	public GameObject m_oddBat;
	public GameObject m_evenBat;
	public Text batText1;
	public Text batText2;
	public Text m_textAlertMessage;
	public GameObject WinEff;
	public GameObject LoseEff;
	public GameObject m_panelBetMoney;
	public InputField m_inputMoney;

	public LadderTimer m_timer;

	private LineGroup select;
	private RecordInfo nextRecord;
	private RecordInfo record;
	private int OddEven = -1; //0. odd , 1. even
	public int m_batting_money = BAT_MONEY_MIN;

	public bool isPlay;
	private bool doBatting;
	
	public Panel_Ingame_Situation m_situation;
	
	public Panel_Ingame_Record m_panel_record;

	void Start ()
	{
		Init ();
		// Betting opens once CheckAlreadyBatting has the round on screen.
		m_btnBatting.interactable = false;
		
		// The stake starts at the minimum and is mirrored into the input field.
		m_batting_money = BAT_MONEY_MIN;
		m_inputMoney.text = m_batting_money.ToString ();

		WebProtocolManager.Instance.GetIngGame ((success, text) => {
			if(success){
				record = SERVERDATA.Record.DeserealizeOne(text);
				
				CheckAlreadyBatting ();
				// The first poll happens 5 seconds after the current round loads.
				InvokeRepeating ("SetNextTurn", 5.0f, 5.0f);
				m_situation.SetRecode(record);
				
			}else{
				manager.ErrorPopup(text);
			}
		});
		
	}

	/// <summary>
	/// On resume, server time and the countdown are fetched again and the record panel reloads, so
	/// they reflect the time that passed while paused.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			//unfocus 일때
		} else {
			//focus
			WebProtocolManager.Instance.GetTime ((success, text) => {
				if(success){
					SERVERDATA.ServerTime = System.Convert.ToDateTime(text);
					m_panel_record.Init();
				}
			});
			WebProtocolManager.Instance.GetSecTime ((success, text) => {
				if(success){
					m_timer.SetSyncTime(text);	
				}else{
					manager.ErrorPopup(text);
				}
			});
		}
	}
	/// <summary>
	/// Asks the server about a bet on this round's result_time. A bet counts as this round's only
	/// when its game_id equals record.result_time; its stake and side are restored and
	/// BattingComplete locks the controls. A bet on another round reopens betting.
	/// </summary>
	private void CheckAlreadyBatting(){
		m_btnBatting.interactable = false;
		WebProtocolManager.Instance.BattingInfo ((success, text) => {
			if(success){
				SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(text);
				int isBat = node["id"].AsInt;
				// -100 is treated as no bet for this round, and the bet button is re-enabled.
				if(isBat != -100){	//id not null 
					long gameID = node["game_id"].AsLong;
					if(gameID == this.record.result_time){
						SetBattingMoney(node["batting_money"].AsInt);
						OddEven = node["batting_result"].AsInt;
						BattingComplete();
					}else{
						m_btnBatting.interactable = true;
					}
				}else{
					//isBat = null
					m_btnBatting.interactable = true;
				}
			}else{
				manager.ErrorPopup(text);
			}
		}, record.result_time);
	}

	void Update ()
	{
		m_textUserMoney.text = string.Format("{0:N0}", USER.MyInfo.money);
		
		if (record != null) {
			NextTurnCount ();			
		}
	}


	/// <summary>
	/// Runs every frame once a record exists. At 30 seconds or less, with no bet placed, betting is
	/// closed and the alert is shown until Init opens it again.
	/// </summary>
	private void NextTurnCount ()
	{
		m_timer.NextTurnCount (record.result_time,record.turn);
		CheckTimeZero ();

		if ((m_timer.RemainSeconds () <= 30) && !doBatting) {
			m_btnBatting.interactable = false;
			m_btnOdd.SetInteractable (false);
			m_btnEven.SetInteractable (false);
			
			m_panelBetMoney.SetActive (false);
			m_textAlertMessage.gameObject.SetActive (true);
		}

	}
	
	/// <summary>
	/// isPlay is set before the async request, so the result is requested once per round. On
	/// failure Init runs after 5 seconds, which clears isPlay and lets the request happen again.
	/// </summary>
	private bool CheckTimeZero ()
	{
		if (m_timer.RemainSeconds () <= 0 && !isPlay) {
			isPlay = true;
			
			WebProtocolManager.Instance.GetLastResult ((success, text) => {
				if(success){
					record = SERVERDATA.Record.DeserealizeOne(text);
					
					PlayLadder ();
				}else{
					manager.ErrorPopup(text);
					Invoke ("Init", 5.0f);
				}
			});
			return true;
		} else if (isPlay) {
			return true;
		}
		return false;
	}


	/// <summary>
	/// Resets the screen for a new round. A nextRecord fetched during the animation becomes the
	/// current record. The record panel loads only while the store is empty, which is the first
	/// round.
	/// </summary>
	private void Init ()
	{
		Debug.Log("Init()");
		m_btnBatting.interactable = true;

		m_btnOdd.SetInteractable(true);
		m_btnOdd.SetOn(false);
		
		m_btnEven.SetInteractable(true);
		m_btnEven.SetOn(false);
		
		m_Curtain.SetActive (true);
		
			// Before the first draw no LineGroup has been chosen, so left3 is the one reset.
			if (select == null) {
				select = left3;			
			}					
			select.Init ();
		
		m_panelResult.SetActive (false);
		WinEff.SetActive (false);
		LoseEff.SetActive (false);
		
		m_panelBetMoney.SetActive (true);
		m_textAlertMessage.gameObject.SetActive (false);

		OddEven = -1;
		m_oddBat.SetActive (false);
		m_evenBat.SetActive (false);
		doBatting = false;
		
		m_textBtnBat.text = Lang.Instance.getValue ("Betting");
		
		if(nextRecord != null){
			record = nextRecord;
			m_situation.SetRecode (record);
			nextRecord = null;
		}
		
		isPlay = false;
		
		WebProtocolManager.Instance.GetTime ((success, text) => {
			if(success){
				SERVERDATA.ServerTime = System.Convert.ToDateTime(text);
				if(SERVERDATA.Record.list.Count == 0){
					//처음에
					m_panel_record.Init();
				}
			}else{
				manager.ErrorPopup(text);
			}
		});

		WebProtocolManager.Instance.GetSecTime ((success, text) => {
			if(success){
				m_timer.SetSyncTime(text);	
			}else{
				manager.ErrorPopup(text);
			}
		});
		
	}


	/// <summary>
	/// After validation, a confirmation popup runs Batting only if the player confirms.
	/// </summary>
	public void OnClickBatting(){
		if (InvalidBatting ())
			return;

		GameObject go = GameObject.Find("SEPlayer");
		if (go != null) {
			go.GetComponent<SEPlayer>().play(SEPlayer.BETTING);				
		}
		
		manager.ShowPopup2 (Lang.Instance.getValue("Betting"), Lang.Instance.getValue("BetAlert2"), Batting,null);
	}

	/// <summary>
	/// The controls are disabled at once without waiting for the reply; only a successful reply
	/// marks the bet as placed and refreshes the player's info.
	/// </summary>
	public void Batting(){
		WebProtocolManager.Instance.Batting ((success, text) => {
			if(success){
				BattingComplete();
				WebProtocolManager.Instance.GetMyInfo();
			}else{
				manager.ErrorPopup(text);
			}
		},record.result_time, m_batting_money, OddEven);

		m_btnBatting.interactable = false;

		m_btnOdd.SetInteractable(false);
		m_btnEven.SetInteractable(false);
	}

	/// <summary>
	/// Checks run in order: stake of zero, then no side chosen, then too little money.
	/// </summary>
	private bool InvalidBatting ()
	{
		if (m_batting_money == 0) {
			manager.ErrorPopup (Lang.Instance.getValue ("SelectBet"));
			return true;
		} else if (OddEven == -1) {
			manager.ErrorPopup (Lang.Instance.getValue ("SelectOddEven"));				
			return true;
		} else if (!(USER.MyInfo.money >= m_batting_money)) {
			manager.ErrorPopup ( Lang.Instance.getValue ("NotEnoughMoney"));
			return true;
		} 
		return false;
	}

	private void PlayLadder ()
	{
		m_Curtain.SetActive (false);
		
		left3.gameObject.SetActive (false);
		left4.gameObject.SetActive (false);
		right3.gameObject.SetActive (false);
		right4.gameObject.SetActive (false);
		
		// Side and line count select the group, e.g. a right, 4-line result uses right4.
		if (record.isLeft) {
			if (record.is3Line) {
				select = left3;
			} else {
				select = left4;
			}
		} else {
			if (record.is3Line) {
				select = right3;
			} else {
				select = right4;
			}
		}
		
		select.gameObject.SetActive (true);
		this.StartCoroutine (LadderAnimation ());
	}
	
	private IEnumerator LadderAnimation ()
	{
		// The next round is requested before drawing. isPlay is still true, so SetNextTurn only
		// stores it, and Init makes it current.
		SetNextTurn ();
		yield return StartCoroutine (select.Draw ());
		yield return new WaitForSeconds (2f);
		m_panelResult.gameObject.SetActive (true);
		string resultStr = Lang.Instance.getValue("Result")+" : "+ (record.isLeft ? Lang.Instance.getValue("Left") : Lang.Instance.getValue("Right"))  + (record.is3Line ? "3" : "4") 
			+ (record.isOdd ? Lang.Instance.getValue("Odd") : Lang.Instance.getValue("Even")) ;
		m_textResult.text = resultStr;

		// The record keeps the bet share in effect at result time before it goes to the record
		// panel.
		record.batSituation = m_situation.s_bat_odd;

		m_panel_record.AddRecord(record);

		if (doBatting) {
			// A win is a matching side: OddEven 0 with an odd result, or 1 with an even one.
			if (record.isOdd == (OddEven == 0)) {
				WinEff.SetActive (true);
				
				GameObject go = GameObject.Find("SEPlayer");
				if (go != null) {
					go.GetComponent<SEPlayer>().play(SEPlayer.WIN);				
				}


			} else {
				LoseEff.SetActive (true);
				
				GameObject go = GameObject.Find("SEPlayer");
				if (go != null) {
					go.GetComponent<SEPlayer>().play(SEPlayer.LOSE);				
				}
			}
		}
		
		yield return new WaitForSeconds (5f);
		
		// Player info is fetched again only after a win, once the 5-second result display ends.
		if (doBatting && (record.isOdd == (OddEven == 0))) {
			WebProtocolManager.Instance.GetMyInfo ();
		}
		
		Init ();
	}
	
	public void SetBattingMoney (int bat)
	{
		m_batting_money = bat;

		m_inputMoney.text = m_batting_money.ToString ();
		batText1.text = string.Format("{0:N0}", m_batting_money);
		batText2.text = string.Format("{0:N0}", m_batting_money);
	}

	public void InputBettingMoney ()
	{
		// Out-of-range input is clamped, e.g. 250000 becomes 100000 and 200 becomes 500.
		m_batting_money = int.Parse (m_inputMoney.text);
		if (m_batting_money > BAT_MONEY_MAX) {
			manager.ErrorPopup ( Lang.Instance.getValue ("Max10000"));
			m_batting_money = BAT_MONEY_MAX;
		} else if (m_batting_money < BAT_MONEY_MIN) {
			manager.ErrorPopup ( Lang.Instance.getValue ("Min1000"));
			m_batting_money = BAT_MONEY_MIN;
		}
		m_inputMoney.text = m_batting_money.ToString ();
		
		batText1.text = string.Format("{0:N0}", m_batting_money);
		batText2.text = string.Format("{0:N0}", m_batting_money);
	}

	public void OnClickPlus ()
	{
		//audio

		GameObject go = GameObject.Find("SEPlayer");
		if (go != null) {
			go.GetComponent<SEPlayer>().play(SEPlayer.BUTTON);				
		}

		// Steps by 100, e.g. 99950 becomes 100050, which is clamped to 100000.
		m_batting_money += BAT_MONEY_PLUS;
		if (m_batting_money > BAT_MONEY_MAX) {
			manager.ErrorPopup (Lang.Instance.getValue ("Max10000"));
						
			m_batting_money = BAT_MONEY_MAX;
		}
		
		m_inputMoney.text = m_batting_money.ToString ();
		batText1.text = string.Format("{0:N0}", m_batting_money);
		batText2.text = string.Format("{0:N0}", m_batting_money);
	}

	public void OnClickMinus ()
	{
		//audio
		GameObject go = GameObject.Find("SEPlayer");
		if (go != null) {
			go.GetComponent<SEPlayer>().play(SEPlayer.BUTTON);				
		}
		
		
		// Steps down by 100, e.g. 500 becomes 400, which is raised back to 500.
		m_batting_money -= BAT_MONEY_PLUS;
		if (m_batting_money < BAT_MONEY_MIN) {
			manager.ErrorPopup (Lang.Instance.getValue ("Min1000"));
			m_batting_money = BAT_MONEY_MIN;
		}
		
		m_inputMoney.text = m_batting_money.ToString ();
		batText1.text = string.Format("{0:N0}", m_batting_money);
		batText2.text = string.Format("{0:N0}", m_batting_money);
		
	}


	public void OddEvenBatting (int num)
	{
		GameObject go = GameObject.Find("SEPlayer");
		if (go != null) {
			go.GetComponent<SEPlayer>().play(SEPlayer.BUTTON);				
		}
		
		if (m_batting_money == 0) {
			manager.ErrorPopup (Lang.Instance.getValue ("SelectBet"));
		} else {
			// 0 picks odd; any other value picks even.
			OddEven = num;
			if (OddEven == 0) {
				m_oddBat.SetActive (true);
				m_btnOdd.SetOn(true);
				
				m_evenBat.SetActive (false);
				m_btnEven.SetOn(false);
			} else {
				m_oddBat.SetActive (false);
				m_btnOdd.SetOn(false);
				
				m_evenBat.SetActive (true);
				m_btnEven.SetOn(true);
			}
		}
	}
	
	/// <summary>
	/// nextRecord is cleared before the request, so a failed reply leaves it null. A fetched round
	/// becomes current at once only when more than 20 seconds remain and no draw is running;
	/// otherwise Init takes it over.
	/// </summary>
	public void SetNextTurn(){
		nextRecord = null;


		WebProtocolManager.Instance.GetIngGame ((success, text) => {
			if(success){
				nextRecord = SERVERDATA.Record.DeserealizeOne(text);
			}
			
			if (nextRecord == null) {
				return;
			}
			
			//show for remain_second 20 sec
			if(m_timer.RemainSeconds () > 20 && !isPlay){
				record = nextRecord;
				m_situation.SetRecode (record);
			}
		});
	}
	
	

	/// <summary>
	/// Marks the bet as placed, shows its side and stake on the bet button, and locks all betting
	/// controls. An OddEven other than 0 or 1 leaves the button text unchanged.
	/// </summary>
	private void BattingComplete()
	{
		doBatting = true;
		if (OddEven == 0) {
			m_textBtnBat.text = Lang.Instance.getValue ("Odd") + " " + string.Format("{0:N0}", m_batting_money);
			m_btnOdd.SetOn(true);
		} else if (OddEven == 1) {
			m_textBtnBat.text = Lang.Instance.getValue ("Even") + " " + string.Format("{0:N0}", m_batting_money);
			m_btnEven.SetOn(true);
		}
		m_panelBetMoney.SetActive (false);
		m_textAlertMessage.gameObject.SetActive (true);
		
		m_btnBatting.interactable = false;
		m_btnOdd.SetInteractable(false);
		m_btnEven.SetInteractable(false);
	}

}
