/*
 * Turns on one of four direction-line objects for a record, chosen by its isLeft and is3Line
 * flags; it never turns any off, so lines set earlier on the same instance stay visible.
 */
using UnityEngine;

public class Record_OddEven : MonoBehaviour {

    public GameObject left3;
    public GameObject left4;
    public GameObject right3;
    public GameObject right4;

    public void SetDirectionLine(RecordInfo record)
    {
        if(record.isLeft)
        {
            if(record.is3Line)
            {
                left3.SetActive(true);
            }
            else
            {
                left4.SetActive(true);
            }
        }
        else
        {
            if(record.is3Line)
            {
                right3.SetActive(true);
            }
            else
            {
                right4.SetActive(true);
            }
        }
    }
}
