/*
 * Fills one row of the ladder history from a RecordInfo: the date with a localized round label,
 * the bet-share slider, and either the odd or the even result marker with its line pattern.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListItem_Record : MonoBehaviour
{
    /// <summary>
    /// 회자 날짜
    /// </summary>
    public Text m_date;
    public Slider m_batSituation;
    public Record_OddEven m_odd;
    public Record_OddEven m_even;

    public void Bind(RecordInfo record)
    {
        m_date.text = record.date.ToString("dd/MM ") + string.Format(Lang.Instance.getValue("Round"), record.turn);
        // batSituation is the left share from 0 to 1, or 0.5 when no bets were placed.
        m_batSituation.value = record.batSituation;

        if (record.isOdd)
        {
            m_odd.gameObject.SetActive(true);
            m_odd.SetDirectionLine(record);
        }
        else
        {
            m_even.gameObject.SetActive(true);
            m_even.SetDirectionLine(record);
        }
    }
}
