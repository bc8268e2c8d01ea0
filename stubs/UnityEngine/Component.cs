// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (Unity engine): lookups through the GameObject,
// enabled with OnEnable/OnDisable, Awake/Start bookkeeping and coroutines run by Engine.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Component forwards every component lookup and message to its GameObject. Behaviour.enabled
    /// sends OnEnable or OnDisable only once the script is awake and its object is active.
    /// MonoBehaviour's coroutines are entries in Engine.coroutines, and the stop methods only mark
    /// them done.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName, null);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (value == enabledField) return;
                enabledField = value;
                if (this is MonoBehaviour mb && mb.awoken && !destroyed && gameObject.activeInHierarchy)
                    Engine.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }

    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public bool useGUILayout = true;
        public bool runInEditMode;

        internal void ResetState() { awoken = false; started = false; }

        internal void WakeUp()
        {
            if (!awoken) { awoken = true; Engine.Send(this, "Awake"); }
            if (enabledField && !destroyed && gameObject.activeInHierarchy) Engine.Send(this, "OnEnable");
        }

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogWarning($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var co in Engine.coroutines) if (co.owner == this && co.root == routine) co.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var co in Engine.coroutines) if (co.owner == this) co.done = true;
        }
    }
}
