// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object.
// As in Unity, an object destroyed with its scene compares equal to null.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name = string.Empty;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject;
            // Only a GameObject can be copied here; Unity's Instantiate also accepts a component
            // or any other Object.
            if (source == null)
            {
                throw new ArgumentException("Instantiate: not a GameObject");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = source.Clone(map);
            copy.PlaceInScene();
            return (T)map[original];
        }

        public static bool operator ==(Object x, Object y)
        {
            bool x_null = (object)x == null || x._destroyed;
            bool y_null = (object)y == null || y._destroyed;
            if (x_null || y_null)
            {
                return x_null && y_null;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Equals compares references only, so a destroyed object is not Equals to null here,
        /// unlike Unity, where Equals uses the same null test as ==.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    /// <summary>
    /// A running coroutine. It resumes after a yielded null on the next frame, after a
    /// WaitForSeconds once that much game time has passed, after a WWW once its request is done.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        private System.Collections.IEnumerator _routine;
        private object _wait;
        private int _wait_frame;
        private double _wait_until;
        internal bool _done;

        internal Coroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }

        internal bool Ready()
        {
            if (_wait is WaitForSeconds)
            {
                return Engine._time >= _wait_until - 1e-6;
            }
            if (_wait is WWW)
            {
                ((WWW)_wait).Wait();
                return true;
            }
            // Any other yielded value, a nested Coroutine included, resumes on the next frame
            // here; Unity waits for a yielded Coroutine to finish.
            return Engine._frame > _wait_frame;
        }

        internal void Advance()
        {
            bool more;
            try
            {
                more = _routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (_done || !more)
            {
                Engine.EndCoroutine(this);
                return;
            }
            _wait = _routine.Current;
            _wait_frame = Engine._frame;
            if (_wait is WaitForSeconds)
            {
                _wait_until = Engine._time + ((WaitForSeconds)_wait)._seconds;
            }
        }
    }

    internal static class Messages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> _cache = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Calls a lifecycle method as Unity does: found by name at any access level, the most
        /// derived declaration only. An exception is logged, not thrown.
        /// </summary>
        internal static void Send(Component target, string message)
        {
            Type type = target.GetType();
            MethodInfo method;
            if (!_cache.TryGetValue((type, message), out method))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                                         null, Type.EmptyTypes, null);
                    if (method != null)
                    {
                        break;
                    }
                }
                _cache[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }
}
