// The host side: what the Unity player does around the scripts (player loop, scene loading of one object, the user's hand). Not Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double at, float repeat)> _invokes =
            new List<(MonoBehaviour, string, double, float)>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Frames run since the last Reset.</summary>
        public static int FrameCount { get; private set; }
        internal static double time;

        /// <summary>True once Application.Quit has run.</summary>
        public static bool QuitRequested { get; private set; }
        /// <summary>Every URL that Application.OpenURL opened.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>Exceptions that scripts threw; the loop logs them and goes on, as the player does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        /// <summary>What EventSystem.IsPointerOverGameObject answers.</summary>
        public static bool PointerOverUI { get; set; }

        /// <summary>A fresh player: every object gone, time 0, input, screen, render settings and tweens cleared.</summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            _pendingDestroy.Clear();
            _coroutines.Clear();
            _invokes.Clear();
            operations.Clear();
            FrameCount = 0;
            time = 0;
            Time.deltaTime = 0;
            QuitRequested = false;
            OpenedUrls.Clear();
            Errors.Clear();
            PointerOverUI = false;
            Input.Reset();
            Screen.Reset();
            RenderSettings.Reset();
            Application.targetFrameRate = -1;
            SceneManager.Reset();
            EventSystem.all.Clear();
            DG.Tweening.DOTween.Clear();
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame(float deltaTime = 1 / 60f)
        {
            FrameCount++;
            Time.deltaTime = deltaTime;
            time += deltaTime;

            foreach (var b in behaviours.ToArray())
                if (!b._started && b.isActiveAndEnabled)
                {
                    b._started = true;
                    Call(b, "Start", null);
                }
            // Each of these runs exactly once per frame here, while Unity runs FixedUpdate on its
            // own fixed timestep, zero or more times per frame.
            Each("FixedUpdate");
            Each("Update");
            RunInvokes();
            RunCoroutines();
            DG.Tweening.DOTween.Update(deltaTime);
            foreach (var op in operations.ToArray())
                if (FrameCount > op.startFrame)
                {
                    operations.Remove(op);
                    op.Complete();
                }
            Each("LateUpdate");
            Input.EndFrame();
            DestroyPending();
        }

        /// <summary>Frames until that much game time has passed.</summary>
        public static void Run(float seconds)
        {
            double end = time + seconds - 1e-6;
            while (time < end)
                Frame();
        }

        /// <summary>
        /// What loading a scene does for one object: an inactive GameObject with T, whose unset serialized
        /// fields are filled as a deserialized scene leaves them.
        /// </summary>
        public static T Build<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go._activeSelf = false;
            var c = go.AddComponent<T>();
            Fill(c);
            return c;
        }

        private static void Fill(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                object value = f.GetValue(c);
                // Only fields still null or holding a destroyed object are filled. A missing
                // GameObject, Transform or component reference gets a new child object holding it,
                // where a Unity scene leaves an unassigned reference null. Strings become empty
                // and arrays zero-length, as Unity's deserializer leaves them.
                if (value != null && !(value is Object o && !o))
                    continue;
                Type t = f.FieldType;
                if (t == typeof(GameObject))
                    f.SetValue(c, Child(c, f.Name, typeof(Transform)));
                else if (typeof(Transform).IsAssignableFrom(t))
                    f.SetValue(c, Child(c, f.Name, t).transform);
                else if (typeof(Component).IsAssignableFrom(t))
                {
                    var added = Child(c, f.Name, typeof(Transform)).AddComponent(t);
                    // Components from the scripts' assembly are filled in turn; those from this
                    // assembly keep their defaults.
                    if (t.Assembly != typeof(Host).Assembly)
                        Fill(added);
                    f.SetValue(c, added);
                }
                else if (t == typeof(string))
                    f.SetValue(c, "");
                else if (t.IsArray)
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsClass && !typeof(Object).IsAssignableFrom(t) && (t.IsSerializable || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        private static GameObject Child(Component owner, string name, Type transformType)
        {
            var child = new GameObject(name, transformType);
            child.transform.SetParent(owner.transform, false);
            return child;
        }

        /// <summary>Sets a serialized private field, as the scene file does; a scene file holds no other field.</summary>
        public static void Set(object target, string field, object value)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (f.Name == field)
                {
                    // A scene file stores an enum as its number or name.
                    if (f.FieldType.IsEnum && value != null && !(value is Enum))
                        value = value is string s ? Enum.Parse(f.FieldType, s) : Enum.ToObject(f.FieldType, value);
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>Reads a serialized or private field, as the inspector shows it.</summary>
        public static T Get<T>(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, Members);
                if (f != null)
                    return (T)f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        // ---- the user's hand ----

        public static void MouseDown(int button = 0) => Input.Press(button);
        public static void MouseUp(int button = 0) => Input.Release(button);
        public static void KeyDown(KeyCode key) => Input.PressKey(key);
        public static void KeyUp(KeyCode key) => Input.ReleaseKey(key);
        public static void Axis(string axisName, float value) => Input.axes[axisName] = value;
        public static void MousePosition(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
        public static void Scroll(float y) => Input.mouseScrollDelta = new Vector2(0, y);

        /// <summary>A Button clicks only when active and interactable; any other object gets OnMouseDown then OnMouseUp.</summary>
        public static void Click(GameObject target)
        {
            var button = target.GetComponent<Button>();
            if (button != null)
            {
                // Only the GameObject's activity and interactable are checked, not the Button
                // component's enabled flag, which Unity also requires; no EventSystem raycast
                // decides the target.
                if (target.activeInHierarchy && button.interactable)
                    button.onClick.Invoke();
                return;
            }
            target.SendMessage("OnMouseDown");
            target.SendMessage("OnMouseUp");
        }

        // ---- lifecycle ----

        internal static Component Attach(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = go;
            go.components.Add(c);
            if (c is Behaviour b)
                behaviours.Add(b);
            return c;
        }

        internal static void Activate(Behaviour b)
        {
            if (!b._awoken)
            {
                b._awoken = true;
                Call(b, "Awake", null);
            }
            if (b.enabled && !b._enableCalled && b.gameObject.activeInHierarchy)
            {
                b._enableCalled = true;
                Call(b, "OnEnable", null);
            }
        }

        internal static void Deactivate(Behaviour b)
        {
            if (!b._enableCalled)
                return;
            b._enableCalled = false;
            Call(b, "OnDisable", null);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now != wasActive)
                Propagate(go, now);
        }

        private static void Propagate(GameObject go, bool active)
        {
            foreach (var c in go.components.ToArray())
            {
                if (!(c is Behaviour b) || b._destroyed || go.activeInHierarchy != active)
                    continue;
                if (active)
                    Activate(b);
                else
                    Deactivate(b);
            }
            foreach (Transform child in go.transform)
                if (child.gameObject._activeSelf)
                    Propagate(child.gameObject, active);
        }

        private static void Each(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b._started && b.isActiveAndEnabled)
                    Call(b, message, null);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var found))
                return found;
            MethodInfo method = null;
            for (Type t = type; t != null && method == null && t != typeof(Component); t = t.BaseType)
                method = t.GetMethod(name, Members);
            return _methods[(type, name)] = method;
        }

        /// <summary>Calls a message method by name; an exception is logged and kept, and the loop goes on.</summary>
        internal static void Call(Behaviour target, string name, object arg)
        {
            var method = FindMethod(target.GetType(), name);
            if (method == null)
                return;
            try
            {
                var args = method.GetParameters().Length == 0 ? null : new[] { arg };
                var result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour m)
                    StartCoroutine(m, routine);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Debug.LogException(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            _coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Errors.Add(e);
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                _coroutines.Remove(co);
                return;
            }
            // Only WaitForSeconds delays a coroutine here. Any other yielded value, such as an
            // AsyncOperation or another coroutine, resumes it on the next frame, where Unity waits
            // for it to finish.
            co.resumeAt = co.routine.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        private static void RunCoroutines()
        {
            foreach (var co in _coroutines.ToArray())
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                    _coroutines.Remove(co);
                else if (time >= co.resumeAt - 1e-6)
                    Step(co);
            }
        }

        internal static void Schedule(MonoBehaviour owner, string method, float delay, float repeat) =>
            _invokes.Add((owner, method, time + delay, repeat));

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            _invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));

        private static void RunInvokes()
        {
            foreach (var inv in _invokes.ToArray())
            {
                if (time < inv.at - 1e-6 || !_invokes.Contains(inv))
                    continue;
                _invokes.Remove(inv);
                if (!inv.owner)
                    continue;
                if (inv.repeat > 0)
                    _invokes.Add((inv.owner, inv.method, inv.at + inv.repeat, inv.repeat));
                Call(inv.owner, inv.method, null);
            }
        }

        internal static void Quit()
        {
            foreach (var b in behaviours.ToArray())
                if (b.gameObject.activeInHierarchy)
                    Call(b, "OnApplicationQuit", null);
            // Frame does not read this flag, so further frames still run, unlike a built Unity
            // player, which exits.
            QuitRequested = true;
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (obj && !_pendingDestroy.Contains(obj))
                _pendingDestroy.Add(obj);
        }

        /// <summary>
        /// No OnDestroy message is sent here, while Unity calls OnDestroy on each destroyed
        /// behaviour that was awakened.
        /// </summary>
        private static void DestroyPending()
        {
            foreach (var obj in _pendingDestroy.ToArray())
            {
                if (obj is GameObject go)
                    DestroyNow(go);
                else if (obj is Component c && c)
                {
                    if (c is Behaviour b)
                    {
                        Deactivate(b);
                        behaviours.Remove(b);
                    }
                    c._gameObject.components.Remove(c);
                    c._destroyed = true;
                }
            }
            _pendingDestroy.Clear();
        }

        internal static void DestroyNow(GameObject go)
        {
            if (!go)
                return;
            if (go.activeInHierarchy)
                Propagate(go, false);
            MarkDestroyed(go);
            go.transform._parent?._children.Remove(go.transform);
            go.transform._parent = null;
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform)
                MarkDestroyed(child.gameObject);
            foreach (var c in go.components)
            {
                c._destroyed = true;
                if (c is Behaviour b)
                    behaviours.Remove(b);
            }
            go._destroyed = true;
            objects.Remove(go);
        }

        // ---- Instantiate ----

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(Members))
                    if (!f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsNotSerialized &&
                        (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                        yield return f;
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            var source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from)
                    foreach (var f in SerializedFields(from.GetType()))
                        f.SetValue(pair.Value, MapValue(f.GetValue(from), map));
            if (parent != null)
                clone._scene = parent.root.gameObject._scene;
            clone.transform.SetParent(parent, false);
            clone.SetActive(source._activeSelf);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform.GetType()) { tag = source.tag };
            copy._activeSelf = false;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components)
                if (!(c is Transform))
                    map[c] = Attach(copy, c.GetType());
            foreach (Transform child in source.transform)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy._activeSelf = child.gameObject._activeSelf;
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o when map.TryGetValue(o, out var mapped):
                    return mapped;
                case Events.UnityEventBase e:
                    // A UnityEvent field gets a new empty event, so listeners set in the inspector
                    // are not carried to the clone as Unity carries them.
                    return Activator.CreateInstance(e.GetType());
                case Array a when typeof(Object).IsAssignableFrom(a.GetType().GetElementType()):
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++)
                        array.SetValue(MapValue(array.GetValue(i), map), i);
                    return array;
                default:
                    // Other values, including Lists, arrays of non-Object elements and
                    // serializable classes, are shared by reference with the original, where Unity
                    // copies them deeply.
                    return value;
            }
        }
    }
}
