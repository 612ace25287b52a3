/*
 * Configuration rows for the ActiveFunc and ActiveItem tables. ActiveFunc holds a function name
 * with two counts and an active id. ActiveItem keeps paired adr_ and ios_ descriptions and keys.
 * Every column must be present, and the numeric ones must be integer text.
 */
using UnityEngine;
using System.Collections;

namespace TribeMaster.Conf
{
    public class ActiveFunc
    {
        public string func;
        public int normal_num;
        public int active_num;
        public int active_id;

        //------------------------------------------------------------------

        public ActiveFunc(Hashtable table)
        {
            this.func = table["func"].ToString();
            this.normal_num = int.Parse(table["normal_num"].ToString());
            this.active_num = int.Parse(table["active_num"].ToString());
            this.active_id = int.Parse(table["active_id"].ToString());
        }
    }

    public class ActiveItem
    {
        public int id;
        public string key;
        public string name;
        public string adr_desc;
        public string ios_desc;
        public string adr_key;
        public string ios_key;

        //------------------------------------------------------------------

        public ActiveItem(Hashtable table)
        {
            // Only id is parsed as a number. The other six columns are stored as text.
            this.id = int.Parse(table["id"].ToString());
            this.key = table["key"].ToString();
            this.name = table["name"].ToString();
            this.adr_desc = table["adr_desc"].ToString();
            this.ios_desc = table["ios_desc"].ToString();
            this.adr_key = table["adr_key"].ToString();
            this.ios_key = table["ios_key"].ToString();
        }
    }
}
