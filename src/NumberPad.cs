/*
 * A number pad with two modes that the Add key switches. In number mode digits fill a two-digit
 * bet number that Add pushes into AlreadyNumbers. In money mode digits build the per-number stake,
 * which Add checks against the limits before switching back. Update redraws the typed number, the
 * stake and stake times number count every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberPad : MonoBehaviour
{
    public const int BAT_MONEY_MIN = 100;
    const int BAT_MONEY_MAX = 10000;
    public GameObject m_imageInput;
    public Text m_textNumber;
    public Text m_textEachMoney;
    public Text m_textSumMoney;
    public Text m_textEachMoney2;
    public Text m_textSumMoney2;
    public AlreadyNumbers already;
    public PopupEffScaleAni popup_betting;
    public Text m_textAdd;

    /// <summary>
    /// Tens and ones digits being typed; empty means not entered yet.
    /// </summary>
    string tenNumber = string.Empty;
    string oneNumber = string.Empty;
    /// <summary>
    /// True in number mode, false in money mode.
    /// </summary>
    bool isAddNumber = true;

    /// <summary>
    /// Not clamped while typing, only when Add is pressed in money mode.
    /// </summary>
    public long BettingMoney = BAT_MONEY_MIN;

    void Start()
    {
        m_textAdd.text = Lang.Instance.getValue("Add");
    }

    void Update()
    {
        m_textNumber.text = tenNumber + oneNumber;
        m_textEachMoney.text = string.Format("{0:N0}", BettingMoney);
        m_textSumMoney.text = string.Format("{0:N0}", (BettingMoney * already.Count));
        m_textEachMoney2.text = string.Format("{0:N0}", BettingMoney);
        m_textSumMoney2.text = string.Format("{0:N0}", (BettingMoney * already.Count));
    }

    public void InputNumber(int num)
    {
        GameObject obj = GameObject.Find("SEPlayer");
        if (obj != null)
        {
            SEPlayer seObj = obj.GetComponent<SEPlayer>();
            seObj.play((int)SFX.NumPadInput);

        }
        if (isAddNumber)
        {
            // Once both digits are filled, further digits are ignored.
            if (string.IsNullOrEmpty(tenNumber))
            {
                tenNumber = num.ToString();
            }
            else if (string.IsNullOrEmpty(oneNumber))
            {
                oneNumber = num.ToString();
            }

            m_imageInput.SetActive(true);
        }
        else
        {
            // Appends a digit, e.g. 100 then 5 gives 1005; there is no cap until Add.
            BettingMoney = BettingMoney * 10 + num;
        }
    }

    public void Deleate()
    {
        GameObject obj = GameObject.Find("SEPlayer");
        if (obj != null)
        {
            SEPlayer seObj = obj.GetComponent<SEPlayer>();
            seObj.play((int)SFX.NumPadInput);

        }
        if (isAddNumber)
        {
            if (!string.IsNullOrEmpty(oneNumber))
            {
                oneNumber = string.Empty;
            }
            else if (!string.IsNullOrEmpty(tenNumber))
            {
                tenNumber = string.Empty;
                m_imageInput.SetActive(false);
            }
        }
        else
        {
            // Integer division drops the last digit: 1005 becomes 100, 5 becomes 0.
            BettingMoney = BettingMoney / 10;
        }
    }

    public void Clear()
    {
        tenNumber = string.Empty;
        oneNumber = string.Empty;
        m_imageInput.SetActive(false);
    }

    public void Add()
    {
        if (isAddNumber)
        {
            GameObject obj = GameObject.Find("SEPlayer");
            if (obj != null)
            {
                SEPlayer seObj = obj.GetComponent<SEPlayer>();
                seObj.play((int)SFX.NumPadAdd);
            }

            // 아무것도 입력하지 않았으면 추가하지 않는다.
            if (string.IsNullOrEmpty(tenNumber) || string.IsNullOrEmpty(oneNumber)) return;

            // Reads the digits from the label Update writes rather than from the two fields.
            already.AddNumberForOne(m_textNumber.text);
            Clear();
        }
        else
        {
            // An out-of-range stake is reported and clamped, e.g. 25000 becomes 10000, and the
            // mode stays so the corrected value is seen; only an in-range stake switches modes.
            if (BettingMoney > BAT_MONEY_MAX)
            {
                FindObjectOfType<MySceneManager>().ErrorPopup(
                    string.Format(Lang.Instance.getValue("MaxNum"), BAT_MONEY_MAX));
                BettingMoney = BAT_MONEY_MAX;
                return;
            }
            if (BettingMoney < BAT_MONEY_MIN)
            {
                FindObjectOfType<MySceneManager>().ErrorPopup(
                    string.Format(Lang.Instance.getValue("MinNum"), BAT_MONEY_MIN));
                BettingMoney = BAT_MONEY_MIN;
                return;
            }

            SetModeChange();
        }
    }

    // 입력모드<->금액모드
    public void SetModeChange()
    {
        GameObject obj = GameObject.Find("SEPlayer");
        if (obj != null)
        {
            SEPlayer seObj = obj.GetComponent<SEPlayer>();
            seObj.play((int)SFX.BtnSound);
        }
        // Flipping also clears typed digits; leaving money mode closes the betting popup, entering
        // it shows the popup, and the Add label follows.
        isAddNumber = !isAddNumber;
        Clear();

        if (isAddNumber)
        {
            popup_betting.Off(null);
            m_textAdd.text = Lang.Instance.getValue("Add");
        }
        else
        {
            popup_betting.gameObject.SetActive(true);
            m_textAdd.text = Lang.Instance.getValue("OK");
        }
    }
}
