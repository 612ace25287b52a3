/*
 * Base for event triggers: Start sets the working flag and calls OnStart, Stop calls OnStop and
 * then clears the flag, and Work calls OnWork only while the flag is set and OnCheck returns true.
 */
using UnityEngine;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public abstract class EventTrigger
	{
		private bool _is_work;
		protected TribeInfo _tribe_info;
		protected IEventManager _event_manager;


		protected abstract void OnStart();
		protected abstract void OnWork();
		protected abstract void OnStop();
		protected abstract bool OnCheck();


		public EventTrigger(TribeInfo tribe, IEventManager manager)
		{
			_is_work = false;
			_tribe_info = tribe;
			_event_manager = manager;
		}

		public bool IsWork
		{
			get{ return _is_work; }
			set{ _is_work = value; }
		}

		public void Start()
		{
			_is_work = true;
			OnStart ();
		}

		public void Work()
		{
			if (!_is_work)
				return;
			if (OnCheck ())
				OnWork ();
		}

		public void Stop()
		{
			// OnStop runs while IsWork is still true; the flag is cleared after it.
			OnStop ();
			_is_work = false;
		}


	}
}
