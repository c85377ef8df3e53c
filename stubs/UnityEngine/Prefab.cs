// Stand-in for UnityEngine (Unity engine): prefab assets, built from the JSON .prefab files under Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        /// <summary>
        /// Reads prefabs from a JSON layout of its own; Unity loads prefabs from its own serialized
        /// asset data, which this does not read.
        /// </summary>
        internal static GameObject Load(string json, string path)
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                var fixups = new List<Action<Transform>>();
                GameObject root = Build(doc.RootElement, null, fixups, path);
                foreach (Action<Transform> fix in fixups)
                {
                    fix(root.transform);
                }
                return root;
            }
        }

        private static GameObject Build(JsonElement node, Transform parent, List<Action<Transform>> fixups, string path)
        {
            string name = node.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject";
            var go = new GameObject(name, true, true);
            var rt = (RectTransform)go.transform;
            rt.SetParentRaw(parent);
            foreach (JsonProperty p in node.EnumerateObject())
            {
                switch (p.Name)
                {
                    case "active":
                        go.SetActiveSilently(p.Value.GetBoolean());
                        break;
                    case "position":
                        rt.localPosition = (Vector3)Value(p.Value, typeof(Vector3));
                        break;
                    case "size":
                        rt.sizeDelta = (Vector2)Value(p.Value, typeof(Vector2));
                        break;
                    case "scale":
                        Vector3 s = (Vector3)Value(p.Value, typeof(Vector3));
                        rt.localScale = p.Value.GetArrayLength() == 2 ? new Vector3(s.x, s.y, 1f) : s;
                        break;
                    case "anchorMin":
                        rt.anchorMin = (Vector2)Value(p.Value, typeof(Vector2));
                        break;
                    case "anchorMax":
                        rt.anchorMax = (Vector2)Value(p.Value, typeof(Vector2));
                        break;
                }
            }
            if (node.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type type = FindComponentType(typeName);
                    if (type == null)
                    {
                        Debug.LogError("Prefab " + path + ": no component type " + typeName);
                        continue;
                    }
                    Component component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
                    SetMembers(component, c, fixups, path);
                    Serializer.FillNulls(component, 0);
                }
            }
            if (node.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    Build(child, rt, fixups, path);
                }
            }
            return go;
        }

        private static Type FindComponentType(string name)
        {
            if (types.TryGetValue(name, out Type found))
            {
                return found;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    all = e.Types;
                }
                foreach (Type t in all)
                {
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        return types[name] = t;
                    }
                }
            }
            return null;
        }

        private static void SetMembers(object target, JsonElement obj, List<Action<Transform>> fixups, string path)
        {
            foreach (JsonProperty p in obj.EnumerateObject())
            {
                if (p.Name == "type" && target is Component)
                {
                    continue;
                }
                if (!SetMember(target, p.Name, p.Value, fixups, path, false) && !SetMember(target, p.Name, p.Value, fixups, path, true))
                {
                    Debug.LogError("Prefab " + path + ": " + target.GetType().Name + " has no field or property " + p.Name);
                }
            }
        }

        private static bool SetMember(object target, string name, JsonElement value, List<Action<Transform>> fixups, string path, bool ignoreCase)
        {
            StringComparison cmp = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members))
                {
                    if (string.Equals(f.Name, name, cmp) && !f.IsInitOnly)
                    {
                        Convert(value, f.FieldType, v => f.SetValue(target, v), fixups, path);
                        return true;
                    }
                }
                foreach (PropertyInfo p in t.GetProperties(Members))
                {
                    if (string.Equals(p.Name, name, cmp) && p.CanWrite && p.GetIndexParameters().Length == 0)
                    {
                        Convert(value, p.PropertyType, v => p.SetValue(target, v), fixups, path);
                        return true;
                    }
                }
            }
            return false;
        }

        private static void Convert(JsonElement v, Type t, Action<object> assign, List<Action<Transform>> fixups, string path)
        {
            if (v.ValueKind == JsonValueKind.Null)
            {
                assign(t.IsValueType ? Activator.CreateInstance(t) : null);
            }
            else if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                string target = v.GetString();
                fixups.Add(root =>
                {
                    Transform found = target == "" ? root : root.Find(target);
                    if (found == null)
                    {
                        Debug.LogError("Prefab " + path + ": no object at " + target);
                        return;
                    }
                    assign(t == typeof(GameObject) ? found.gameObject : t.IsInstanceOfType(found) ? found : found.gameObject.GetComponent(t));
                });
            }
            else if (typeof(Object).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.String)
            {
                Object asset = Resources.Load(v.GetString(), t);
                if (asset == null)
                {
                    Debug.LogWarning("Prefab " + path + ": no asset " + v.GetString());
                }
                assign(asset);
            }
            else if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                int count = v.GetArrayLength();
                IList list = t.IsArray ? Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; !t.IsArray && i < count; i++)
                {
                    list.Add(element.IsValueType ? Activator.CreateInstance(element) : null);
                }
                int index = 0;
                foreach (JsonElement item in v.EnumerateArray())
                {
                    int at = index++;
                    Convert(item, element, x => list[at] = x, fixups, path);
                }
                assign(list);
            }
            else if (v.ValueKind == JsonValueKind.Object && !t.IsValueType)
            {
                object instance = Serializer.Create(t);
                SetMembers(instance, v, fixups, path);
                Serializer.FillNulls(instance, 1);
                assign(instance);
            }
            else
            {
                assign(Value(v, t));
            }
        }

        private static float F(JsonElement array, int i, float fallback) => i < array.GetArrayLength() ? array[i].GetSingle() : fallback;

        private static object Value(JsonElement v, Type t)
        {
            if (t == typeof(Vector2))
            {
                return new Vector2(F(v, 0, 0f), F(v, 1, 0f));
            }
            if (t == typeof(Vector3))
            {
                return new Vector3(F(v, 0, 0f), F(v, 1, 0f), F(v, 2, 0f));
            }
            if (t == typeof(Color))
            {
                return new Color(F(v, 0, 0f), F(v, 1, 0f), F(v, 2, 0f), F(v, 3, 1f));
            }
            if (t == typeof(Rect))
            {
                return new Rect(F(v, 0, 0f), F(v, 1, 0f), F(v, 2, 0f), F(v, 3, 0f));
            }
            if (t == typeof(Quaternion))
            {
                return v.GetArrayLength() == 4 ? new Quaternion(F(v, 0, 0f), F(v, 1, 0f), F(v, 2, 0f), F(v, 3, 1f)) : Quaternion.Euler(F(v, 0, 0f), F(v, 1, 0f), F(v, 2, 0f));
            }
            if (t.IsEnum)
            {
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            }
            switch (v.ValueKind)
            {
                case JsonValueKind.String:
                    return t == typeof(string) || t == typeof(object) ? v.GetString() : System.Convert.ChangeType(v.GetString(), t, CultureInfo.InvariantCulture);
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return t == typeof(string) ? v.GetRawText() : System.Convert.ChangeType(v.GetBoolean(), t == typeof(object) ? typeof(bool) : t);
                default:
                    return t == typeof(string) ? v.GetRawText() : System.Convert.ChangeType(v.GetDouble(), t == typeof(object) ? typeof(double) : t, CultureInfo.InvariantCulture);
            }
        }
    }
}
