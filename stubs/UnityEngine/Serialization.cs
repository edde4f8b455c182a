// Engine stand-in: serialized fields, their loader defaults, and Instantiate's deep copy of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static readonly Assembly engine = typeof(Object).Assembly;

        static bool IsBookkeeping(Type t) =>
            t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(GameObject);

        // Serialized fields: public or [SerializeField], not [NonSerialized]; an engine type keeps all of its own state.
        internal static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && !IsBookkeeping(t) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
                    bool engineState = t.Assembly == engine && !f.Name.Contains("k__BackingField");
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
                    if ((engineState || serialized) && IsSerializable(f.FieldType)) list.Add(f);
                }
            fieldCache[type] = list;
            return list;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            // Element types are checked recursively, so a list of lists or an array of arrays
            // counts as serialized and is copied, whereas Unity's serializer skips nested
            // containers.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.Assembly == engine && t.IsValueType) return true;
            return !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        // As the engine's loader does: null strings, arrays, lists, events and [Serializable] objects get a value.
        internal static void FillDefaults(object target, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in Fields(target.GetType()))
            {
                if (f.GetValue(target) != null || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                var t = f.FieldType;
                object value;
                if (t == typeof(string)) value = "";
                else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                else if (t.GetConstructor(Type.EmptyTypes) == null) continue;
                else
                {
                    value = Activator.CreateInstance(t);
                    if (!typeof(IList).IsAssignableFrom(t) && !typeof(UnityEventBase).IsAssignableFrom(t)) FillDefaults(value, depth + 1);
                }
                f.SetValue(target, value);
            }
        }

        internal static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case UnityEventBase e:
                    return e.CloneFor(map);
                case string _:
                    return value;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
                case IList l:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var item in l) list.Add(Copy(item, map));
                    return list;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || type.Assembly == engine) return value;
            var copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }
    }

    internal static class Cloner
    {
        internal static T Instantiate<T>(T original, Transform parent, bool placed, (Vector3 position, Quaternion rotation)? pose) where T : Object
        {
            var sourceRoot = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(sourceRoot, map);
            root.name = sourceRoot.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from && !(from is Transform))
                {
                    var to = (Component)pair.Value;
                    Serialization.CopyFields(from, to, map);
                    if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
                }
            var t = root.transform;
            if (parent != null)
            {
                t.parentTransform = parent;
                parent.children.Add(t);
            }
            if (pose.HasValue)
            {
                t.position = pose.Value.position;
                t.rotation = pose.Value.rotation;
            }
            if (root.isAsset) return (T)map[original];
            foreach (var pair in map)
                if (pair.Value is Component c && !(c is Transform)) Runtime.components.Add(c);
            if (root.activeInHierarchy) Runtime.HierarchyChanged(root, false);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, Runtime.buildingAssets) { layer = source.layer, tag = source.tag, active = source.activeSelf };
            map[source] = go;
            foreach (var c in source.components)
            {
                if (c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                if (c is Transform st)
                {
                    var t = (Transform)copy;
                    go.transform = t;
                    t.localPosition = st.localPosition;
                    t.localRotation = st.localRotation;
                    t.localScale = st.localScale;
                    // Of a RectTransform only sizeDelta is carried over, while Unity's copy also
                    // keeps its anchors, pivot and other layout values.
                    if (st is RectTransform sr) ((RectTransform)t).sizeDelta = sr.sizeDelta;
                }
            }
            foreach (var child in source.transform.children)
            {
                var clone = CloneTree(child.gameObject, map);
                clone.transform.parentTransform = go.transform;
                go.transform.children.Add(clone.transform);
            }
            return go;
        }
    }
}
