/*
 * Lists past game results from the shared SERVERDATA.Record.list, with the last stored entry at
 * the top. Init clears that store and fetches results. BottomScroll fetches more when the view
 * reaches its bottom, and AddRecord puts one new result at the top. After each change the
 * container height is recomputed and the odd/even split of the latest twenty results is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Panel_Ingame_Record : MonoBehaviour {

	/// <summary>
	/// How many of the latest results feed the odd/even percentages.
	/// </summary>
	private const int AVERAGE_COUNT = 20;
	public IngameManager manager;

	public GameObject ListItem_record;
	public RectTransform m_container;
	public Text text_finalOdd;
	public Text text_finalEven;
	public GameObject m_buttonX;
	
	
	private List<ListItem_Record> m_recordList = new List<ListItem_Record>();
	private bool isCall;

	public Text m_textDateRound;

	void Start(){
		m_textDateRound.text = Lang.Instance.getValue ("Date")+" & "+Lang.Instance.getValue ("Round2");
	}

	public void Init(){
		SERVERDATA.Record.Init ();
		GetRecordList ();
	}
	private void GetRecordList(){

		// isCall blocks overlapping requests and is cleared when the reply arrives. The request
		// sends how many records are already held, along with the server time.
		if (isCall) {
			return;
		}
		isCall = true;
		
		WebProtocolManager.Instance.GetGameResult ((success, text) => {
			if(success){
				SERVERDATA.Record.DeserealizeList(text);
				// Bind rebuilds every row from the whole store, not just from this reply.
				Bind();
				isCall = false;
			}else{
				manager.ErrorPopup(text);
				isCall = false;
			}
		},SERVERDATA.Record.list.Count,SERVERDATA.ServerTime);
	}

	public void Bind(){
		List<RecordInfo> list = SERVERDATA.Record.list;
		
		//Clean 
		for (int i=0; i<m_recordList.Count; i++) {
			Destroy (m_recordList[i].gameObject);
		}
		m_recordList.Clear ();
		
		// Walks the store from its last entry backwards, so the last entry becomes the top row.
		for (int i = list.Count - 1; i >= 0; i--) {
			GameObject go = Instantiate(ListItem_record) ;
			go.transform.SetParent(this.m_container);
			go.transform.localScale = Vector3.one;
			
			ListItem_Record item = go.GetComponent<ListItem_Record>();
			item.Bind(list[i]);
			m_recordList.Add (item);
		}
		Resize ();
		SetFinal( );
	}

	public void AddRecord(RecordInfo record){
		// A record whose result_time is not later than the last stored one is ignored, so a
		// repeated result is not shown twice.
		if (SERVERDATA.Record.list.Count != 0) {
			RecordInfo lastTurn = SERVERDATA.Record.list [SERVERDATA.Record.list.Count - 1];
			if (record.result_time <= lastTurn.result_time) {
				return;
			}
		}
	
		GameObject go = Instantiate (ListItem_record) ;
		go.transform.SetParent (this.m_container);
		go.transform.localScale = Vector3.one;
		// Placing it first matches Bind's order, with the newest result on top.
		go.transform.SetAsFirstSibling ();
		
		ListItem_Record item = go.GetComponent<ListItem_Record>();
		item.Bind (record);
		m_recordList.Add (item);
		SERVERDATA.Record.Add (record);

		Resize ();
		SetFinal ();
	}
	
	public void Resize(){
		// Height is 40 per row plus 10, e.g. 20 rows give 810.
		m_container.sizeDelta = new Vector2 (0, m_recordList.Count * 40 + 10);
	}
	
	private void SetFinal(){
		List<RecordInfo> list = SERVERDATA.Record.list;

		// With fewer than 20 results, the percentage texts keep their earlier values.
		if (list.Count < AVERAGE_COUNT) {
			return;
		}
		
		int oddCnt = 0;
		for (int i=list.Count-AVERAGE_COUNT; i<list.Count; i++) {
			if(list[i].isOdd) oddCnt++;
		}
		
		// Each of the 20 results is worth 5 percent, e.g. 13 odd results give 65% odd and 35%
		// even.
		float oddVal = Mathf.Round (5 * oddCnt);
		float evenVal = 100 - oddVal;
		
		text_finalOdd.text = oddVal + "%" ;
		text_finalEven.text = evenVal + "%" ;

	}

	public void BottomScroll(ScrollRect scrollView){
		// Fires when the view is at its bottom edge or pulled past it.
		if ((Mathf.Approximately (scrollView.normalizedPosition.y, 0) || scrollView.normalizedPosition.y <= 0) ) {
			GetRecordList();
		}
	}

	/// <summary>
	/// Grows the panel to 1280 high and shows the close button; ViewOriginal returns it to 480 and
	/// hides the button.
	/// </summary>
	public void ViewExpand(){
		RectTransform rt = GetComponent<RectTransform> ();
		rt.sizeDelta = new Vector2 (rt.sizeDelta.x, 1280);
		m_buttonX.SetActive (true);
	}
	
	public void ViewOriginal(){
		RectTransform rt = GetComponent<RectTransform> ();
		rt.sizeDelta = new Vector2 (rt.sizeDelta.x, 480);
		m_buttonX.SetActive (false);
	}

}
