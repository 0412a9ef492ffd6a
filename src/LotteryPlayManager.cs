/*
 * Drives the lottery betting screen. It syncs clocks with the server at start and on resume, and
 * polls round info every 10 seconds. Each frame it feeds the round's result time to LotteryTimer
 * and requests the player's info once the countdown reaches zero. SetInfo turns the round JSON
 * into labels, the round id and the bet button state. A bet goes from OnClickBatting through
 * validation and a confirm popup to Batting, which sends the numbers and stake and resets the
 * inputs on success.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System;

public class LotteryPlayManager : MonoBehaviour
{
    public LottoryManager manager;
    public Text textSetindex;
    public Text textValue;
    public Text textStatus;
    public Text textCurrentValue;
    public GameObject PanelList;
    public GameObject PanelBetting;

    public AlreadyNumbers m_already;
    public LotteryTimer m_timer;
    public Button m_btnBetting;
    public NumberPad m_pad;
    public DateTime date;

    bool doBatting = false;
    bool isPlay = false;
    public int gameID = 0;
    /// <summary>
    /// Round result time in Unix seconds, as LotteryTimer compares it; 0 means no open round and
    /// makes the timer show dashes.
    /// </summary>
    long resultTime = 0;
    public LotteryBettingList m_bettingList;
    /// <summary>
    /// Keeps the "can't bet" popup to a single showing for this object's lifetime, however many
    /// polls report betting closed.
    /// </summary>
    private bool isCantBetIntro = false;

    void Start()
    {
        Init();

        // Only this first load also initialises the betting list; later polls through GetInfo
        // update round info alone.
        WebProtocolManager.Instance.GetLotteryInfo((success, text) =>
        {
            if (success)
            {
                SetInfo(text);
                m_bettingList.Init();
            }
            else
            {
                manager.ErrorPopup(text);
            }
        });

        // First poll 10 seconds after Start, then every 10 seconds.
        InvokeRepeating("GetInfo", 10f, 10f);
    }

    /// <summary>
    /// Shows the list panel and starts two independent clock requests; either failure shows an
    /// error popup.
    /// </summary>
    void Init()
    {
        PanelList.SetActive(true);
        PanelBetting.SetActive(false);

        //server Time
        WebProtocolManager.Instance.GetTime((success, text) =>
        {
            if (success)
            {
                SERVERDATA.ServerTime = Convert.ToDateTime(text);
            }
            else
            {
                manager.ErrorPopup(text);
            }
        });

        // server sec time
        WebProtocolManager.Instance.GetSecTime((success, text) =>
        {
            if (success)
            {
                m_timer.SetSyncTime(text);
            }
            else
            {
                manager.ErrorPopup(text);
            }
        });



    }

    /// <summary>
    /// Only on resume are both clocks requested again, so the countdown uses a fresh offset after
    /// time in the background.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus == false)
        {
            //server Time
            WebProtocolManager.Instance.GetTime((success, text) =>
            {
                if (success)
                {
                    SERVERDATA.ServerTime = Convert.ToDateTime(text);
                }
                else
                {
                    manager.ErrorPopup(text);
                }
            });

            // server sec time
            WebProtocolManager.Instance.GetSecTime((success, text) =>
            {
                if (success)
                {
                    m_timer.SetSyncTime(text);
                }
                else
                {
                    manager.ErrorPopup(text);
                }
            });
        }
        
    }

    //'베팅하러가기' 버튼 클릭
    public void GoBetting()
    {
        GameObject obj = GameObject.Find("SEPlayer");
        if (obj != null)
        {
            SEPlayer seObj = obj.GetComponent<SEPlayer>();
            seObj.play(SEPlayer.BUTTON);
        }
        PanelList.SetActive(false);
        PanelBetting.SetActive(true);
    }

    public void GoList()
    {
        PanelList.SetActive(true);
        PanelBetting.SetActive(false);
    }

    public void SetMoney(int money)
    {

    }

    void Update()
    {
        NextTurnCount();
    }

    //remain time update
    void NextTurnCount()
    {
        m_timer.NextTurnCount(resultTime);
        CheckTimeZero();
    }

    /// <summary>
    /// GetMyInfo is requested once a round, when its result time is reached; SetInfo clears isPlay
    /// when a new round arrives. totalSeconds starts at 0 and stays unchanged while resultTime is 0,
    /// so this branch also runs on the first frame, before round info arrives.
    /// </summary>
    bool CheckTimeZero()
    {
        if (m_timer.RemainSeconds() <= 0 && !isPlay)
        {
            isPlay = true;
            WebProtocolManager.Instance.GetMyInfo();
            return true;
        }

        if (isPlay)
        {
            return true;
        }

        return false;
    }

    public void GetInfo()
    {
        WebProtocolManager.Instance.GetLotteryInfo((success, text) =>
        {
            if (success)
            {
                SetInfo(text);
            }
            else
            {
                manager.ErrorPopup(text);
            }
        });
    }

    /// <summary>
    /// Handles two payload shapes. A set of "--" means no open round: raw values are shown,
    /// resultTime drops to 0 and betting is locked. Otherwise set and value are decorated, the
    /// result time is stored and the batting flag decides whether the bet button works.
    /// </summary>
    void SetInfo(string text)
    {
        JSONNode json = JSONNode.Parse(text);
        string set = json["set"];
        string value = json["value"];
        // Keeps the previous drawn number so the renew sound at the end plays only when the shown
        // number changes.
        string number = textCurrentValue.text;

        if (set.Equals("--"))
        {
            textSetindex.text = set;
            textValue.text = value;
            textStatus.text = json["status"];
            textCurrentValue.text = json["number"];
            gameID = json["game_id"].AsInt;
            resultTime = 0;
            GoList();
            m_btnBetting.interactable = false;
            if (!isCantBetIntro)
            {
                manager.ErrorPopup(Lang.Instance.getValue("CantBetTime"));
                isCantBetIntro = true;
            }
        }

        else{
            // Shows the last character of set larger and in red, e.g. "1234" becomes "123" plus a
            // highlighted "4"; an empty set makes Substring throw.
            string setLastIndex = set.Substring(set.Length - 1, 1);
            set = set.Substring(0, set.Length - 1);

            // value needs at least four characters: "12,345" gives head "12", mark "," and tail
            // "345", with the mark highlighted.
            string valueHead = value.Substring(0, value.Length - 4);
            string valueMark = value.Substring(value.Length - 4, 1);
            string valueTail = value.Substring(value.Length - 3, 3);
            textSetindex.text = set + "<size=40><color=#FF1212>" + setLastIndex + "</color></size>";
            textValue.text = valueHead + "<size=40><color=#FF1212>" + valueMark + "</color></size>" + valueTail;
            textStatus.text = json["status"];
            textCurrentValue.text = json["number"];
            gameID = json["game_id"].AsInt;
            // The comparison must come before the assignment below; assigning first would make the
            // test always false.
            if (resultTime != json["utc_result_time"].AsLong)
                isPlay = false;
            resultTime = json["utc_result_time"].AsLong;

            // A batting value of 1 forces the list panel and disables the bet button; any other
            // value re-enables it.
            if (json["batting"].AsInt == 1)
            {
                GoList();
                m_btnBetting.interactable = false;
                if (!isCantBetIntro)
                {
                    manager.ErrorPopup(Lang.Instance.getValue("CantBetTime"));
                    isCantBetIntro = true;
                }
            }
            else
            {
                m_btnBetting.interactable = true;
            }
        }







        if (!number.Equals(textCurrentValue.text))
        {
            GameObject obj = GameObject.Find("SEPlayer");
            if (obj != null)
            {
                SEPlayer seObj = obj.GetComponent<SEPlayer>();
                seObj.play(SEPlayer.RENEW);
            }
        }
    }

    public void OnClickBatting()
    {
        // A failed check has already shown its error popup; otherwise the confirm popup runs
        // Batting only on OK.
        if (InvalidBatting()) return;
        
        GameObject obj = GameObject.Find("SEPlayer");
        if (obj != null)
        {
            SEPlayer seObj = obj.GetComponent<SEPlayer>();
            seObj.play((int)SFX.BetOk);

        }

        manager.ShowPopup2(
            Lang.Instance.getValue("Betting"),
            Lang.Instance.getValue("BetAlert2"),
            Batting
        );
    }

    public void Batting()
    {
        // Round id, chosen number list and per-number stake are read when the request is made, not
        // when the response arrives.
        WebProtocolManager.Instance.LotteryBatting((success, text) =>
        {
            if (success)
            {
                GameObject obj = GameObject.Find("SEPlayer");
                if (obj != null)
                {
                    SEPlayer seObj = obj.GetComponent<SEPlayer>();
                    seObj.play((int)SFX.BtnSound);

                }
                // Clears the chosen numbers and pad digits, reloads the betting list, returns to
                // the list panel and refreshes the player's money.
                m_already.Clear();
                m_pad.Clear();
                // Resets the stake to NumberPad's minimum.
                m_pad.BettingMoney = NumberPad.BAT_MONEY_MIN;
                m_bettingList.Init();
                GoList();
                WebProtocolManager.Instance.GetMyInfo();
            }
            else
            {
                manager.ErrorPopup(text);
            }
        }, gameID, m_already.list, m_pad.BettingMoney);
    }

    //베팅하중 잘못된 금액 체크
    private bool InvalidBatting()
    {
        if (m_pad.BettingMoney == 0)
        {
            manager.ErrorPopup(Lang.Instance.getValue("InputBet"));
            return true;
        }
        else if (m_already.list.Count == 0)
        {
            manager.ErrorPopup(Lang.Instance.getValue("InputNum"));
            return true;
        }
        else if (USER.MyInfo.money < (m_pad.BettingMoney * m_already.list.Count))
        {
            manager.ErrorPopup(Lang.Instance.getValue("NotEnoughMoney"));
            return true;
        }

        return false;
    }

}
