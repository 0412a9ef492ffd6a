/*
 * Grows a UI element's scale from m_initScale up to 1 on each axis. The rate is normalized so
 * every line extends by the same number of layout units per second whatever its size.
 */
using UnityEngine;
using System.Collections;

public class LineAnimation : MonoBehaviour {
    private const float SPEED = 500;
    private RectTransform m_rect;

    public Vector3 m_initScale;
    public Vector2 m_speed;

    void Awake()
    {
        m_rect = GetComponent<RectTransform>();
        // Converts m_speed into scale per second. An x speed of 1 on a 250-wide rect gives 2, so
        // the width fills in half a second, at 500 units per second.
        m_speed = new Vector2(m_speed.x / m_rect.sizeDelta.x * SPEED, m_speed.y / m_rect.sizeDelta.y * SPEED);
    }

    public void Init()
    {
        m_rect.localScale = m_initScale;
    }

    public IEnumerator Draw(){

        // Loops until both axes reach 1, clamping each one so it stops at exactly 1.
        while (m_rect.localScale.x < 1 || m_rect.localScale.y < 1)
        {
            var x = m_rect.localScale.x + (m_speed.x * Time.deltaTime);
            var y = m_rect.localScale.y + (m_speed.y * Time.deltaTime);
            if (x > 1) x = 1;
	        if ( y > 1) y = 1;
	        
	        m_rect.localScale = new Vector3( x, y, 1);
	        yield return new WaitForEndOfFrame();
        }
    }
}
