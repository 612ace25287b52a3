/*
 * Configuration row types built from Hashtables, each copying required columns into public fields.
 * Numeric columns go through int.Parse or float.Parse, which throw on bad text, and a missing key
 * throws when ToString is called on null. Low and high pairs such as down_loss and up_loss are
 * read as given, with no check on their order. AnimalMove and BeastItem also hand the table to
 * their EffectObject base.
 */
using UnityEngine;
using System.Collections;

namespace TribeMaster.Conf
{
    /// <summary>
    /// The EffectObject base constructor gets the table before section, the power range, weight and
    /// the loss range are read.
    /// </summary>
    public class AnimalMove : EffectObject
    {
        public int section;
        public float down_power;
        public float up_power;
        public int weight;
        public int down_loss;
        public int up_loss;
        public string loss_desc;

        //------------------------------------------------------------------

        public AnimalMove(Hashtable table) : base(table)
        {
            this.section = int.Parse(table["section"].ToString());
            this.down_power = float.Parse(table["down_power"].ToString());
            this.up_power = float.Parse(table["up_power"].ToString());
            this.weight = int.Parse(table["weight"].ToString());
            this.down_loss = int.Parse(table["down_loss"].ToString());
            this.up_loss = int.Parse(table["up_loss"].ToString());
            this.loss_desc = table["loss_desc"].ToString();
        }
    }

    /// <summary>
    /// Read by AssistControl.SetInfo. name becomes the title and desc is a format string. Example:
    /// the "Child" key is given the child limit as {0} and the inherit rate as {1}.
    /// </summary>
    public class AssistItem
    {
        public string key;
        public string name;
        public string desc;

        //------------------------------------------------------------------

        public AssistItem(Hashtable table)
        {
            this.key = table["key"].ToString();
            this.name = table["name"].ToString();
            this.desc = table["desc"].ToString();
        }
    }

    /// <summary>
    /// Has no base class. down_ratio and up_ratio are floats, while the loss bounds and result are
    /// integers.
    /// </summary>
    public class BeastFight
    {
        public int handle;
        public int section;
        public float down_ratio;
        public float up_ratio;
        public int weight;
        public int result;
        public int down_loss;
        public int up_loss;
        public string loss_desc;

        //------------------------------------------------------------------

        public BeastFight(Hashtable table) 
        {
            this.handle = int.Parse(table["handle"].ToString());
            this.section = int.Parse(table["section"].ToString());
            this.down_ratio = float.Parse(table["down_ratio"].ToString());
            this.up_ratio = float.Parse(table["up_ratio"].ToString());
            this.weight = int.Parse(table["weight"].ToString());
            this.result = int.Parse(table["result"].ToString());
            this.down_loss = int.Parse(table["down_loss"].ToString());
            this.up_loss = int.Parse(table["up_loss"].ToString());
            this.loss_desc = table["loss_desc"].ToString();
        }
    }

    /// <summary>
    /// Also an EffectObject. down_days and up_days are two integer bounds taken as read.
    /// </summary>
    public class BeastItem : EffectObject
    {
        public int id;
        public int kind;
        public string name;
        public int power;
        public int down_days;
        public int up_days;
        public string effect_desc;

        //------------------------------------------------------------------

        public BeastItem(Hashtable table) : base(table)
        {
            this.id = int.Parse(table["id"].ToString());
            this.kind = int.Parse(table["kind"].ToString());
            this.name = table["name"].ToString();
            this.power = int.Parse(table["power"].ToString());
            this.down_days = int.Parse(table["down_days"].ToString());
            this.up_days = int.Parse(table["up_days"].ToString());
            this.effect_desc = table["effect_desc"].ToString();
        }
    }

    /// <summary>
    /// All eight numeric columns are integers. die_desc and out_desc are kept as raw text.
    /// </summary>
    public class BeastKind
    {
        public int kind;
        public string name;
        public string desc;
        public int ident;
        public int die_fortune;
        public int die_impact;
        public int die_physic;
        public int die_wisdom;
        public int die_talent;
        public int out_impact;
        public string die_desc;
        public string out_desc;

        //------------------------------------------------------------------

        public BeastKind(Hashtable table)
        {
            this.kind = int.Parse(table["kind"].ToString());
            this.name = table["name"].ToString();
            this.desc = table["desc"].ToString();
            this.ident = int.Parse(table["ident"].ToString());
            this.die_fortune = int.Parse(table["die_fortune"].ToString());
            this.die_impact = int.Parse(table["die_impact"].ToString());
            this.die_physic = int.Parse(table["die_physic"].ToString());
            this.die_wisdom = int.Parse(table["die_wisdom"].ToString());
            this.die_talent = int.Parse(table["die_talent"].ToString());
            this.out_impact = int.Parse(table["out_impact"].ToString());
            this.die_desc = table["die_desc"].ToString();
            this.out_desc = table["out_desc"].ToString();
        }
    }
}
