/*
 * Converts collections into the Hashtable and ArrayList shapes used for JSON, and back again.
 * Dictionary encoders turn keys and values into strings. List and set encoders copy the values
 * unchanged. Null input gives an empty container.
 */
using System.Collections.Generic;
using System.Collections;

namespace TribeMaster.Base 
{
    public class HashCodeTool
    {
        //---------------------------------------------------------------------

        public static Hashtable Encode(Dictionary<int, int> dict)
        {
            Hashtable table = new Hashtable();
            if (dict != null)
            {
                foreach (KeyValuePair<int,int> pair in dict)
                {
                    // Keys become strings because JSON object keys are strings, and the matching
                    // Decode parses them back to int.
                    table[pair.Key.ToString()] = pair.Value.ToString();
                }                
            }
            return table;
        }
        
        public static Hashtable Encode(Dictionary<int, float> dict)
        {
            Hashtable table = new Hashtable();
            if (dict != null)
            {
                foreach (KeyValuePair<int, float> pair in dict)
                {
                    // float.ToString and float.Parse both follow the current culture's number
                    // format.
                    table[pair.Key.ToString()] = pair.Value.ToString();
                }
            }
            return table;
        }
        
        public static Hashtable Encode(Dictionary<string, int> dict)
        {
            Hashtable table = new Hashtable();
            if (dict != null)
            {
                foreach (KeyValuePair<string, int> pair in dict)
                {
                    table[pair.Key] = pair.Value.ToString();
                }
            }
            return table;
        }
        
        public static ArrayList Encode(HashSet<int> set)
        {
            ArrayList array = new ArrayList();
            if (set != null)
            {
                foreach(int val in set)
                {
                    // The order follows the set's enumeration order, which is not defined.
                    array.Add(val);
                }
            }
            return array;
        }
        
        public static ArrayList Encode(List<int> list)
        {
            ArrayList array = new ArrayList();
            if (list != null)
            {
                foreach (int val in list)
                {
                    array.Add(val);
                }
            }
            return array;
        }
        
        public static ArrayList Encode(List<string> list)
        {
            ArrayList array = new ArrayList();
            if (list != null)
            {
                foreach (string val in list)
                {
                    array.Add(val);
                }
            }
            return array;
        }

        //---------------------------------------------------------------------
        
        public static void Decode(Hashtable table, Dictionary<int, int> dict)
        {
            // Decoding adds into the given collection without clearing it, and returns quietly if
            // either argument is null.
            if (table == null || dict == null)
            {
                return;
            }
            foreach(DictionaryEntry entry in table)
            {
                // An existing key is overwritten. A key or value that is not integer text, such as
                // "1.5", makes int.Parse throw FormatException.
                dict[int.Parse(entry.Key.ToString())] = int.Parse(entry.Value.ToString());
            }
        }
        
        public static void Decode(Hashtable table, Dictionary<int, float> dict)
        {
            if (table == null || dict == null)
            {
                return;
            }
            foreach (DictionaryEntry entry in table)
            {
                dict[int.Parse(entry.Key.ToString())] = float.Parse(entry.Value.ToString());
            }
        }
        
        public static void Decode(Hashtable table, Dictionary<string, int> dict)
        {
            if (table == null || dict == null)
            {
                return;
            }
            foreach (DictionaryEntry entry in table)
            {
                dict[entry.Key.ToString()] = int.Parse(entry.Value.ToString());
            }
        }
        
        public static void Decode(ArrayList array, HashSet<int> set)
        {
            if (array == null || set == null)
            {
                return;
            }
            foreach(object entry in array)
            {
                // Each entry goes through ToString, so numbers and numeric strings both work. A
                // duplicate is silently ignored by the set.
                set.Add(int.Parse(entry.ToString()));
            }
        }
        
        public static void Decode(ArrayList array, List<int> list)
        {
            if (array == null || list == null)
            {
                return;
            }
            foreach (object entry in array)
            {
                // Unlike the set version, duplicates are appended again.
                list.Add(int.Parse(entry.ToString()));
            }
        }
        
        public static void Decode(ArrayList array, List<string> list)
        {
            if (array == null || list == null)
            {
                return;
            }
            foreach (object entry in array)
            {
                list.Add(entry.ToString());
            }
        }
    }
}
