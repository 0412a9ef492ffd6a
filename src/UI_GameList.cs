/*
 * Runs a horizontal carousel of game entries in a ScrollRect. Start places one normalized stop per
 * entry. DragEnd picks a stop and sets it as the target, Update eases the scroll position toward
 * that target each frame, and OnDrag cancels the easing. Every frame, entries are also scaled and
 * faded by their distance from the current position. The selected index sets the title text and
 * which userInfo object is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameList : MonoBehaviour
{
    private const float SMALLSCALE = 0.7f;
    private int select = 1;
    public Text m_textTitle;
    public ListItem_Game[] screenObjects;
    public GameObject[] userInfo;
    private float[] points;
    private float stepSize;
    public bool snapInH = true;

    private ScrollRect scroll;
    private bool LerpH;
    private float targetH;
    private float middlePos;

    void Start()
    {
        int length = screenObjects.Length;
        scroll = this.gameObject.GetComponent<ScrollRect>();
        scroll.inertia = false;

        if(length > 0)
        {
            points = new float[length];
            // Stops are evenly spaced from 0 to 1; for 5 entries stepSize is 0.25 and the points
            // are 0, 0.25, 0.5, 0.75, 1.
            stepSize = 1f/(length-1);
            for (int i = 0; i < length; i++)
            {
                points[i] = i*stepSize;
            }
            middlePos = points[points.Length/2];
        }
        else
        {
            points[0] = 0;
        }
        m_textTitle.text = screenObjects[select].m_title;
    }

    void Update()
    {
        ControlScale();

        if(LerpH)
        {
            // Lerp moves a fraction 100 * elasticity * deltaTime of the remaining gap per frame;
            // with elasticity 0.1 and a frame of 0.016 s that is 0.16 of the gap.
            scroll.horizontalNormalizedPosition = Mathf.Lerp(scroll.horizontalNormalizedPosition,targetH,100*scroll.elasticity*Time.deltaTime);
            // The lerp ends on reaching its target, or when OnDrag clears LerpH.
            if(Mathf.Approximately(scroll.horizontalNormalizedPosition,targetH))
            {
                LerpH = false;
            }
        }
    }
    //Drag 종료
    public void DragEnd()
    {
        if(scroll.horizontal && snapInH)
        {
            int saveSelect = select;
            // With select 1 at 0.25 and a release at 0.45, index 2 at 0.5 is the only other point
            // within 0.25, so it becomes the new selection.
            select = FindNearest(scroll.horizontalNormalizedPosition,points, saveSelect);
            targetH = points[select];
            LerpH = true;
            if(select != saveSelect)
            {
                GameObject seplayer = GameObject.Find ("SEPlayer");
                if(seplayer != null)
                    seplayer.GetComponent<SEPlayer> ().play (SEPlayer.ICON_SCROLL); // play sound

                m_textTitle.text = screenObjects[select].m_title;
                // userInfo is indexed in parallel with screenObjects.
                userInfo[saveSelect].SetActive(false);
                userInfo[select].SetActive(true);
            }
        }
    }

    public void OnDrag()
    {
        LerpH = false;
    }

    int FindNearest(float f,float[] array, int origin)
    {
        // Only points other than origin are checked, and each must be closer than the best so far,
        // starting from 0.25; if none qualifies, origin is returned.
        float distance = 0.25f;
        int returnValue = origin;
        for (int i = 0; i < array.Length; i++)
        {
            if(i != origin)
                if(Mathf.Abs(array[i] - f) < distance)
                {
                    Debug.Log("B : " + distance);
                    distance = Mathf.Abs(array[i] - f);
                    Debug.Log("A : " + distance);
                    returnValue = i;
                }
        }
        return returnValue;
    }
    void ControlScale()
    {
        for (int i = 0; i < screenObjects.Length; i++)
        {

            float currentDistance = Mathf.Abs(points[i]-scroll.horizontalNormalizedPosition);
            // Entries one full step or more away stay at 0.7 scale and alpha.
            if(currentDistance >= stepSize)
            {
                screenObjects[i].GetComponent<RectTransform>().localScale = new Vector2(SMALLSCALE,SMALLSCALE);
                screenObjects[i].GetComponentInChildren<Image>().color = new Color(1,1,1,SMALLSCALE);
            }
            else
            {
                // Scale and alpha fall linearly from 1 at the stop to 0.7 one step away; with
                // stepSize 0.25 and distance 0.125, rate is 1 - 0.5*0.3 = 0.85.
                float rate = (1 - ((currentDistance/stepSize)* 0.3f));
                screenObjects[i].GetComponent<RectTransform>().localScale = new Vector2(rate,rate);
                screenObjects[i].GetComponentInChildren<Image>().color = new Color(1,1,1,rate);
            }
        }
    }
}
