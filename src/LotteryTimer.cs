/*
 * Counts down to a round's result time using the device clock shifted by a server offset, shown as
 * HH:MM:SS; RemainSeconds returns the last value NextTurnCount computed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LotteryTimer : MonoBehaviour
{
    public Text m_TimerText;
    long totalSeconds = 0;
    long syncSeconds = 0;

    public void NextTurnCount(long resultTime)
    {
        // Leaves totalSeconds at its previous value.
        if (resultTime <= 0)
        {
            m_TimerText.text = "--:--:--";
            return;
        }

        long now = (long)(System.DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
        totalSeconds = (int)(resultTime - (now + syncSeconds));

        if(totalSeconds < 0)
        {
            totalSeconds = 0;
        }
        // Hours wrap at one day: 3725 seconds shows 01:02:05, 90000 shows 01:00:00.
        string text = (totalSeconds % 86400 / 3600).ToString("D2") + ":" + (totalSeconds % 3600 / 60).ToString("D2") + ":" + (totalSeconds % 60).ToString("D2");
        m_TimerText.text = text;
    }

    public long RemainSeconds()
    {
        return totalSeconds;
    }

    public void SetSyncTime(string serverTime)
    {
        Debug.Log("SetSyncTime");
        // Server Unix seconds minus device Unix seconds, e.g. 1000 and 990 give +10.
        syncSeconds = Int64.Parse(serverTime) - (long)(System.DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
    }

}
