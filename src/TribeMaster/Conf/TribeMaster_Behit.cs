/*
 * Configuration rows for the BehitItem and BehitLoss tables, parsed from Hashtables. Both keep an
 * other_weight and a self_weight. BehitLoss adds an integer loss range and a text desc. A missing
 * key or non-integer text throws during construction.
 */
using UnityEngine;
using System.Collections;

namespace TribeMaster.Conf
{
    public class BehitItem
    {
        public int id;
        public string name;
        public int other_weight;
        public int self_weight;

        //------------------------------------------------------------------

        public BehitItem(Hashtable table)
        {
            this.id = int.Parse(table["id"].ToString());
            this.name = table["name"].ToString();
            this.other_weight = int.Parse(table["other_weight"].ToString());
            this.self_weight = int.Parse(table["self_weight"].ToString());
        }
    }

    public class BehitLoss
    {
        public int level;
        public int other_weight;
        public int self_weight;
        public int down_loss;
        public int up_loss;
        public string desc;

        //------------------------------------------------------------------

        public BehitLoss(Hashtable table)
        {
            // The down_loss and up_loss bounds are stored without checking that down_loss is not
            // above up_loss.
            this.level = int.Parse(table["level"].ToString());
            this.other_weight = int.Parse(table["other_weight"].ToString());
            this.self_weight = int.Parse(table["self_weight"].ToString());
            this.down_loss = int.Parse(table["down_loss"].ToString());
            this.up_loss = int.Parse(table["up_loss"].ToString());
            this.desc = table["desc"].ToString();
        }
    }
}
