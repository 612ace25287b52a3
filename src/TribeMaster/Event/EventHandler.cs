/*
 * Base for form-driven event handlers: Handle shows the form with OnClose as its callback, stores
 * the event and then passes it to the subclass's OnHandle.
 */
using UnityEngine;
using UnityEngine.Events;
using TribeMaster.Data;

namespace TribeMaster.Event
{
	public abstract class EventHandler
	{
		protected EventInfo _event_info;
		protected TribeInfo _tribe_info;
		protected FormControl _form_control;
		protected IEventManager _event_manager;


		protected abstract void OnHandle(EventInfo info);
		protected abstract void OnFinish();


		public EventHandler(TribeInfo tribe, FormControl control, IEventManager manager)
		{
			_event_info = null;
			_tribe_info = tribe;
			_form_control = control;
			_event_manager = manager;
		}

		public void Handle(EventInfo info)
		{
			_form_control.Show (OnClose);
			_event_info = info;
			OnHandle (info);
		}


		public void Finish()
		{
			_form_control.Close ();
		}

		/// <summary>
		/// OnFinish runs before the event goes back to the manager through DelocEvent, so the
		/// subclass can still read _event_info.
		/// </summary>
		protected void OnClose()
		{
			OnFinish ();
			_event_manager.DelocEvent (_event_info);
			_event_info = null;
		}

		
	}
}
