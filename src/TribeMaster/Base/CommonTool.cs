/*
 * Formats a count for display. Values below 10000 are shown as they are. Larger values are divided
 * by 10000 (万) or 100000000 (亿) with one truncated decimal. Example: 123456 gives "12.3万".
 */
using UnityEngine;

namespace TribeMaster.Base
{
    public class CommonTool
    {
        //---------------------------------------------------------------------

        public static string ValueToCStr(long value)
        {
            // 小于万
            if (value < 10000)
            {
                return value.ToString();
            }

            // 小于亿
            if (value < 100000000)
            {
                int higher = (int)(value / 10000);
                int lower = (int)(value % 10000 / 1000);
                return higher + "." + lower + "万";
            }

            int higher2 = (int)(value / 100000000);
            int lower2 = (int)(value % 100000000 /10000000);
            return higher2 + "." + lower2 + "亿";
        }

        //-----------------------------------------------------------------------
    }
}
