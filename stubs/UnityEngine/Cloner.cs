// Stand-in for UnityEngine (Unity engine): Instantiate, and the serialized-field rules it copies and fills by.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, (Vector3 pos, Quaternion rot)? placement)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // An Object that is neither a GameObject nor a Component is cloned memberwise
                // here, so reference fields such as lists and arrays stay shared with the
                // original. Unity copies its serialized fields instead, which gives the clone its
                // own lists.
                var copy = (Object)memberwiseClone.Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject clone = CloneTree(source, null, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                Serializer.CopyFields(from, to, map, 0);
                Serializer.FillNulls(to, 0);
                if (from is Behaviour b)
                {
                    ((Behaviour)to).enabled = b.enabled;
                }
            }
            Transform src = source.transform, t = clone.transform;
            if (placement.HasValue)
            {
                t.SetParentRaw(parent);
                t.position = placement.Value.pos;
                t.rotation = placement.Value.rot;
            }
            else if (parent == null || worldSpace)
            {
                Vector3 pos = src.position;
                Quaternion rot = src.rotation;
                t.SetParentRaw(parent);
                t.position = pos;
                t.rotation = rot;
            }
            else
            {
                t.SetParentRaw(parent);
            }
            EngineLoop.ActivationChanged(clone);
            return original is Component ? map[original] : clone;
        }

        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name, false, source.transform is RectTransform);
            go.layer = source.layer;
            go.SetActiveSilently(source.activeSelf);
            source.transform.CopyLocal(go.transform);
            if (source.transform is RectTransform from && go.transform is RectTransform to)
            {
                to.sizeDelta = from.sizeDelta;
                to.anchorMin = from.anchorMin;
                to.anchorMax = from.anchorMax;
                to.pivot = from.pivot;
            }
            go.transform.SetParentRaw(parent);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, go.transform, map, pairs);
            }
            return go;
        }
    }

    // Unity's rules: public or [SerializeField] instance fields, not readonly or [NonSerialized], of a serializable type.
    // Components written in the stand-ins keep all their fields (and the stand-in classes they hold), as Unity's own keep their settings.
    internal static class Serializer
    {
        /// <summary>
        /// Nested serializable classes are filled and copied only to this depth; below it a class
        /// field is left or made null. Unity's serializer allows 10 levels.
        /// </summary>
        private const int MaxDepth = 7;
        private static readonly Assembly stubs = typeof(Object).Assembly;
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out FieldInfo[] found))
            {
                return found;
            }
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool own = t.Assembly == stubs;
                    bool declared = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || own;
                    if (declared && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && CanSerialize(f.FieldType, 0, own))
                    {
                        list.Add(f);
                    }
                }
            }
            return cache[type] = list.ToArray();
        }

        private static bool IsSerializableClass(Type t) =>
            t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface
            && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System");

        private static bool CanSerialize(Type t, int depth, bool own)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (depth > 1 || typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType(), depth + 1, own);
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return CanSerialize(t.GetGenericArguments()[0], depth + 1, own);
            }
            return IsSerializableClass(t) || t.Assembly == stubs && (t.IsValueType || own && !t.IsAbstract && !t.IsInterface);
        }

        private static bool IsNested(Type t) => t.IsClass && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsArray && !IsList(t);

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static object Create(Type t)
        {
            ConstructorInfo ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // Lists, arrays, strings and [Serializable] objects are never null on what the engine makes.
        internal static void FillNulls(object target, int depth)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == stubs)
                {
                    continue;
                }
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    value = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
                        : IsList(t) || IsNested(t) && depth < MaxDepth ? Create(t) : null;
                    f.SetValue(target, value);
                }
                if (value != null && IsNested(t))
                {
                    FillNulls(value, depth + 1);
                }
            }
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth));
            }
        }

        // References into the cloned hierarchy point at the clone; others are kept. Containers are copied deeply.
        private static object Copy(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    Type element = type.GetElementType();
                    Array newArray = Array.CreateInstance(element, array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(Copy(array.GetValue(i), element, map, depth), i);
                    }
                    return newArray;
                case IList list when IsList(type):
                    Type item = type.GetGenericArguments()[0];
                    var newList = (IList)Activator.CreateInstance(type);
                    foreach (object v in list)
                    {
                        newList.Add(Copy(v, item, map, depth));
                    }
                    return newList;
            }
            if (type.IsValueType || depth >= MaxDepth)
            {
                return type.IsValueType ? value : null;
            }
            object copy = Create(type);
            CopyFields(value, copy, map, depth + 1);
            return copy;
        }
    }
}
