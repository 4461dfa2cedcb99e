// Stand-in for Unity's Object.Instantiate: a deep copy of a GameObject hierarchy. Serialized
// fields are copied (engine and asset components: all their fields; scripts: public and
// [SerializeField] fields), lists, arrays and [Serializable] classes are copied, and references to
// objects inside the copied hierarchy are re-pointed to their copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Assembly engineAssembly = typeof(Cloner).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyHierarchy(sourceRoot, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, map);
                    FillSerializedDefaults(pair.Value);
                }
            root.name = sourceRoot.name + "(Clone)";

            var t = root.transform;
            if (parent != null)
            {
                t.parentRef = parent;
                parent.children.Add(t);
                if (!worldPositionStays)
                {
                    t.localPosition = sourceRoot.transform.localPosition;
                    t.localRotation = sourceRoot.transform.localRotation;
                }
                else
                {
                    t.position = sourceRoot.transform.position;
                    t.rotation = sourceRoot.transform.rotation;
                }
            }
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            EngineHost.ClonePlaced(root);
            return (Object)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : null);
            EngineHost.Prefab(copy);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfFlag = source.activeSelfFlag;
            copy.transform.CopyLocal(source.transform);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObjectRef = copy;
                if (c is Behaviour b) ((Behaviour)cc).SetEnabledSilently(b.enabled);
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CopyHierarchy(child.gameObject, map);
                childCopy.transform.parentRef = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(Type type, bool all)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (all || f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly || f.IsDefined(typeof(SerializeField), true)
                        || f.IsDefined(typeof(SerializeReference), true))
                        yield return f;
                }
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            bool all = from.GetType().Assembly == engineAssembly || from.GetType().Namespace?.StartsWith("Opsive") == true;
            foreach (var f in Fields(from.GetType(), all))
            {
                var value = f.GetValue(from);
                // A field is judged by the runtime type of its value, not its declared type, so a
                // field declared as object or an interface that holds a serializable value is
                // copied; Unity skips such fields unless they carry [SerializeReference].
                if (!all && value != null && !Serializable(value.GetType())) continue;
                f.SetValue(to, CloneValue(value, map, all));
            }
        }

        static bool Serializable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type)) return true;
            if (type.IsArray) return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(type.GetGenericArguments()[0]);
            return type.IsSerializable || typeof(Events.UnityEventBase).IsAssignableFrom(type);
        }

        static object CloneValue(object value, Dictionary<object, object> map, bool all)
        {
            switch (value)
            {
                case null: return null;
                case string _: return value;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                // Delegate fields are copied, with each target inside the hierarchy re-pointed to
                // its copy; Unity does not serialize delegates, so its clone keeps whatever the
                // new instance's field initializers set.
                case Delegate d: return RebindDelegate(d, map);
            }
            var type = value.GetType();
            // Any struct is copied by value, with or without [Serializable]; Unity copies only
            // built-in value types and [Serializable] structs.
            if (type.IsPrimitive || type.IsEnum || type.IsValueType) return value;
            // Through the shared map, a plain object reached from two fields, or through a cycle,
            // stays one shared copy; Unity writes plain [Serializable] objects inline, so its
            // clone holds a separate instance for each reference.
            if (map.TryGetValue(value, out var done)) return done;
            if (type.IsArray)
            {
                var source = (Array)value;
                var array = Array.CreateInstance(type.GetElementType(), source.Length);
                map[value] = array;
                for (int i = 0; i < source.Length; i++) array.SetValue(CloneValue(source.GetValue(i), map, all), i);
                return array;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (var item in list) copy.Add(CloneValue(item, map, all));
                return copy;
            }
            // Dictionaries are copied entry by entry, with keys kept as they are; Unity does not
            // serialize dictionaries, so its clone gets only what the field initializer makes.
            if (value is IDictionary dict && type.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (DictionaryEntry e in dict) copy[e.Key] = CloneValue(e.Value, map, all);
                return copy;
            }
            if (type.IsSerializable || value is Events.UnityEventBase || all && FromEngine(type))
            {
                var copy = RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                foreach (var f in Fields(type, true)) f.SetValue(copy, CloneValue(f.GetValue(value), map, all));
                return copy;
            }
            return value;
        }

        /// <summary>What Unity's deserializer leaves in a scene or prefab object's serialized fields:
        /// no null strings, lists, arrays or [Serializable] class instances.</summary>
        internal static void FillSerializedDefaults(object target, int depth = 0)
        {
            if (depth > 7) return;
            bool engine = target.GetType().Assembly == engineAssembly;
            foreach (var f in Fields(target.GetType(), false))
            {
                if (engine) continue;
                var type = f.FieldType;
                var current = f.GetValue(target);
                if (current != null)
                {
                    // A [Serializable] object a field initializer or the builder made (alone or in a
                    // list) is deserialized into as well.
                    if (PlainSerializable(type)) FillSerializedDefaults(current, depth + 1);
                    else if (current is System.Collections.IList list)
                        foreach (var item in list) if (item != null && PlainSerializable(item.GetType())) FillSerializedDefaults(item, depth + 1);
                    continue;
                }
                if (type == typeof(string)) f.SetValue(target, "");
                else if (type.IsArray) f.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(type));
                else if (PlainSerializable(type) && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    var value = Activator.CreateInstance(type);
                    FillSerializedDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        static bool PlainSerializable(Type type)
            => type.IsClass && type.IsSerializable && type != typeof(string) && !type.IsArray && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
               && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type);

        // A plain object held by an asset component is copied when its class, or a class it derives
        // from, belongs to the stand-ins (the game's behaviour-tree tasks and character abilities).
        static bool FromEngine(Type type)
        {
            for (var t = type; t != null; t = t.BaseType) if (t.Assembly == engineAssembly) return true;
            return false;
        }

        static Delegate RebindDelegate(Delegate d, Dictionary<object, object> map)
        {
            var parts = d.GetInvocationList().Select(p =>
                p.Target is Object target && map.TryGetValue(target, out var mapped) ? Delegate.CreateDelegate(p.GetType(), mapped, p.Method) : p);
            return Delegate.Combine(parts.ToArray());
        }
    }
}
