/*
 * Drives the ladder countdown. SetSyncTime records how far the server clock is ahead of the
 * device. NextTurnCount then turns a round's end time into remaining seconds, the mm:ss text, the
 * date and round label, and the circular fill. RemainSeconds returns the last computed value and
 * starts a ticking sound in the final 30 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LadderTimer : MonoBehaviour {
    public Image m_timerCircleFill;
    public Text m_TimerText;
    public Text m_textTurnCount;

    private int totalSeconds;
    private const int SECONDSCYCLE = 120;

    private long syncSeconds = 0;

    Coroutine seCoroutine;

    public void NextTurnCount(long result_time, int turn)
    {
        // remain = result_time(when game ended) - serverCurrentTime
        long localCurrent = (long)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
        // Device Unix seconds plus the offset approximate the server's current time. With
        // result_time 1000, device 900 and offset 20, 80 seconds remain, shown as 01:20.
        totalSeconds = (int)(result_time  - (localCurrent + syncSeconds) );

        if (totalSeconds < 0) totalSeconds = 0;

        int min = totalSeconds / 60;
        int sec = totalSeconds % 60;


        string strTimer = min.ToString("D2") + ":" + sec.ToString("D2");
        m_textTurnCount.text = SERVERDATA.ServerTime.ToString("dd/MM/yyyy") + " " + string.Format(Lang.Instance.getValue("Round"), turn);
        m_TimerText.text = strTimer;
        // The fill grows from 0 at 120 seconds left to 1 at zero. Subtracting the millisecond
        // fraction moves it smoothly between whole-second updates.
        m_timerCircleFill.fillAmount = 1 - (totalSeconds - System.DateTime.Now.Millisecond / 1000f) / SECONDSCYCLE;
    }

    public int RemainSeconds()
    {
		// Starts only with 1 to 30 seconds left and no run active. The coroutine clears its handle
		// after five ticks, so a later call can start another run.
		if( totalSeconds <= 30 && seCoroutine == null && totalSeconds > 0){
			seCoroutine = StartCoroutine( ClockSE() );
		}

        return totalSeconds;
    }

    private IEnumerator ClockSE()
    {
        GameObject seplayer = GameObject.Find("SEPlayer");
        if (seplayer != null)
        {
            for (int i = 0; i < 5 && totalSeconds > 0; i++)
            {
                seplayer.GetComponent<SEPlayer>().play(SEPlayer.CLOCK);
                yield return new WaitForSeconds(1f);
            }
        }

        seCoroutine = null;
    }

    public void SetSyncTime(string serverTime)
    {
        Debug.Log("SetSyncTime");
        syncSeconds = long.Parse(serverTime) - (long)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
    }
}
