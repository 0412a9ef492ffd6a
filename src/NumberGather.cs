/*
 * Adds preset groups of two-digit numbers to an AlreadyNumbers list; each method appends its
 * numbers, then calls Resize and Sort. Groups come from digit patterns: equal digits, neighbouring
 * digits, odd or even tens and ones, digits five apart, fixed pairs, a given digit in either or
 * one place, and digit sums. On shows the panel and Close plays its exit animation.
 */
using UnityEngine;

public class NumberGather : MonoBehaviour
{
    public AlreadyNumbers already;

    public void Pair() //同数
    {
        for (int i = 0; i < 10; ++i)
        {
            // Gives 00, 11, up to 99: ten numbers.
            int n = i * 10 + i;
            already.AddNumber(n.ToString("D2"));
        }
        already.Resize();
        already.Sort();
    }

    public void Brothers()
    {
        for (int i = 0; i < 10; ++i)
        {
            int n1 = i;
            int n2 = i + 1;
            // Neighbours in both orders with 9 wrapping to 0, e.g. i = 9 adds "90" and "09": 20
            // strings in all.
            if (n2 == 10) n2 = 0;

            already.AddNumber(n1.ToString() + n2.ToString());
            already.AddNumber(n2.ToString() + n1.ToString());
        }
        already.Resize();
        already.Sort();
    }

    public void OddOdd() //1홀
    {
        // i is the tens digit and j the ones digit, so 5 by 5 gives 25 numbers from 11 to 99; the
        // three methods below vary only which parity each loop starts from.
        for (int i = 1; i < 10; i += 2)
        {
            for (int j = 1; j < 10; j += 2)
            {
                int n = i * 10 + j;
                already.AddNumber(n.ToString("D2"));
            }
        }
        already.Resize();
        already.Sort();
    }

    public void EvenEven() //1짝
    {
        for (int i = 0; i < 10; i += 2)
        {
            for (int j = 0; j < 10; j += 2)
            {
                int n = i * 10 + j;
                already.AddNumber(n.ToString("D2"));
            }
        }
        already.Resize();
        already.Sort();
    }

    public void OddEven() //2홀
    {
        for (int i = 1; i < 10; i += 2)
        {
            for (int j = 0; j < 10; j += 2)
            {
                int n = i * 10 + j;
                already.AddNumber(n.ToString("D2"));
            }
        }
        already.Resize();
        already.Sort();
    }

    public void EvenOdd() //2짝
    {
        for (int i = 0; i < 10; i += 2)
        {
            for (int j = 1; j < 10; j += 2)
            {
                int n = i * 10 + j;
                already.AddNumber(n.ToString("D2"));
            }
        }
        already.Resize();
        already.Sort();
    }

    public void Power() //파워
    {
        // Digits five apart in both orders: 05, 50, 16, 61, up to 49, 94.
        for (int i = 0; i < 5; i++)
        {
            int n1 = i;
            int n2 = i + 5;

            already.AddNumber(n1.ToString() + n2.ToString());
            already.AddNumber(n2.ToString() + n1.ToString());
        }
        already.Resize();
        already.Sort();
    }

    public void Constellation()
    {
        already.AddNumber("07");
        already.AddNumber("70");
        already.AddNumber("18");
        already.AddNumber("81");
        already.AddNumber("24");
        already.AddNumber("42");
        already.AddNumber("35");
        already.AddNumber("53");
        already.AddNumber("69");
        already.AddNumber("96");


        already.Resize();
        already.Sort();
    }

    /// <summary>
    /// no is used as given, so "3" gives 03, 30, 13, 31 and so on, and "33" is added twice, once
    /// from each side.
    /// </summary>
    public void Relative(string no)
    {
        for (int i = 0; i < 10; i++)
        {
            string n1 = i.ToString();

            already.AddNumber(n1 + no);
            already.AddNumber(no + n1);
        }
        already.Resize();
        already.Sort();
    }

    public void first(string no)
    {
        for (int i = 0; i < 10; i++)
        {
            string n1 = i.ToString();
            already.AddNumber(no + n1);
        }
        already.Resize();
        already.Sort();
    }

    public void Last(string no)
    {
        for (int i = 0; i < 10; i++)
        {
            string n1 = i.ToString();
            already.AddNumber(n1 + no);
        }
        already.Resize();
        already.Sort();
    }

    /// <summary>
    /// Pairs whose digit sum ends in no, e.g. 3 gives 03, 12, 21, 30, 49, 58, 67, 76, 85, 94; a no
    /// outside 0 to 9 matches nothing.
    /// </summary>
    public void Plus(int no)
    {
        for (int i = 0; i < 10; i++)
        {
            for (int j = 0; j < 10; j++)
            {
                if ((i + j) % 10 == no)
                {
                    already.AddNumber(i.ToString() + j.ToString());
                }
            }
        }
        already.Resize();
        already.Sort();
    }

    public void On()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        // Hides through the PopupEffAni closing animation, with no callback.
        GetComponent<PopupEffAni>().Off(null);
    }
}
