// Stand-in for the Unity engine: the player loop, which a host program drives frame by frame.
// Not a Unity API; it does what Unity's player does between the scripts' callbacks.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> _roots = new List<GameObject>();
        internal static readonly List<Component> _behaviours = new List<Component>();
        internal static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal static double _time;
        internal static int _frame;
        internal static bool _quit;

        /// <summary>
        /// True once the game has called Application.Quit.
        /// </summary>
        public static bool QuitRequested
        {
            get { return _quit; }
        }

        /// <summary>
        /// One frame: Start for what has not started, Update, then the coroutines that may resume
        /// and the running tweens.
        /// </summary>
        public static void Step()
        {
            _frame++;
            _time += Time.deltaTime;
            foreach (Component behaviour in _behaviours.ToArray())
            {
                if (!behaviour._started && behaviour._enabled && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour._started = true;
                    Messages.Send(behaviour, "Start");
                }
            }
            foreach (Component behaviour in _behaviours.ToArray())
            {
                if (behaviour._started && behaviour._enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Messages.Send(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in _coroutines.ToArray())
            {
                if (!coroutine._done && coroutine.Ready())
                {
                    coroutine.Advance();
                }
            }
            DG.Tweening.TweenManager.Update(Time.deltaTime);
        }

        /// <summary>
        /// Runs frames until the given game time has passed.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = (int)System.Math.Ceiling(seconds / Time.deltaTime - 1e-4);
            for (int i = 0; i < frames && !_quit; i++)
            {
                Step();
            }
        }

        /// <summary>
        /// Unloads the scene: every object is destroyed, and time starts again from zero.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in _roots)
            {
                root.Destroy();
            }
            _roots.Clear();
            _behaviours.Clear();
            _coroutines.Clear();
            DG.Tweening.TweenManager.Clear();
            _time = 0;
            _frame = 0;
            _quit = false;
        }

        internal static void ActiveChanged(GameObject obj, bool was)
        {
            bool now = obj.activeInHierarchy;
            if (!was && now)
            {
                Activate(obj);
            }
            else if (was && !now)
            {
                Deactivate(obj);
            }
        }

        /// <summary>
        /// An object has become active in the hierarchy: each component gets Awake the first time
        /// and OnEnable, then the active children do the same.
        /// </summary>
        internal static void Activate(GameObject obj)
        {
            foreach (Component component in obj._components.ToArray())
            {
                if (!obj.activeInHierarchy)
                {
                    return;
                }
                Enable(component);
            }
            foreach (Transform child in obj.transform._children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        internal static void Enable(Component component)
        {
            if (!(component is Behaviour))
            {
                return;
            }
            if (!component._awoken)
            {
                component._awoken = true;
                _behaviours.Add(component);
                Messages.Send(component, "Awake");
            }
            if (!component._enabled && component.gameObject.activeInHierarchy)
            {
                component._enabled = true;
                Messages.Send(component, "OnEnable");
            }
        }

        /// <summary>
        /// An object has left the active hierarchy: OnDisable, and its coroutines stop.
        /// </summary>
        internal static void Deactivate(GameObject obj)
        {
            foreach (Component component in obj._components.ToArray())
            {
                if (!component._enabled)
                {
                    continue;
                }
                component._enabled = false;
                foreach (Coroutine coroutine in _coroutines.ToArray())
                {
                    if (coroutine._owner == component)
                    {
                        EndCoroutine(coroutine);
                    }
                }
                Messages.Send(component, "OnDisable");
            }
            foreach (Transform child in obj.transform._children.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        internal static void EndCoroutine(Coroutine coroutine)
        {
            coroutine._done = true;
            _coroutines.Remove(coroutine);
        }
    }
}
