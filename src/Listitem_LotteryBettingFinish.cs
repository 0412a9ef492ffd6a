/*
 * Fills one bet-history row with the date, number, amount and status of a LotteryBettingInfo.
 */
using UnityEngine;
using UnityEngine.UI;

public class Listitem_LotteryBettingFinish : MonoBehaviour {
	public Text m_date;
	public Text m_number;
	public Text m_money;
	public Text m_status;

	public void Bind(LotteryBettingInfo info){
		// Day first, with a 24-hour clock.
		m_date.text = info.date_time.ToString("dd/MM/yyyy HH:mm");
		m_number.text = info.number;
		m_money.text = info.money.ToString();
		m_status.text = info.status;
	}
}
