/*
 * Shows the bet history for the current game. Init resets the shared SERVERDATA.LotteryBetting
 * store and requests the list from the server. The reply is parsed together with playmanager's
 * game id and status text. Bind then rebuilds one row per entry.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LotteryBettingList : MonoBehaviour {

	public LottoryManager manager;
	public LotteryPlayManager playmanager;
	
	public GameObject m_listitem;
	public RectTransform m_container;
	private List<Listitem_LotteryBettingFinish> m_bettingList = new List<Listitem_LotteryBettingFinish>();
	
	private bool isCall;

	public void Init(){
		SERVERDATA.LotteryBetting.Init ();
		GetRecordList ();
	}
	
	private void GetRecordList(){
		
		// isCall drops requests made while one is pending, and every branch of the callback clears
		// it so that later calls can go through.
		if (isCall) {
			return;
		}
		isCall = true;
		
		WebProtocolManager.Instance.GetLotteryBattingInfo ((success, text) => {
			if(success){
				// An empty reply leaves the existing rows as they are.
				if(!text.Equals(string.Empty)){
					SERVERDATA.LotteryBetting.DeserealizeList(text, playmanager.gameID,playmanager.textStatus.text);
					Bind();
					isCall = false;
				}
				else{
					isCall = false;
					Debug.Log("GetLotteryBattingInfo Empty");
				}
			}else{
				manager.ErrorPopup(text);
				isCall = false;
			}
		},playmanager.gameID);
	}
	
	/// <summary>
	/// Every row is destroyed and re-created on each call, so the rows always mirror the whole
	/// store.
	/// </summary>
	public void Bind(){
		List<LotteryBettingInfo> list = SERVERDATA.LotteryBetting.list;
		
		//Clean 
		for (int i=0; i<m_bettingList.Count; i++) {
			Destroy (m_bettingList[i].gameObject);
		}
		m_bettingList.Clear ();
		
		for (int i = 0; i < list.Count; i++) {
			GameObject go = Instantiate(m_listitem) ;
			go.transform.SetParent(this.m_container);
			go.transform.localScale = Vector3.one;
			
			Listitem_LotteryBettingFinish item = go.GetComponent<Listitem_LotteryBettingFinish>();
			item.Bind(list[i]);
			m_bettingList.Add (item);
		}
		Resize ();
	}

	public void Resize(){
		// Height is 59 per row plus 10, e.g. 4 rows give 246.
		m_container.sizeDelta = new Vector2 (0, m_bettingList.Count * 59 + 10);
	}

}
