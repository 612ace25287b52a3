/*
 * Configuration rows for birth settings. BornItem values are looked up by BornManager.BuildData
 * under keys of level × 100 plus the advert kind's born value. talent and count are each read as
 * the first two entries of a list column.
 */
using UnityEngine;
using System.Collections;

namespace TribeMaster.Conf
{
    public class BornDesc
    {
        public int level;
        public string desc;

        public BornDesc(Hashtable table)
        {
            this.level = int.Parse(table["level"].ToString());
            this.desc = table["desc"].ToString();
        }
    }

    public class BornItem
    {
        public int id;
        public int level;
        public int impact;
        public int repute;
        public int physic;
        public int wisdom;
        public int[] talent;
        public int[] count;

        //------------------------------------------------------------------

        public BornItem(Hashtable table)
        {
            this.id = int.Parse(table["id"].ToString());
            this.level = int.Parse(table["level"].ToString());
            this.impact = int.Parse(table["impact"].ToString());
            this.repute = int.Parse(table["repute"].ToString());
            this.physic = int.Parse(table["physic"].ToString());
            this.wisdom = int.Parse(table["wisdom"].ToString());
            this.talent = new int[2];
            // If the column is not an ArrayList, list is null and indexing throws. A list needs at
            // least two entries, and any extra entries are ignored.
            ArrayList list = table["talent"] as ArrayList;
            this.talent[0] = int.Parse(list[0].ToString());
            this.talent[1] = int.Parse(list[1].ToString());
            this.count = new int[2];
            // The same two-entry rule applies to count.
            list = table["count"] as ArrayList;
            this.count[0] = int.Parse(list[0].ToString());
            this.count[1] = int.Parse(list[1].ToString());
        }
    }
}
