// Stand-in for the Unity engine: the host's side (frame loop, script messages, coroutines, cloning, serialized fields, reset).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity player does around the scripts: the host (start program, tests) runs frames,
    /// sets serialized fields as the inspector would and clears everything between tests.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static bool building;

        /// <summary>One frame: scene switch, Start, triggers, Update, coroutines, then pending destroys.</summary>
        public static void Frame(float deltaTime = 1f / 30)
        {
            SceneManager.Tick();
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            // Scaled but not clamped; Unity caps Time.deltaTime at Time.maximumDeltaTime, a third
            // of a second by default, so a long frame passed here moves scaled timers further than
            // the player would.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.unscaledTime += deltaTime;
            Time.time += Time.deltaTime;
            foreach (var m in Behaviours().Where(m => !m.started).ToList())
                if (m.enableCalled && !m.started) { m.started = true; Call(m, "Start"); }
            Physics.Tick();
            foreach (var m in Behaviours().Where(m => m.started).ToList())
                if (m.enableCalled) Call(m, "Update");
            foreach (var c in coroutines.ToList())
                if (!c.stopped && c.frame < Time.frameCount && (c.realtime ? Time.unscaledTime : Time.time) >= c.until) Step(c);
            coroutines.RemoveAll(c => c.stopped);
            var destroying = toDestroy.ToList();
            toDestroy.Clear();
            destroying.ForEach(DestroyNow);
        }

        public static void Run(float seconds, float deltaTime = 1f / 30)
        {
            for (float t = 0; t < seconds - 1e-4f; t += deltaTime) Frame(deltaTime);
        }

        /// <summary>Destroys every object silently and clears time, scenes, prefs, settings and drawn lines.</summary>
        public static void Reset()
        {
            foreach (var g in roots.SelectMany(r => Hierarchy(r, true)).ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            roots.Clear();
            toDestroy.Clear();
            coroutines.Clear();
            building = false;
            Time.timeScale = 1;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
            SceneManager.ResetState();
            Physics.ResetState();
            PlayerPrefs.DeleteAll();
            QualitySettings.ResetState();
            AudioListener.ResetState();
            Debug.ResetState();
            Gizmos.ResetState();
        }

        /// <summary>Sets serialized fields by name, as the inspector does: Set(target, "field", value, ...).</summary>
        public static T Set<T>(T target, params object[] namesAndValues)
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                var field = FindField(target.GetType(), (string)namesAndValues[i]);
                var value = namesAndValues[i + 1];
                if (value is IEnumerable items && !(value is string) && !field.FieldType.IsInstanceOfType(value))
                {
                    var elementType = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
                    var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                    foreach (var item in items) list.Add(item);
                    if (field.FieldType.IsArray) { var array = Array.CreateInstance(elementType, list.Count); list.CopyTo(array, 0); value = array; }
                    else value = list;
                }
                Fill(value, 0);
                field.SetValue(target, value);
            }
            return target;
        }

        public static object Get(object target, string fieldName) => FindField(target.GetType(), fieldName).GetValue(target);

        static FieldInfo FindField(Type type, string fieldName)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var f = t.GetField(fieldName, Members);
                if (f != null) return f;
            }
            throw new ArgumentException(type.Name + " has no field " + fieldName);
        }

        internal static IEnumerable<GameObject> Hierarchy(GameObject root, bool includeInactive)
        {
            if (root.destroyed || !(includeInactive || root.activeInHierarchy)) yield break;
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var g in Hierarchy(child.gameObject, includeInactive)) yield return g;
        }

        internal static IEnumerable<Component> Components(bool includeInactive) =>
            roots.ToList().SelectMany(r => Hierarchy(r, includeInactive)).SelectMany(g => g.components.ToList());

        static IEnumerable<MonoBehaviour> Behaviours() => Components(false).OfType<MonoBehaviour>();

        /// <summary>Brings each script's Awake/OnEnable/OnDisable up to date with its object's state.</summary>
        internal static void Refresh(GameObject gameObject)
        {
            if (building || gameObject.destroyed) return;
            foreach (var m in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (m.destroyed) continue;
                if (!m.awoken && gameObject.activeInHierarchy) { m.awoken = true; Call(m, "Awake"); }
                bool on = gameObject.activeInHierarchy && m.enabled && !m.destroyed;
                if (on && !m.enableCalled) { m.enableCalled = true; Call(m, "OnEnable"); }
                else if (!on && m.enableCalled) { m.enableCalled = false; Call(m, "OnDisable"); }
                if (!gameObject.activeInHierarchy) coroutines.ForEach(c => c.stopped |= ReferenceEquals(c.owner, m));
            }
            foreach (var child in gameObject.transform.children.ToList()) Refresh(child.gameObject);
        }

        /// <summary>Runs a scene builder: Awake and OnEnable wait until it returns, as after a scene load.</summary>
        public static void Build(Action build)
        {
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (var root in roots.ToList()) Refresh(root);
        }

        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        internal static void Call(MonoBehaviour target, string message, object argument = null)
        {
            var key = (target.GetType(), message);
            if (!messageCache.TryGetValue(key, out var method))
            {
                for (var t = key.Item1; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(Members).FirstOrDefault(x => x.Name == message && x.GetParameters().Length <= 1);
                messageCache[key] = method;
            }
            if (method != null) Invoke(method, target, method.GetParameters().Length == 0 ? null : new[] { argument });
        }

        internal static void Send(GameObject gameObject, string message, object argument)
        {
            foreach (var m in gameObject.components.OfType<MonoBehaviour>().ToList()) Call(m, message, argument);
        }

        internal static void Invoke(MethodBase method, object target, object[] arguments)
        {
            // A script message that throws ends the frame, Build, Instantiate or SetActive call
            // early with its own stack trace; Unity logs such an exception and goes on with the
            // other scripts.
            try { method.Invoke(target, arguments); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // An inactive owner gets null back with no message; Unity also refuses to start the
            // routine but logs an error.
            if (!owner.gameObject.activeInHierarchy) return null;
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext()) { c.stopped = true; return; }
            c.frame = Time.frameCount;
            c.realtime = c.routine.Current is WaitForSecondsRealtime;
            // Only the two wait types set a delay; anything else yielded, a nested IEnumerator or
            // Coroutine included, resumes the next frame without running it, whereas Unity runs a
            // yielded routine and waits for it to end.
            c.until = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds
                : c.routine.Current is WaitForSecondsRealtime r ? Time.unscaledTime + r.seconds : 0;
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                g.components.ForEach(Kill);
                g.transform.Attach(null);
                roots.Remove(g);
            }
            else if (obj is Component c)
            {
                Kill(c);
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        static void Kill(Component component)
        {
            if (component is MonoBehaviour m)
            {
                if (m.enableCalled) { m.enableCalled = false; Call(m, "OnDisable"); }
                if (m.awoken) Call(m, "OnDestroy");
                coroutines.ForEach(c => c.stopped |= ReferenceEquals(c.owner, m));
            }
            component.destroyed = true;
        }

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var fields)) return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
                list.AddRange(t.GetFields(Members).Where(f => !f.IsNotSerialized && !f.IsLiteral && (f.IsPublic
                    || f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(Sirenix.Serialization.OdinSerializeAttribute)))));
            return fieldCache[type] = list.ToArray();
        }

        static bool IsSerializableClass(Type t) => t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t)
            && !(t.Namespace ?? "").StartsWith("System");

        /// <summary>Leaves no serialized event, [Serializable] class, list, array or string null, as Unity's deserializer does.</summary>
        internal static void Fill(object target, int depth)
        {
            if (target == null || depth > 7) return;
            if (target is IList items && !(target is Array))
            {
                foreach (var item in items) if (item != null && IsSerializableClass(item.GetType())) Fill(item, depth + 1);
                return;
            }
            if (!(target is Object) && !IsSerializableClass(target.GetType())) return;
            foreach (var f in SerializedFields(target.GetType()))
            {
                var value = f.GetValue(target);
                var t = f.FieldType;
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || IsSerializableClass(t) && !t.IsAbstract)
                        value = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(target, value);
                }
                if (!(value is Object)) Fill(value, depth + 1);
            }
        }

        /// <summary>Clones a hierarchy; references into it are remapped to the clones.</summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = CopyHierarchy(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    foreach (var f in SerializedFields(c.GetType())) f.SetValue(pair.Value, CloneValue(f.GetValue(c), map));
            copy.name = source.name + "(Clone)";
            copy.transform.Attach(parent);
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { active = source.active, hideFlags = source.hideFlags };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in source.transform.children) CopyHierarchy(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        internal static object CloneValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case UnityEventBase e: return e.Clone(map);
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CloneValue(a.GetValue(i), map), i);
                    return array;
                case IList l when l.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var item in l) list.Add(CloneValue(item, map));
                    return list;
            }
            if (!IsSerializableClass(value.GetType())) return value;
            var copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
            foreach (var f in SerializedFields(value.GetType())) f.SetValue(copy, CloneValue(f.GetValue(value), map));
            return copy;
        }
    }
}
