/*
 * Runs coroutine tasks that can be paused, resumed, restarted and stopped, all on a singleton made
 * on first use. A Task keeps a handle that creates an IEnumerator; Start runs it from the
 * beginning through CallWrapper, which steps it by hand so Pause can hold it between yields. Stop
 * reports finished with true, running out reports false, and restarting with Start drops the old
 * run without calling finished.
 */
using System.Collections;
using UnityEngine;

// 任务服务
public class TaskService : MonoBehaviour
{
    // 任务函数
    public delegate IEnumerator TaskHandle();
    // 完成回调(manual为true表示手动停止)
    public delegate void TaskFinished(bool manual);

    // 任务对象
    public class Task
    {
        // 成员变量
        private TaskService _service;
        private TaskHandle _handle;
        private TaskFinished _finished;
        private Coroutine _coroutine;
        /// <summary>
        /// True from Start until the run ends or is stopped; Stop does nothing while it is false,
        /// so finished is not reported twice.
        /// </summary>
        private bool _running;
        private bool _paused;

        public Task(TaskService service, TaskHandle handle, TaskFinished finished)
        {
            _service = service;
            _handle = handle;
            _finished = finished;
            _running = false;
            _paused = false;
        }

        // 开始任务(从头运行)
        public void Start()
        {
            if (_running)
            {
                // A restart stops the old coroutine without calling finished.
                _service.StopCoroutine(_coroutine);
            }
            _running = true;
            _paused = false;
            _coroutine = _service.StartCoroutine(CallWrapper());
        }

        // 暂停任务(可在任务内部调用)
        public void Pause()
        {
            // Read only between steps, so a task can pause itself; it holds at its next yield.
            _paused = true;
        }

        // 继续任务
        public void Conti()
        {
            _paused = false;
        }

        // 停止任务
        public void Stop()
        {
            if (!_running)
            {
                return;
            }
            _running = false;
            _service.StopCoroutine(_coroutine);
            DoFinished(true);
        }

        // 任务循环
        private IEnumerator CallWrapper()
        {
            // The handle is called anew for each Start, so a restart begins with a fresh
            // enumerator.
            IEnumerator handle = _handle();
            while (true)
            {
                if (_paused)
                {
                    // While paused, one frame passes per loop and the task's enumerator is not
                    // advanced.
                    yield return null;
                }
                else if (handle.MoveNext())
                {
                    // The task's own yielded value, such as WaitForSeconds, is passed through, so
                    // Unity waits exactly as the task asked.
                    yield return handle.Current;
                }
                else
                {
                    break;
                }
            }
            _running = false;
            DoFinished(false);
        }

        // 完成回调
        private void DoFinished(bool manual)
        {
            if (_finished != null)
            {
                _finished(manual);
            }
        }
    }

    // 成员变量
    private static TaskService _instance;

    // 单例对象
    public static TaskService Instance
    {
        get
        {
            if (_instance == null)
            {
                // The first access creates a dedicated GameObject; every task's coroutine runs on
                // it.
                _instance = new GameObject("TaskService").AddComponent<TaskService>();
            }
            return _instance;
        }
    }

    // 创建任务
    public Task CreateTask(TaskHandle handle, TaskFinished finished, bool auto_start)
    {
        Task task = new Task(this, handle, finished);
        if (auto_start)
        {
            task.Start();
        }
        return task;
    }
}
