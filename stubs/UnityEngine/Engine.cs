// Stand-in for the Unity player loop (stand-in API, not Unity's): objects, scenes, prefabs, messages,
// coroutines, Instantiate, deferred Destroy, input and the frame loop that drives them.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested { get; internal set; }

        static readonly List<GameObject> _roots = new List<GameObject>();
        static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        static readonly List<Object> _destroyQueue = new List<Object>();
        static readonly List<Component> _pendingAwake = new List<Component>();
        static readonly List<CoroutineState> _coroutines = new List<CoroutineState>();
        static readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static long _order;
        static int _assetDepth, _deferDepth;
        static (string name, AsyncOperation op)? _pendingScene;
        static GameObject _mouseTarget;
        internal static string pendingGuiClick;
        internal static readonly List<string> guiButtons = new List<string>();

        // ---- objects -------------------------------------------------------------------------

        internal static void Register(GameObject go)
        {
            go.order = _order++;
            go.asset = _assetDepth > 0;
            _roots.Add(go);
        }

        internal static void Reparented(GameObject go)
        {
            if (go.transform.parent == null) { if (!_roots.Contains(go)) _roots.Add(go); }
            else _roots.Remove(go);
        }

        static IEnumerable<GameObject> World(bool assets) =>
            _roots.Where(r => r.asset == assets && !r.destroyed).OrderBy(r => r.order).ToList().SelectMany(r => r.Tree(true));

        /// <summary>Every live scene object, roots in creation order, each followed by its descendants.</summary>
        public static IEnumerable<GameObject> SceneObjects => World(false);

        public static GameObject Prefab(string resourcesPath, Action<GameObject> build)
        {
            _assetDepth++;
            try
            {
                var root = new GameObject(resourcesPath == null ? "Prefab" : resourcesPath.Substring(resourcesPath.LastIndexOf('/') + 1));
                build(root);
                if (resourcesPath != null) _prefabs[resourcesPath] = root;
                return root;
            }
            finally { _assetDepth--; }
        }

        internal static GameObject LoadPrefab(string path) => _prefabs.TryGetValue(path, out var p) ? p : null;

        static bool Live(GameObject go) => !go.asset && !go.destroyed;

        internal static void AwakeNew(Component c)
        {
            if (_deferDepth > 0 || c.gameObject.asset) { if (!c.gameObject.asset) _pendingAwake.Add(c); return; }
            if (c.gameObject.activeInHierarchy) DoAwake(c);
        }

        internal static void AwakePending(GameObject go)
        {
            if (go.asset || _deferDepth > 0 || !go.activeInHierarchy) return;
            foreach (var c in go.Tree(false).SelectMany(g => g.components).ToList())
                if (!c.awoken) DoAwake(c);
        }

        static void DoAwake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            // Only Awake is sent here. Unity calls OnEnable right after Awake for an enabled
            // behaviour.
            if (c is MonoBehaviour) Send(c, "Awake", null);
        }

        static void FlushPendingAwake()
        {
            var list = _pendingAwake.ToList();
            _pendingAwake.Clear();
            foreach (var c in list.OrderBy(c => c.gameObject.order))
                if (!c.destroyed && c.gameObject.activeInHierarchy) DoAwake(c);
        }

        // ---- messages ------------------------------------------------------------------------

        static MethodInfo FindMethod(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return _methods[(type, name)] = m;
        }

        internal static void Send(Component c, string message, object arg)
        {
            var m = FindMethod(c.GetType(), message);
            if (m == null) return;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            Guard(() => m.Invoke(c, args));
        }

        /// <summary>Runs an engine-driven callback; an exception is logged, as Unity does, and the frame goes on.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                Debug.LogException(e);
            }
        }

        // ---- instantiate ---------------------------------------------------------------------

        internal static Object Clone(Object original)
        {
            var go = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            _deferDepth++;
            GameObject copy;
            try
            {
                copy = CloneObject(go, null, map);
                copy.name = go.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, src.GetType(), map);
            }
            finally { _deferDepth--; }
            if (_deferDepth == 0) FlushPendingAwake();
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name);
            dst.SetActive(src.activeSelf);
            map[src] = dst;
            var st = (RectTransform)src.transform;
            var dt = (RectTransform)dst.transform;
            map[st] = dt;
            if (parent != null) dt.SetParent(parent, false);
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            dt.anchorMin = st.anchorMin; dt.anchorMax = st.anchorMax; dt.sizeDelta = st.sizeDelta;
            foreach (var c in src.components.Where(c => !(c is Transform) && !c.destroyed))
                map[c] = dst.AddComponent(c.GetType());
            foreach (Transform child in st) CloneObject(child.gameObject, dt, map);
            return dst;
        }

        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false));

        static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f) && CloneValue(f.GetValue(src), f.FieldType, map, out var v)) f.SetValue(dst, v);
        }

        static bool CloneValue(object v, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = v;
            if (v == null || v is string || type.IsPrimitive || type.IsEnum) return true;
            if (v is Object o) { result = map.TryGetValue(o, out var m) ? m : o; return true; }
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++)
                    if (CloneValue(arr.GetValue(i), type.GetElementType(), map, out var e)) copy.SetValue(e, i);
                result = copy;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)v)
                    list.Add(CloneValue(item, type.GetGenericArguments()[0], map, out var e) ? e : null);
                result = list;
                return true;
            }
            var vt = v.GetType();
            if (!vt.IsValueType && !vt.IsDefined(typeof(SerializableAttribute), false)) return false;
            result = RuntimeHelpers.GetUninitializedObject(vt);
            var ctor = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (!vt.IsValueType && ctor != null) ctor.Invoke(result, null);
            CopyFields(v, result, vt, map);
            return true;
        }

        // ---- destroy -------------------------------------------------------------------------

        internal static void QueueDestroy(Object obj)
        {
            if (!(obj is null) && !_destroyQueue.Contains(obj)) _destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                _roots.Remove(go);
                go.destroyed = go.transform.destroyed = true;
            }
            else if (obj is Component c)
            {
                // Destroying a Transform is ignored without a message. Unity refuses it too but
                // logs an error.
                if (c is Transform) return;
                // OnDestroy is sent with no OnDisable before it. Unity disables an enabled
                // behaviour, calling OnDisable, before OnDestroy.
                if (c is MonoBehaviour mb && mb.awoken && !c.gameObject.asset) Send(c, "OnDestroy", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void FlushDestroys()
        {
            while (_destroyQueue.Count > 0)
            {
                var list = _destroyQueue.ToList();
                _destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        // ---- coroutines ----------------------------------------------------------------------

        class CoroutineState
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float until;
            public int frame;
            public Coroutine handle = new Coroutine();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new CoroutineState { owner = owner };
            co.stack.Push(routine);
            Step(co);
            if (!co.handle.done) _coroutines.Add(co);
            return co.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in _coroutines.Where(c => c.owner == owner)) co.handle.done = true;
        }

        static bool Waiting(CoroutineState co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time < co.until;
                case CustomYieldInstruction y: return y.keepWaiting;
                case Coroutine c: return !c.done;
                default: return false;
            }
        }

        static void Step(CoroutineState co)
        {
            co.frame = Time.frameCount;
            try
            {
                while (co.stack.Count > 0)
                {
                    var top = co.stack.Peek();
                    if (!top.MoveNext()) { co.stack.Pop(); continue; }
                    var current = top.Current;
                    if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                    co.wait = current;
                    if (current is WaitForSeconds w) co.until = Time.time + w.seconds;
                    return;
                }
            }
            catch (Exception e) { Errors.Add(e); Debug.LogException(e); }
            co.handle.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in _coroutines.ToList())
            {
                if (co.handle.done || co.owner == null) { co.handle.done = true; continue; }
                // A coroutine whose object is inactive is skipped but kept, and it resumes once
                // the object is active again. Unity stops every coroutine of a GameObject when it
                // is deactivated.
                if (co.frame == Time.frameCount || !co.owner.gameObject.activeInHierarchy || Waiting(co)) continue;
                Step(co);
            }
            _coroutines.RemoveAll(c => c.handle.done);
        }

        // ---- scenes --------------------------------------------------------------------------

        internal static void RequestScene(string name, AsyncOperation op)
        {
            _pendingScene = (name, op);
        }

        static void LoadPendingScene()
        {
            if (_pendingScene == null) return;
            var (name, op) = _pendingScene.Value;
            _pendingScene = null;
            Application.isLoadingLevel = true;
            foreach (var root in _roots.Where(r => !r.asset && !r.persistent).ToList()) DestroyNow(root);
            _deferDepth++;
            try
            {
                if (Scenes.TryGetValue(name, out var build)) Guard(build);
                else Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
            }
            finally { _deferDepth--; }
            FlushPendingAwake();
            Application.isLoadingLevel = false;
            Application.loadedLevelName = name;
            op.Finish();
            Debug.Log($"[scene] {name} loaded");
            // OnLevelWasLoaded always gets 0 here. Unity passes the loaded scene's build index.
            foreach (var mb in Behaviours()) Send(mb, "OnLevelWasLoaded", 0);
        }

        // ---- frame ---------------------------------------------------------------------------

        static List<MonoBehaviour> Behaviours() =>
            SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(m => m.enabled && m.awoken && !m.destroyed).ToList();

        public static void Frame()
        {
            Time.Advance();
            LoadPendingScene();
            var behaviours = Behaviours();
            foreach (var mb in behaviours.Where(m => !m.started))
            {
                mb.started = true;
                Send(mb, "Start", null);
            }
            // Update and FixedUpdate run once each per frame, in that order, over the behaviours
            // collected before Start. Unity runs FixedUpdate before Update on its own fixed
            // timestep, zero or more times a frame, and also sends LateUpdate, which this loop
            // never sends.
            foreach (var message in new[] { "Update", "FixedUpdate" })
                foreach (var mb in behaviours.Where(m => !m.destroyed && m.isActiveAndEnabled)) Send(mb, message, null);
            guiButtons.Clear();
            foreach (var mb in behaviours.Where(m => !m.destroyed && m.isActiveAndEnabled)) Send(mb, "OnGUI", null);
            pendingGuiClick = null;
            // Coroutines resume here, after OnGUI. Unity resumes yield-null coroutines after
            // Update and before LateUpdate.
            RunCoroutines();
            Guard(() => DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.unscaledDeltaTime));
            foreach (var animator in SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Animator>().ToList())
                if (animator.enabled && !animator.destroyed) animator.Step(Time.deltaTime);
            FlushDestroys();
            var count = _posted.Count;
            while (count-- > 0 && _posted.TryDequeue(out var action)) Guard(action);
        }

        public static void Post(Action action) => _posted.Enqueue(action);

        public static string RewriteUrl(string url)
        {
            var setting = Environment.GetEnvironmentVariable("STANDIN_HOSTS");
            if (string.IsNullOrEmpty(setting) || !Uri.TryCreate(url, UriKind.Absolute, out var uri)) return url;
            foreach (var pair in setting.Split(','))
            {
                var parts = pair.Split('=');
                if (parts.Length == 2 && parts[0].Trim() == uri.Host)
                    return "http://" + parts[1].Trim() + uri.PathAndQuery;
            }
            return url;
        }

        // ---- input ---------------------------------------------------------------------------

        static void SetMouse(Vector3 world) => Input.mousePosition = Camera.main == null ? world : Camera.main.WorldToScreenPoint(world);

        /// <summary>Presses at a world point: the topmost active object whose enabled BoxCollider2D holds it gets OnMouseDown.</summary>
        public static GameObject MouseDown(Vector3 world)
        {
            SetMouse(world);
            _mouseTarget = SceneObjects.Where(g => g.activeInHierarchy)
                .Where(g => g.components.OfType<BoxCollider2D>().Any(c => c.enabled && c.Holds(world)))
                .OrderBy(g => g.transform.position.z).ThenByDescending(g => g.order)
                .FirstOrDefault();
            _mouseTarget?.SendMessage("OnMouseDown");
            return _mouseTarget;
        }

        /// <summary>Releases at a world point; OnMouseUp goes to the object that took the press.</summary>
        public static GameObject MouseUp(Vector3 world)
        {
            SetMouse(world);
            var target = _mouseTarget;
            _mouseTarget = null;
            if (target != null) target.SendMessage("OnMouseUp");
            return target;
        }

        public static bool Click(GameObject go)
        {
            var button = go == null ? null : go.GetComponent<Button>();
            if (button == null || !button.enabled || !button.interactable || !go.activeInHierarchy) return false;
            Guard(button.onClick.Invoke);
            return true;
        }

        /// <summary>Clicks an OnGUI button by its label on the next frame's OnGUI pass.</summary>
        public static void ClickGui(string label) => pendingGuiClick = label;
        public static IReadOnlyList<string> GuiButtons => guiButtons;

        /// <summary>Drags a UI object to a world point through the EventSystems interfaces, as a pointer would.</summary>
        public static void Drag(GameObject go, Vector3 world)
        {
            var start = go.transform.position;
            var end = Camera.main.WorldToScreenPoint(world);
            void Each<T>(Action<T, PointerEventData> call, Vector3 at)
            {
                Input.mousePosition = at;
                var data = new PointerEventData { position = at };
                // Handlers are looked up on go alone. Unity's EventSystem passes an event up to
                // the nearest parent that handles it when go has no handler.
                foreach (var h in go.GetComponents<T>()) Guard(() => call(h, data));
            }
            Each<IPointerDownHandler>((h, d) => h.OnPointerDown(d), start);
            Each<IBeginDragHandler>((h, d) => h.OnBeginDrag(d), start);
            Each<IDragHandler>((h, d) => h.OnDrag(d), Vector3.Lerp(start, end, 0.5f));
            Each<IDragHandler>((h, d) => h.OnDrag(d), end);
            Each<IEndDragHandler>((h, d) => h.OnEndDrag(d), end);
            Each<IPointerUpHandler>((h, d) => h.OnPointerUp(d), end);
        }

        // ---- tests ---------------------------------------------------------------------------

        /// <summary>Drops every object, prefab, scene, coroutine, tween and pending action (for tests).</summary>
        public static void Reset()
        {
            foreach (var r in _roots.ToList()) r.destroyed = true;
            _roots.Clear(); _prefabs.Clear(); Scenes.Clear(); _destroyQueue.Clear(); _pendingAwake.Clear();
            _coroutines.Clear(); Errors.Clear();
            while (_posted.TryDequeue(out _)) { }
            _pendingScene = null; _mouseTarget = null; _assetDepth = _deferDepth = 0; QuitRequested = false;
            Time.Reset();
            Camera.all.Clear();
            Resources.texts.Clear();
            Application.isLoadingLevel = false;
            Application.loadedLevelName = string.Empty;
            DG.Tweening.DOTween.KillAll();
        }
    }
}
