// Stand-in for the Unity engine: Component, MonoBehaviour and the transform hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _game_object;
        internal bool _awoken;
        internal bool _enabled;
        internal bool _started;

        public GameObject gameObject
        {
            get { return _game_object; }
        }

        public Transform transform
        {
            get { return _game_object.transform; }
        }

        public override string name
        {
            get { return _game_object.name; }
            set { _game_object.name = value; }
        }

        public T GetComponent<T>()
        {
            return _game_object.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Runs the routine at once up to its first yield; on an inactive object it logs an error
        /// and returns null, as Unity does.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Engine._coroutines.Add(coroutine);
            coroutine.Advance();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                Engine.EndCoroutine(routine);
            }
        }
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        private Vector3 _euler;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return _parent; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        /// <summary>
        /// Finds a child by name, or by a path of names separated by '/'; inactive children count.
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current._children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        /// <summary>
        /// Local position and scale stay as they are, unlike Unity, where SetParent(parent) keeps
        /// the world position and changes them.
        /// </summary>
        public void SetParent(Transform parent)
        {
            GameObject obj = gameObject;
            bool was = obj.activeInHierarchy;
            if (_parent != null)
            {
                _parent._children.Remove(this);
            }
            else
            {
                Engine._roots.Remove(obj);
            }
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
            }
            else if (obj._in_scene)
            {
                Engine._roots.Add(obj);
            }
            Engine.ActiveChanged(obj, was);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            _euler = new Vector3(_euler.x + xAngle, _euler.y + yAngle, _euler.z + zAngle);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
    }
}
