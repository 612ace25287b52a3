/*
 * A named event whose arguments handlers read by key from a Hashtable; Reset empties the arguments
 * but keeps _name.
 */
using System.Collections;
using UnityEngine;

namespace TribeMaster.Event
{
	public class EventInfo
	{
		public string _name;
		public Hashtable _args;

		public EventInfo() 
		{
			_name = string.Empty;
			_args = new Hashtable ();
		}

		public void Reset()
		{
			_args.Clear ();
		}

	}
}
