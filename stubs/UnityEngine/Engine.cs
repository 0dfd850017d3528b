// Stand-in for the Unity engine's player loop: the host's own small API (not the engine's) that
// runs frames, Starts, updates, Invokes, coroutines and destroys, copies objects for Instantiate,
// and puts every stand-in back to its start.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame is exactly 0.02 s of game time, whatever the host's clock does; Unity's
        /// frames vary in length.
        /// </summary>
        public const float DeltaTime = 0.02f;
        const double Epsilon = 1e-6;
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class Scheduled
        {
            public MonoBehaviour owner;
            public string methodName;
            public Action action;
            public double due;
            public long frame;
        }

        static long frame;
        static readonly List<Object> objects = new List<Object>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Scheduled> scheduled = new List<Scheduled>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static double Now
        {
            get { return frame * (double)DeltaTime; }
        }

        /// <summary>
        /// Forgets every object and puts time, PlayerPrefs, Random's seed and each stand-in back to their start.
        /// </summary>
        public static void Reset()
        {
            foreach (var obj in objects)
                obj.destroyed = true;
            objects.Clear();
            pendingStarts.Clear();
            coroutines.Clear();
            scheduled.Clear();
            pendingDestroys.Clear();
            frame = 0;
            PlayerPrefs.DeleteAll();
            Random.InitState(0);
            Debug.entries.Clear();
            Input.acceleration = Vector3.zero;
            Application.ResetState();
            RemoteSettings.ResetState();
            AndroidJavaObject.ResetState();
            Advertisements.Advertisement.ResetState();
            admob.Admob.ResetState();
            BravoMex.AndroidGoodies.AGPermissions.ResetState();
            BravoMex.AndroidGoodies.AGFlashLight.ResetState();
            BravoMex.AndroidGoodies.AGAlertDialog.ResetState();
        }

        public static void Run(float seconds)
        {
            long steps = (long)Math.Round(seconds / DeltaTime);
            for (long i = 0; i < steps; i++)
                Step();
        }

        /// <summary>
        /// One frame: Starts, FixedUpdate, Update, due Invokes and coroutines, then destroys.
        /// </summary>
        public static void Step()
        {
            frame++;
            foreach (var behaviour in pendingStarts.ToList())
            {
                pendingStarts.Remove(behaviour);
                if (behaviour.isActiveAndEnabled && !behaviour.started && !behaviour.destroyed)
                {
                    behaviour.started = true;
                    SendMessage(behaviour, "Start");
                }
            }
            // FixedUpdate runs exactly once before Update in every frame, and LateUpdate is never
            // sent; Unity may run FixedUpdate several times or not at all in a frame, and it calls
            // LateUpdate after Update.
            foreach (var message in new[] { "FixedUpdate", "Update" })
            {
                foreach (var behaviour in objects.OfType<MonoBehaviour>().ToList())
                {
                    if (behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed)
                        SendMessage(behaviour, message);
                }
            }
            foreach (var item in scheduled.OrderBy(s => s.due).ToList())
            {
                if (item.frame >= frame || Now + Epsilon < item.due)
                    continue;
                scheduled.Remove(item);
                Guard(item.action, item.owner);
            }
            foreach (var coroutine in coroutines.ToList())
            {
                if (!coroutine.stopped && coroutine.resumeFrame < frame && Now + Epsilon >= coroutine.resumeAt)
                    Advance(coroutine);
            }
            coroutines.RemoveAll(c => c.stopped);
            var destroys = pendingDestroys.ToList();
            pendingDestroys.Clear();
            foreach (var obj in destroys)
                DestroyNow(obj);
        }

        /// <summary>
        /// For the stand-ins: runs the action on a later frame.
        /// </summary>
        internal static void CallLater(Action action)
        {
            scheduled.Add(new Scheduled { action = action, due = Now, frame = frame });
        }

        /// <summary>
        /// Calls the owner's parameterless method after the time; a destroyed owner's calls are dropped.
        /// </summary>
        internal static void Invoke(MonoBehaviour owner, string methodName, float time)
        {
            var method = FindMethod(owner.GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.", owner);
                return;
            }
            scheduled.Add(new Scheduled { owner = owner, methodName = methodName, action = () => method.Invoke(owner, null), due = Now + time, frame = frame });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string methodName)
        {
            scheduled.RemoveAll(s => s.owner == (object)owner && s.methodName == methodName);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!", owner);
                return null;
            }
            var coroutine = new Coroutine { owner = owner, methodName = methodName, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (var coroutine in coroutines)
            {
                if (coroutine.owner == (object)owner && (methodName == null || coroutine.methodName == methodName))
                    coroutine.stopped = true;
            }
        }

        static void Advance(Coroutine coroutine)
        {
            bool more = false;
            Guard(() => more = coroutine.routine.MoveNext(), coroutine.owner);
            if (!more || coroutine.stopped)
            {
                coroutine.stopped = true;
                return;
            }
            // Only WaitForSeconds delays; any other yielded value, including a Coroutine from
            // StartCoroutine, resumes on the next frame, where Unity waits for a yielded Coroutine
            // to finish.
            var wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeAt = Now + (wait != null ? wait.seconds : 0f);
            coroutine.resumeFrame = frame;
        }

        static void Guard(Action action, Object context)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                var trace = (e.StackTrace ?? string.Empty).Split('\n').FirstOrDefault();
                // The exception is logged as an error and the frame goes on, as in Unity, but the
                // log keeps only the first line of the stack trace.
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + trace?.Trim(), context);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = (type, name);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            return method;
        }

        internal static void SendMessage(Component component, string message)
        {
            var method = component is MonoBehaviour ? FindMethod(component.GetType(), message) : null;
            if (method != null)
                Guard(() => method.Invoke(component, null), component);
        }

        internal static void Register(Object obj)
        {
            objects.Add(obj);
        }

        internal static IEnumerable<Object> AllObjects()
        {
            return objects.Where(o => !o.destroyed).ToList();
        }

        internal static GameObject GameObjectOf(Object obj)
        {
            return obj as GameObject ?? ((Component)obj).gameObject;
        }

        internal static bool IsActiveObject(Object obj)
        {
            return GameObjectOf(obj).activeInHierarchy;
        }

        internal static void Activate(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour == null || behaviour.destroyed)
                return;
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                SendMessage(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.onEnableCalled && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.onEnableCalled = true;
                SendMessage(behaviour, "OnEnable");
                if (!behaviour.started && !pendingStarts.Contains(behaviour))
                    pendingStarts.Add(behaviour);
            }
        }

        internal static void Deactivate(Component component)
        {
            var behaviour = component as MonoBehaviour;
            if (behaviour != null && behaviour.onEnableCalled)
            {
                behaviour.onEnableCalled = false;
                SendMessage(behaviour, "OnDisable");
            }
        }

        /// <summary>
        /// The object has just become active or inactive in the hierarchy: tell it and its children.
        /// </summary>
        internal static void PropagateActivation(GameObject go, bool active)
        {
            foreach (var component in go.components.ToList())
            {
                if (active && !go.activeInHierarchy)
                    return;
                if (active)
                {
                    Activate(component);
                }
                else
                {
                    Deactivate(component);
                    if (component is MonoBehaviour behaviour)
                        StopCoroutines(behaviour, null);
                }
            }
            foreach (var child in go.transform.children.ToList())
            {
                if (active ? child.gameObject.activeInHierarchy : child.gameObject.activeSelf)
                    PropagateActivation(child.gameObject, active);
            }
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj.destroyed && !pendingDestroys.Contains(obj))
                pendingDestroys.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            var go = obj as GameObject;
            if (obj is Component component)
            {
                Deactivate(component);
                Forget(component);
                component.gameObject.components.Remove(component);
            }
            else if (go != null)
            {
                if (go.activeInHierarchy)
                    PropagateActivation(go, false);
                var parent = go.transform.parent;
                foreach (var each in go.GetComponentsInChildren<Component>(true))
                {
                    Forget(each);
                    each.gameObject.destroyed = true;
                }
                if (parent != null)
                    parent.children.Remove(go.transform);
            }
            obj.destroyed = true;
            objects.RemoveAll(o => o.destroyed);
        }

        static void Forget(Component component)
        {
            if (component is MonoBehaviour behaviour)
            {
                StopCoroutines(behaviour, null);
                scheduled.RemoveAll(s => s.owner == (object)behaviour);
                if (behaviour.awoken)
                    SendMessage(behaviour, "OnDestroy");
            }
            component.destroyed = true;
        }

        // Serialized fields: public or [SerializeField], and every field a stand-in component declares,
        // less the engine's own bookkeeping.
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var field in t.GetFields(Declared))
                {
                    if (field.IsInitOnly || (field.Attributes & FieldAttributes.NotSerialized) != 0)
                        continue;
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField), true) || t.Assembly == typeof(Engine).Assembly)
                        yield return field;
                }
            }
        }

        static bool IsSerializableClass(Type type)
        {
            return type.IsClass && (type.Attributes & TypeAttributes.Serializable) != 0 && type != typeof(string) && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type);
        }

        /// <summary>
        /// What the engine's serializer gives a new component: empty arrays and strings, new lists and
        /// serializable objects where a field is null.
        /// </summary>
        internal static void ApplySerializerDefaults(Component component)
        {
            foreach (var field in SerializedFields(component.GetType()))
            {
                var type = field.FieldType;
                if (field.GetValue(component) != null)
                    continue;
                if (type == typeof(string))
                    field.SetValue(component, string.Empty);
                else if (type.IsArray)
                    field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                else if (IsSerializableClass(type) && type.GetConstructor(Type.EmptyTypes) != null)
                    field.SetValue(component, Activator.CreateInstance(type));
            }
        }

        /// <summary>
        /// Instantiate: a deep copy of the object's tree, references into the tree pointing at the copies.
        /// </summary>
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            var source = GameObjectOf(original);
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component from)
                {
                    var to = (Component)pair.Value;
                    foreach (var field in SerializedFields(from.GetType()))
                        field.SetValue(to, CopyValue(field.GetValue(from), map));
                    if (from is Behaviour behaviour)
                        ((Behaviour)to).enabled = behaviour.enabled;
                }
            }
            root.transform.SetParent(parent);
            root.SetActive(source.activeSelf);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType());
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform);
                childCopy.SetActive(child.gameObject.activeSelf);
            }
            return copy;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
                return null;
            if (value is Object obj)
                return map.TryGetValue(obj, out var mapped) ? mapped : obj;
            if (value is Delegate del)
            {
                // Delegate fields are copied and retargeted to the copies; Unity's Instantiate
                // does not copy plain C# delegates, so a clone there keeps what its constructor
                // set.
                return Delegate.Combine(del.GetInvocationList().Select(d =>
                    d.Target is Object target && map.ContainsKey(target)
                        ? Delegate.CreateDelegate(d.GetType(), map[target], d.Method)
                        : d).ToArray());
            }
            var type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is System.Collections.IList list && type.IsGenericType)
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (var item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            // Any [Serializable] class is copied field by field, Dictionary included, whereas
            // Unity's serializer skips dictionaries, so a clone there keeps what its constructor
            // set.
            if (IsSerializableClass(type))
            {
                var copy = RuntimeHelpers.GetUninitializedObject(type);
                for (var t = type; t != null; t = t.BaseType)
                {
                    foreach (var field in t.GetFields(Declared))
                        field.SetValue(copy, CopyValue(field.GetValue(value), map));
                }
                return copy;
            }
            return value;
        }
    }
}
