/*
 * Configuration rows for achievements, parsed from Hashtables. AchievItem passes the same table to
 * its EffectObject base before reading its own columns. Every column is required: a missing key
 * gives null and ToString throws, and non-numeric text makes int.Parse throw.
 */
using UnityEngine;
using System.Collections;

namespace TribeMaster.Conf
{
    public class AchievItem : EffectObject
    {
        public int id;
        public int kind;
        public int next;
        public string name;
        public string desc;
        public int limit;

        //------------------------------------------------------------------

        public AchievItem(Hashtable table) : base(table)
        {
            this.id = int.Parse(table["id"].ToString());
            this.kind = int.Parse(table["kind"].ToString());
            this.next = int.Parse(table["next"].ToString());
            this.name = table["name"].ToString();
            this.desc = table["desc"].ToString();
            this.limit = int.Parse(table["limit"].ToString());
        }
    }

    /// <summary>
    /// AchievKind does not derive from EffectObject, so only these six columns are read from its
    /// table.
    /// </summary>
    public class AchievKind
    {
        public int kind;
        public int grade;
        public string name;
        public int stat;
        public int use;
        public int start;

        //------------------------------------------------------------------

        public AchievKind(Hashtable table)
        {
            this.kind = int.Parse(table["kind"].ToString());
            this.grade = int.Parse(table["grade"].ToString());
            this.name = table["name"].ToString();
            this.stat = int.Parse(table["stat"].ToString());
            this.use = int.Parse(table["use"].ToString());
            this.start = int.Parse(table["start"].ToString());
        }
    }
}
