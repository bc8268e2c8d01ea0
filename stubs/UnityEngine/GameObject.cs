// Stand-in for UnityEngine.GameObject (Unity engine): active state, tag, layer, components, Find*, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal string tagField = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool register)
        {
            _name = name;
            var t = new Transform { gameObject = this };
            components.Add(t);
            if (register) Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is stored as the tag here, and CompareTag only compares strings; Unity
        /// rejects a tag that is not defined in its tag manager.
        /// </summary>
        public string tag { get => tagField; set => tagField = value; }
        public bool CompareTag(string tag) => tagField == tag;

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && !destroyed && (transform.parentField is null || transform.parentField.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value != activeSelfField && !destroyed) ChangeHierarchy(() => activeSelfField = value);
        }

        // Runs a change to activity or parenting and then calls Awake/OnEnable/OnDisable where activeInHierarchy changed.
        internal void ChangeHierarchy(Action change)
        {
            var tree = new List<GameObject>();
            Collect(tree);
            var was = new bool[tree.Count];
            for (int i = 0; i < tree.Count; i++) was[i] = tree[i].activeInHierarchy;
            change();
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now && !was[i]) tree[i].WakeUp();
                else if (!now && was[i]) tree[i].GoToSleep();
            }
        }

        internal void Collect(List<GameObject> list)
        {
            list.Add(this);
            foreach (var c in transform.children.ToArray()) c.gameObject.Collect(list);
        }

        // became active in hierarchy: Awake (once) then OnEnable on each script
        internal void WakeUp()
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && activeInHierarchy) mb.WakeUp();
        }

        internal void GoToSleep()
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabledField) Engine.Send(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// A RequireComponent attribute on the added type is not acted on here, so no required
        /// components are added; Unity's AddComponent adds any missing required components first.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Serialized(mb);
                Engine.behaviours.Add(mb);
                if (activeInHierarchy) mb.WakeUp();
            }
            return c;
        }

        // As a scene's deserialised script: serialised strings, lists, arrays and [Serializable] classes are never null.
        static void Serialized(object o)
        {
            foreach (var f in o.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                if (f.GetValue(o) != null || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(o, "");
                else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
                else if (t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    object v = Activator.CreateInstance(t);
                    Serialized(v);
                    f.SetValue(o, v);
                }
            }
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var tree = new List<GameObject>();
            Collect(tree);
            var list = new List<T>();
            foreach (var g in tree)
                if (includeInactive || g.activeInHierarchy) list.AddRange(g.GetComponents<T>());
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parentField)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        // Calls the named method on every script of this object (public or not), as Unity's SendMessage.
        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.Send(mb, methodName, value);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (var g in Engine.objects.ToArray())
            {
                if (g._name != path[0] || !g.activeInHierarchy) continue;
                if (path.Length == 1) return g;
                if (g.transform.parentField is not null) continue;
                Transform t = g.transform.Find(string.Join("/", path, 1, path.Length - 1));
                if (t && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        public static GameObject FindGameObjectWithTag(string tag)
        {
            var all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var g in Engine.objects) if (g.tagField == tag && g.activeInHierarchy) list.Add(g);
            return list.ToArray();
        }
    }
}
