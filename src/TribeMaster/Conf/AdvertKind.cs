/*
 * Configuration row for one advert kind, read from a Hashtable. BornManager adds born to level ×
 * 100 to choose a BornItem. Any missing key throws.
 */
using UnityEngine;
using System.Collections;

namespace TribeMaster.Conf
{
    public class AdvertKind
    {
        public int kind;
        public int born;
        public int fortune;

        //------------------------------------------------------------------

        public AdvertKind(Hashtable table)
        {
            this.kind = int.Parse(table["kind"].ToString());
            this.born = int.Parse(table["born"].ToString());
            this.fortune = int.Parse(table["fortune"].ToString());
        }
    }
}
