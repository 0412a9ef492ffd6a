/*
 * Runs one racer's betting panel. The amount is set with the plus and minus buttons or typed in,
 * and is held between 500 and 100000. The bet button checks the user's money and opens a
 * confirmation popup whose confirm action is Betting. Betting sends the recorded result time, the
 * amount and this racer's order. It blocks the other racers' bet buttons until the reply arrives,
 * and a successful reply shows the placed amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterBetting : MonoBehaviour
{
    private const int BAT_MONEY_MIN = 500;
    private const int BAT_MONEY_MAX = 100000;
    private const int BAT_MONEY_PLUS = 100;

    public RacingManager manager;
    public RacingPlayManager playmanager;
    public int order;
    public InputField m_money;
    public Button m_btnBetting;
    public Button m_btnPlus;
    public Button m_btnMinus;
    public Text m_textCompleteMoney;
    public CharacterBetting[] another_animal;
    public bool doBetting = false;

    /// <summary>
    /// The amount starts at the minimum, and Start copies it into the input field.
    /// </summary>
    private int bettingMoney = BAT_MONEY_MIN;

    /// <summary>
    /// The getter treats a hidden bet button as a finished bet. Setting true hides the amount field
    /// and all three buttons. Setting false shows them again and also hides the placed-amount text.
    /// </summary>
    public bool betFinish {
        get { return !m_btnBetting.gameObject.activeSelf; }

        set {
            m_btnBetting.gameObject.SetActive (!value);
            m_money.gameObject.SetActive (!value);
            m_btnPlus.gameObject.SetActive (!value);
            m_btnMinus.gameObject.SetActive (!value);

            if (value == false && m_textCompleteMoney.gameObject.activeSelf)
                m_textCompleteMoney.gameObject.SetActive (false);
        }
    }
    public bool interactable {
        get { return m_btnBetting.interactable; }

        set {
            m_btnBetting.interactable = value;
            m_money.interactable = value;
            m_btnPlus.interactable = value;
            m_btnMinus.interactable = value;
        }
    }
    /// <summary>
    /// Only the bet button is toggled here, unlike interactable, so the amount can still be edited
    /// while the button is paused.
    /// </summary>
    public bool bettingPause {
        set { m_btnBetting.interactable = !value; }
    }

    void Start() {
        m_money.text = bettingMoney.ToString ();
    }

    /// <summary>
    /// Resets the panel for a new round with the controls shown and enabled and no bet recorded.
    /// The entered amount is kept.
    /// </summary>
    public void Init()
    {
        doBetting = false;
        interactable = true;
        betFinish = false;
        bettingPause = false;
    }

    public void OnClickPlus()
    {
        GameObject obj = GameObject.Find ("SEPlayer");
        if (obj != null)
            obj.GetComponent<SEPlayer> ().play (SEPlayer.BUTTON);

        bettingMoney += BAT_MONEY_PLUS;
        // Steps of 100 from 500 reach 100000 exactly. One more press gives 100100, which is
        // clamped back to 100000 with an error popup.
        if (bettingMoney > BAT_MONEY_MAX) {
            manager.ErrorPopup (Lang.Instance.getValue ("Max10000"));
            bettingMoney = BAT_MONEY_MAX;
        }
        m_money.text = bettingMoney.ToString ();
    }

    public void OnClickMinus()
    {
        GameObject obj = GameObject.Find ("SEPlayer");
        if (obj != null)
            obj.GetComponent<SEPlayer> ().play (SEPlayer.BUTTON);

        bettingMoney -= BAT_MONEY_PLUS;
        if (bettingMoney < BAT_MONEY_MIN) {
            manager.ErrorPopup (Lang.Instance.getValue ("Min1000"));
            bettingMoney = BAT_MONEY_MIN;
        }
        m_money.text = bettingMoney.ToString ();
    }

    public void InputBettingMoney() {
        // Text that is not a number becomes 0 and falls into the minimum branch. For example,
        // "abc" becomes 500 with a popup.
        if (!int.TryParse (m_money.text, out bettingMoney))
            bettingMoney = 0;
        if (bettingMoney > BAT_MONEY_MAX) {
            manager.ErrorPopup (Lang.Instance.getValue ("Max10000"));
            bettingMoney = BAT_MONEY_MAX;
        } else if (bettingMoney < BAT_MONEY_MIN) {
            manager.ErrorPopup (Lang.Instance.getValue ("Min1000"));
            bettingMoney = BAT_MONEY_MIN;
        }

        m_money.text = bettingMoney.ToString ();
    }

    public void OnClickBatting()
    {
        // The money check happens only here, before confirmation. Betting does not check it again.
        if (USER.MyInfo.money < bettingMoney) {
            manager.ErrorPopup (Lang.Instance.getValue ("LostAllMoney"));
            return;
        }

        GameObject obj = GameObject.Find ("SEPlayer");
        if (obj != null)
            obj.GetComponent<SEPlayer> ().play (SEPlayer.BETTING);

        manager.ShowPopup2 (Lang.Instance.getValue ("Betting"), Lang.Instance.getValue ("BetAlert2"), Betting, null);
    }

    public void Betting()
    {
        // Other racers' bet buttons stay disabled while the request is pending and are re-enabled
        // when the reply arrives. A refused bet shows this racer's controls again.
        for (int i = 0; i < another_animal.Length; i++)
            another_animal [i].bettingPause = true;

        WebProtocolManager.Instance.RacingBatting ((success, text) => {
            for (int i = 0; i < another_animal.Length; i++)
                another_animal [i].bettingPause = false;

            if (success)
            {
                BettingComplete ();
                WebProtocolManager.Instance.GetMyInfo ();
            }
            else
            {
                manager.ErrorPopup (text);
                betFinish = false;
            }
        }, playmanager.record.result_time, bettingMoney, order);

        // The controls are hidden as soon as the request has been issued. The failure branch of
        // the callback sets this back to false.
        betFinish = true;
    }

    /// <summary>
    /// Applies an amount supplied from outside. Values below 500 are ignored, so nothing is marked
    /// as bet.
    /// </summary>
    public void BettingComplete(int money)
    {
        if (money < BAT_MONEY_MIN)
            return;

        SetMoney (money);
        BettingComplete ();
    }

    void BettingComplete()
    {
        doBetting = true;
        // "N0" adds digit grouping and drops decimals, so 12500 shows as "12,500" in a culture
        // that uses comma separators.
        m_textCompleteMoney.text = string.Format ("{0:N0}", bettingMoney);
        m_textCompleteMoney.gameObject.SetActive (true);
    }

    void SetMoney(int money)
    {
        bettingMoney = money;
        m_money.text = bettingMoney.ToString ();
    }
}
