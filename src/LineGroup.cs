/*
 * Plays a set of line animations one after another. Draw resets them all first, plays a snap sound
 * as each line starts, and finishes only when the last line has fully grown.
 */
using System.Collections;
using UnityEngine;

public class LineGroup : MonoBehaviour
{
    public LineAnimation[] m_LineArray;

    public void Init()
    {
        for (int i = 0; i < m_LineArray.Length; i++)
        {
            m_LineArray[i].Init();
        }
    }
    public IEnumerator Draw()
    {
        for (int i = 0; i < m_LineArray.Length; i++)
        {
            m_LineArray[i].Init();
        }

        for (int i = 0; i < m_LineArray.Length; i++)
        {
            GameObject seplayer = GameObject.Find("SEPlayer");
            if (seplayer != null)
            {
                seplayer.GetComponent<SEPlayer>().play(SEPlayer.LADDER_SNAP);
            }
            // Waits for this line to finish growing before starting the next one.
            yield return StartCoroutine(m_LineArray[i].Draw());
        }
    }
}
