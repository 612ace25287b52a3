/*
 * Holds the queue of pending events, a pool of reusable EventInfo objects and a map from event
 * name to handler, and plays the queued events one at a time. Work pauses the stage and starts a
 * task running WorkThread, which dequeues each event and passes it to its handler. The task then
 * pauses itself until DelocEvent returns that event to the pool and calls Conti, and waits the
 * stage's popup interval before the next event. When the task ends, WorkFinish resumes the stage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TribeMaster.Event;

public class EventManager : IEventManager
{
    private EventInfo _handle_event;
    private TaskService.Task _work_task;
    private StageManager _stage_manager;
    private Queue<EventInfo> _use_event_queue;
    private Queue<EventInfo> _free_event_queue;
    private Dictionary<string, EventHandler> _handler_dict;
    public EventManager(StageManager manager)
    {
        _handle_event = null;
        _stage_manager = manager;
        _use_event_queue = new Queue<EventInfo>();
        _free_event_queue = new Queue<EventInfo>();
        _handler_dict = new Dictionary<string, EventHandler>();
        _work_task = TaskService.Instance.CreateTask(WorkThread, WorkFinish, false);
    }

    public void Work()
    {
        // With nothing queued, the stage is not paused and no task starts.
        if (_use_event_queue.Count == 0)
        {
            return;           
        }

        _stage_manager.PauseWork();
        _work_task.Start();
    }

    public void Stop()
    {
        _work_task.Stop();
        // Stop halts the task, then lets the handler of the event in progress finish it.
        if (_handle_event != null)
        {
            EventHandler handler = GetEventHandler(_handle_event._name);
            handler.Finish();
        }
    }

    private IEnumerator WorkThread()
    {
        yield return null;
        // The interval is read once per run, so a change during the run applies only to the next
        // run.
        float inter_time = _stage_manager.PopupInter;
        while (_use_event_queue.Count > 0)
        {
            _handle_event = _use_event_queue.Dequeue();
            EventHandler handler = GetEventHandler(_handle_event._name);
            // Events with no registered handler are dropped and logged, and the loop moves on
            // without waiting; none is left as the current event.
            if (handler == null)
            {
                Debug.LogWarning("MsgManager:没有找到事件" + _handle_event._name + "对应处理函数");
                _handle_event = null;
            }
            else
            {
                handler.Handle(_handle_event);
                // The task stays paused here until DelocEvent calls Conti; only then does the
                // interval wait begin.
                _work_task.Pause();
                yield return null;
                yield return new WaitForSeconds(inter_time);
            }
        }
    }

    private void WorkFinish(bool manual)
    {
        // The stage resumes whether the task ended on its own or was stopped, since the flag is
        // not read.
        _stage_manager.ContiWork();
    }

    /// <summary>
    /// Every queued event is reset and returned to the pool; the work task itself is left alone.
    /// </summary>
    public void Reset()
    {
        _handle_event = null;
        while (_use_event_queue.Count > 0)
        {
            EventInfo info = _use_event_queue.Dequeue();
            info.Reset();
            _free_event_queue.Enqueue(info);
        }
    }

    /// <summary>
    /// Pooled instances were already reset when they were returned, so callers get a cleared event
    /// either way.
    /// </summary>
    public EventInfo AllocEvent()
    {
        if (_free_event_queue.Count > 0)
        {
            return _free_event_queue.Dequeue();
        }

        return new EventInfo();
    }

    /// <summary>
    /// Recycling the finished event also releases the paused WorkThread, so this call marks the end
    /// of the current event.
    /// </summary>
    public void DelocEvent(EventInfo info)
    {
        info.Reset();
        _free_event_queue.Enqueue(info);
        _handle_event = null;
        _work_task.Conti();
    }

    public void AppendEvent(EventInfo info)
    {
        _use_event_queue.Enqueue(info);
    }

    /// <summary>
    /// Takes the next queued event without resetting or pooling it; returns null on an empty queue.
    /// </summary>
    public EventInfo RemoveEvent()
    {
        if (_use_event_queue.Count > 0)
        {
            return _use_event_queue.Dequeue();
        }

        return null;
    }

    public EventHandler GetEventHandler(string name)
    {
        if (!_handler_dict.ContainsKey(name))
        {
            return null;
        }

        return _handler_dict[name];
    }

    /// <summary>
    /// Registering a name that already exists replaces the earlier handler.
    /// </summary>
    public void RegisterHandler(string name, EventHandler handler)
    {
        _handler_dict[name] = handler;
    }

    public void UnRegisterHandler(string name)
    {
        _handler_dict.Remove(name);
    }
}
