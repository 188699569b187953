/*
 * Two integer random helpers: one draws from [min, max) but steers away from one excluded value,
 * the other draws count distinct values from [min, max).
 */
using UnityEngine;
using System.Collections.Generic;

public class XMath {
    public static int RandomRangeExclusive(int min, int max, int exc)
    {
        int ret = Random.Range(min, max);
        // On hitting the excluded value, takes the next integer instead, wrapping to min when that
        // would reach max; e.g. min 0, max 3, exc 2 draws 2 and returns 0.
        if (ret == exc)
        {
            if((ret + 1) >= max)
            {
                ret = min;
            }
            else
            {
                ret++;
            }
        }
        return ret;
    }

    public static int[] RandomRange(int min, int max, int count)
    {
        List<int> values = new List<int>();
        if(min == max)
        {
            for(int i = 0; i < count;++i)
            {
                values.Add(min);
            }
        }
        else
        {
            System.Random r = new System.Random();
            for (int i = 0; i < count; ++i)
            {
                int num;
                // Redraws until an unused value appears, so count must not exceed max - min or
                // this loop never ends.
                do
                {
                    num = r.Next(min, max);
                } while (values.IndexOf(num) != -1);
                values.Add(num);
            }
        }

        return values.ToArray();
    }
}
