// Stand-in for the Unity engine: GameObject, its components and its place in the scene.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        private bool _active_self;
        internal bool _in_scene;
        internal readonly List<Component> _components = new List<Component>();
        private readonly RectTransform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool in_scene)
        {
            this.name = name;
            _active_self = true;
            // Every object here gets a RectTransform, whereas in Unity a new GameObject gets a
            // plain Transform.
            _transform = new RectTransform();
            _transform._game_object = this;
            _components.Add(_transform);
            if (in_scene)
            {
                PlaceInScene();
            }
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public bool activeSelf
        {
            get { return _active_self; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_in_scene || _destroyed || !_active_self)
                {
                    return false;
                }
                return _transform._parent == null || _transform._parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_active_self == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            _active_self = value;
            Engine.ActiveChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (Component component in _components)
            {
                if (component is T)
                {
                    return (T)(object)component;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list, bool include_inactive)
        {
            if (!include_inactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component component in _components)
            {
                if (component is T)
                {
                    list.Add((T)(object)component);
                }
            }
            foreach (Transform child in _transform._children)
            {
                child.gameObject.Collect(list, include_inactive);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)Activator.CreateInstance(typeof(T), true);
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component._game_object = this;
            _components.Add(component);
            if (activeInHierarchy)
            {
                Engine.Enable(component);
            }
        }

        /// <summary>
        /// Finds an active object by name, as Unity does.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine._roots.ToArray())
            {
                GameObject found = root.FindActive(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private GameObject FindActive(string name)
        {
            if (!activeInHierarchy)
            {
                return null;
            }
            // The name is matched only against an object's own name, so a name containing '/' is
            // taken literally here; Unity's Find reads such a name as a path down the hierarchy.
            if (this.name == name)
            {
                return this;
            }
            foreach (Transform child in _transform._children)
            {
                GameObject found = child.gameObject.FindActive(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal void PlaceInScene()
        {
            SetInScene(true);
            if (_transform._parent == null)
            {
                Engine._roots.Add(this);
            }
            if (activeInHierarchy)
            {
                Engine.Activate(this);
            }
        }

        private void SetInScene(bool value)
        {
            _in_scene = value;
            foreach (Transform child in _transform._children)
            {
                child.gameObject.SetInScene(value);
            }
        }

        internal void Destroy()
        {
            _destroyed = true;
            foreach (Component component in _components)
            {
                component._destroyed = true;
            }
            foreach (Transform child in _transform._children)
            {
                child.gameObject.Destroy();
            }
        }

        /// <summary>
        /// Copies this tree with its components; fields that point into the tree point into the
        /// copy, as Unity's Instantiate does. The copy is not in the scene yet.
        /// </summary>
        internal GameObject Clone(Dictionary<Object, Object> map)
        {
            GameObject copy = CloneTree(map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            return copy;
        }

        private GameObject CloneTree(Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(name, false);
            copy._active_self = _active_self;
            // Only these three transform values carry over here; Unity's Instantiate copies the
            // whole transform.
            copy._transform.localPosition = _transform.localPosition;
            copy._transform.localScale = _transform.localScale;
            copy._transform.sizeDelta = _transform.sizeDelta;
            map[this] = copy;
            map[_transform] = copy._transform;
            foreach (Component component in _components)
            {
                if (component is Transform)
                {
                    continue;
                }
                Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone._game_object = copy;
                copy._components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in _transform._children)
            {
                GameObject child_copy = child.gameObject.CloneTree(map);
                child_copy._transform._parent = copy._transform;
                copy._transform._children.Add(child_copy._transform);
            }
            return copy;
        }

        private static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                // Every declared instance field is copied here, private and non-serialized ones
                // too, while Unity copies only serialized fields. UnityEvent fields are skipped,
                // so the copy keeps the events its constructor made, where Unity copies persistent
                // listeners.
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(field.FieldType))
                    {
                        continue;
                    }
                    object value = field.GetValue(source);
                    Object reference = value as Object;
                    if (!ReferenceEquals(reference, null) && map.ContainsKey(reference))
                    {
                        value = map[reference];
                    }
                    field.SetValue(target, value);
                }
            }
        }
    }
}
