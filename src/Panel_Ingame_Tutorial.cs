using UnityEngine;

/// <summary>
/// Tutorial pages shown one at a time from the first. After the last page the panel hides.
/// </summary>
public class Panel_Ingame_Tutorial : MonoBehaviour
{
    public GameObject[] m_pages;

    private int m_index;

    void OnEnable()
    {
        m_index = 0;
        ShowPage();
    }

    public void NextTutorial()
    {
        m_index++;
        if (m_index >= m_pages.Length)
        {
            gameObject.SetActive(false);
            return;
        }
        ShowPage();
    }

    private void ShowPage()
    {
        for (int i = 0; i < m_pages.Length; i++)
        {
            m_pages[i].SetActive(i == m_index);
        }
    }
}
