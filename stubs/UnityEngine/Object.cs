// Stand-in for UnityEngine.Object (Unity engine): name, hideFlags, "destroyed equals null", Destroy, Instantiate (deep copy), FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        internal string _name = "";
        internal bool destroyed;

        public string name
        {
            get => this is Component c && c.gameObject is not null ? c.gameObject._name : _name;
            set { if (this is Component c && c.gameObject is not null) c.gameObject._name = value; else _name = value; }
        }

        public HideFlags hideFlags { get; set; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Only the short type name is printed here, as "Player (GameObject)"; Unity prints the
        /// full type name, as "Player (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => $"{name} ({GetType().Name})";

        public static void Destroy(Object obj) { if (obj) Engine.pendingDestroy.Add(obj); }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) list.Add(g);
                foreach (var c in go.components) if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        // Instantiate: a GameObject (or a component's GameObject) is copied with its whole tree; references to objects
        // inside the copied tree are pointed at the copies. Other objects (materials, ...) are copied member by member.
        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is GameObject go) return (T)(Object)Clone(go, null);
            if (original is Component c)
            {
                var map = new Dictionary<Object, Object>();
                Clone(c.gameObject, map);
                return (T)map[c];
            }
            var copy = (T)original.MemberwiseClone();
            copy._name = original._name + "(Clone)";
            return copy;
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            map ??= new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            var root = CopyTree(src.transform, null, map, made);
            root._name = src._name + "(Clone)";
            root.transform.localPosition = src.transform.position;
            root.transform.localRotation = src.transform.rotation;
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            foreach (var g in made)
            {
                Engine.objects.Add(g);
                foreach (var c in g.components) if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
            }
            foreach (var g in made) if (g.activeInHierarchy) g.WakeUp();
            return root;
        }

        static GameObject CopyTree(Transform src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject s = src.gameObject;
            var g = new GameObject(s._name, false) { activeSelfField = s.activeSelfField, tagField = s.tagField, layer = s.layer, hideFlags = s.hideFlags };
            made.Add(g);
            map[s] = g;
            Transform t = g.transform;
            t.localPosition = src.localPosition; t.localRotation = src.localRotation; t.localScale = src.localScale;
            map[src] = t;
            if (parent is not null) { t.parentField = parent; parent.children.Add(t); }
            foreach (var c in s.components)
            {
                if (c is Transform) continue;
                Component copy = c is MonoBehaviour && c.GetType().Assembly != typeof(Object).Assembly
                    ? (Component)Activator.CreateInstance(c.GetType(), true)
                    : (Component)c.MemberwiseClone();
                copy.gameObject = g;
                copy.destroyed = false;
                if (copy is MonoBehaviour mb) mb.ResetState();
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.children) CopyTree(child, t, map, made);
            return g;
        }

        // Game scripts get their serialized fields (public or [SerializeField]) as Unity does; the stand-ins' own
        // components were copied whole and only get their references remapped.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledField = b.enabledField;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t.Assembly != typeof(Object).Assembly && (f.IsInitOnly || f.IsNotSerialized || !Serialized(f.FieldType)
                        || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static bool Serialized(Type t)
        {
            // The element type is checked recursively, so jagged arrays and lists of arrays or
            // lists count as serialized and are copied by Instantiate here; Unity does not
            // serialize such nested containers.
            if (t.IsArray) return Serialized(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine")
                || (t.IsSerializable && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t));
        }

        static object Remap(object v, Dictionary<Object, Object> map, int depth = 0)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string or Delegate: return v;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map, depth), i);
                    return arr;
                case IDictionary d:
                    return Activator.CreateInstance(v.GetType(), v);
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) list.Add(Remap(e, map, depth));
                    return list;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || !t.IsSerializable || t.Namespace == "UnityEngine" || t.IsGenericType || depth > 10) return v;
            // a [Serializable] class or struct of the game: copy it and its references
            object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsInitOnly) f.SetValue(copy, Remap(f.GetValue(copy), map, depth + 1));
            return copy;
        }
    }

    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    /// <summary>
    /// Only a single required type can be given here; Unity's RequireComponent also has
    /// constructors taking two or three types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type t) { m_Type0 = t; } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute(float height) { this.height = height; } public SpaceAttribute() { height = 8; } }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
}
