/*
 * On start, sets the checking and update labels to the strings Lang.Instance.getValue returns for
 * two keys; the other Text fields are not touched here.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_Title_VersionCheck : MonoBehaviour
{
    public Text m_txtCheking;
    public Text m_txtUpdate;
    public Text m_btnUpdate;
    public Text m_txtError;
    public Text m_btnRetry;
    public Text m_btnExit;
    public Text m_btnExit2;

    // Use this for initialization
    void Start ()
    {
        m_txtCheking.text = Lang.Instance.getValue("VersionCheck");
        m_txtUpdate.text = Lang.Instance.getValue("NewVersion");
    }
}
