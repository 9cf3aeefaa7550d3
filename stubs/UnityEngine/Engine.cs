// Stand-in for the engine's player loop (UnityEngine): the frame step that the host calls, the
// lifecycle messages in the engine's order, coroutines, Destroy at the end of the frame,
// Instantiate, and scenes that the host registers as builders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static bool creatingAssets;
        static int batchDepth;
        static readonly List<Behaviour> pendingAwake = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static string pendingScene;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Where Application.OpenURL and the host print.</summary>
        public static TextWriter Output = Console.Out;
        public static bool QuitRequested { get; internal set; }

        /// <summary>Forgets every object, scene and setting, as a fresh start of the program.</summary>
        public static void Reset(string dataPath)
        {
            foreach (var root in roots) ForSubtree(root, c => { c.destroyed = true; c.gameObject.destroyed = true; });
            roots.Clear(); pendingAwake.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            sceneBuilders.Clear(); sceneOrder.Clear();
            pendingScene = null; batchDepth = 0; creatingAssets = false; QuitRequested = false;
            Application.persistentDataPath = dataPath;
            Application.loadedLevelName = null;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            Resources.Reset();
            Social.Reset();
        }

        public static void RegisterScene(string name, Action builder)
        {
            sceneBuilders[name] = builder;
            if (!sceneOrder.Contains(name)) sceneOrder.Add(name);
        }

        /// <summary>Builds objects that are assets (prefabs): they get no lifecycle until instantiated.</summary>
        public static GameObject CreateAsset(Func<GameObject> build)
        {
            bool was = creatingAssets;
            creatingAssets = true;
            try { return build(); }
            finally { creatingAssets = was; }
        }

        public static IEnumerable<GameObject> RootObjects { get { return roots.Where(g => !g.destroyed).ToList(); } }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, LateUpdate, then the end of frame.</summary>
        public static void Step(float seconds)
        {
            Time.Advance(seconds);
            var live = Behaviours();
            foreach (var b in live)
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Invoke(b, "Start", null); }
            // FixedUpdate runs once per Step with the frame's own time, where Unity runs it zero
            // or more times per frame at a fixed timestep; both skip it while timeScale is 0.
            if (Time.timeScale > 0)
            {
                foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Invoke(b, "FixedUpdate", null);
                MoveBodies();
            }
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Invoke(b, "Update", null);
            RunCoroutines();
            foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) Invoke(b, "LateUpdate", null);
            Input.EndFrame();
            EndOfFrame();
        }

        /// <summary>
        /// The physics step, without collisions: a body held by a joint takes its connected body's
        /// pose, any other non-kinematic body moves by its velocity.
        /// </summary>
        static void MoveBodies()
        {
            // No gravity, drag or angularVelocity acts here, unlike Unity's physics, and a joint's
            // anchor, axis and breakForce are not used.
            foreach (var root in roots.ToList())
                ForSubtree(root, c =>
                {
                    var body = c as Rigidbody;
                    if (body == null || body.isKinematic || !body.gameObject.activeInHierarchy) return;
                    var joint = body.GetComponent<HingeJoint>();
                    var t = body.transform;
                    if (joint != null && joint.connectedBody != null)
                    {
                        var target = joint.connectedBody.transform;
                        if (Time.deltaTime > 0) body.velocity = (target.position - t.position) / Time.deltaTime;
                        t.position = target.position;
                        t.rotation = target.rotation;
                    }
                    else t.position += body.velocity * Time.deltaTime;
                });
        }

        /// <summary>Carries out what waits for the end of a frame: destroys, then a scene load.</summary>
        public static void EndOfFrame()
        {
            foreach (var d in pendingDestroy.ToList())
            {
                if (d.Value > Time.time) continue;
                pendingDestroy.Remove(d);
                DestroyNow(d.Key);
            }
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var root in roots.ToList())
                ForSubtree(root, c => { if (c is MonoBehaviour && !c.destroyed) list.Add((Behaviour)c); });
            return list;
        }

        internal static void ForSubtree(GameObject go, Action<Component> action)
        {
            foreach (var c in go.components.ToList()) action(c);
            foreach (var child in go.transform.children.ToList()) ForSubtree(child.gameObject, action);
        }

        internal static void ComponentAdded(Component c)
        {
            var b = c as Behaviour;
            if (b == null || c.gameObject.isAsset) return;
            if (batchDepth > 0) { b.pending = true; pendingAwake.Add(b); }
            else Activate(b);
        }

        internal static void Activate(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.pending || b.destroyed || b.gameObject.isAsset || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken)
            {
                b.awoken = true;
                Invoke(b, "Awake", null);
            }
            if (b.isEnabled && !b.onEnableCalled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Invoke(b, "OnEnable", null);
            }
        }

        internal static void Deactivate(Component c)
        {
            var b = c as Behaviour;
            if (b == null || !b.onEnableCalled) return;
            b.onEnableCalled = false;
            Invoke(b, "OnDisable", null);
        }

        static void BeginBatch() { batchDepth++; }

        static void EndBatch()
        {
            if (--batchDepth > 0) return;
            var list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var b in list) b.pending = false;
            foreach (var b in list) Activate(b);
        }

        // Messages

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message method with no argument or with the one given.</summary>
        internal static bool Invoke(Component c, string name, object arg)
        {
            var type = c.GetType();
            var m = FindMethod(type, name, 1);
            object[] args = null;
            if (m != null && (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                args = new[] { arg };
            else
                m = FindMethod(type, name, 0);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(c, args);
                if (result is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)result, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        /// <summary>Sends a message to every live behaviour, as OnLevelWasLoaded and OnApplicationPause are sent.</summary>
        public static void Broadcast(string name, object arg)
        {
            foreach (var b in Behaviours()) if (b.isActiveAndEnabled) Invoke(b, name, arg);
        }

        // Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            Advance(co);
            if (!co.finished) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            coroutines.RemoveAll(co => co.owner == owner && (methodName == null || co.methodName == methodName));
        }

        static bool Ready(object wait)
        {
            if (wait is WaitUntilTime) return Time.time >= ((WaitUntilTime)wait).time;
            if (wait is WaitUntilFrame) return Time.frameCount >= ((WaitUntilFrame)wait).frame;
            if (wait is WWW) return ((WWW)wait).isDone;
            if (wait is Coroutine) return ((Coroutine)wait).finished;
            return true;
        }

        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                if (co.waitingFor != null && !Ready(co.waitingFor)) return;
                co.waitingFor = null;
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.stack.Clear(); break; }
                if (!moved) { co.stack.Pop(); continue; }
                var current = top.Current;
                if (current is WaitForSeconds) co.waitingFor = new WaitUntilTime { time = Time.time + ((WaitForSeconds)current).seconds };
                else if (current is IEnumerator) { co.stack.Push((IEnumerator)current); continue; }
                else co.waitingFor = current ?? new WaitUntilFrame { frame = Time.frameCount + 1 };
                return;
            }
            co.finished = true;
        }

        class WaitUntilTime { public float time; }
        class WaitUntilFrame { public int frame; }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                // An owner deactivated and reactivated between two passes keeps its coroutine
                // here, while Unity stops coroutines at the moment their object is deactivated.
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); co.finished = true; continue; }
                Advance(co);
                if (co.finished) coroutines.Remove(co);
            }
        }

        // Destroy

        internal static void Destroy(Object obj, float delay)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject)
            {
                var go = (GameObject)obj;
                ForSubtree(go, Deactivate);
                ForSubtree(go, c => { if (c is Behaviour && ((Behaviour)c).awoken) Invoke(c, "OnDestroy", null); });
                ForSubtree(go, c => { c.destroyed = true; c.gameObject.destroyed = true; });
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                roots.Remove(go);
                coroutines.RemoveAll(co => co.owner.destroyed);
            }
            else if (obj is Component)
            {
                var c = (Component)obj;
                Deactivate(c);
                if (c is Behaviour && ((Behaviour)c).awoken) Invoke(c, "OnDestroy", null);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                coroutines.RemoveAll(co => co.owner == c);
            }
            else obj.destroyed = true;
        }

        // Scenes

        internal static void RequestScene(string name)
        {
            // Unity logs an error and loads nothing for a scene not in the build; here an
            // unregistered name throws.
            if (!sceneBuilders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = name;
        }

        static void LoadScene(string name)
        {
            foreach (var go in roots.ToList()) if (!go.kept) DestroyNow(go);
            pendingDestroy.RemoveAll(d => d.Key.destroyed);
            Application.loadedLevelName = name;
            BeginBatch();
            try { sceneBuilders[name](); }
            finally { EndBatch(); }
            // The index is the scene's place in the order of first registration, where Unity
            // passes its build-settings index.
            Broadcast("OnLevelWasLoaded", sceneOrder.IndexOf(name));
        }

        // Instantiate

        internal static Object Instantiate(Object original)
        {
            var sourceRoot = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            BeginBatch();
            bool was = creatingAssets;
            creatingAssets = false;
            GameObject copy;
            try
            {
                copy = CopyObjects(sourceRoot, null, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component && !(pair.Key is Transform))
                        Serialization.CopyFields(pair.Key, pair.Value, map);
                copy.transform.position = sourceRoot.transform.position;
                copy.transform.rotation = sourceRoot.transform.rotation;
                copy.name = sourceRoot.name + "(Clone)";
            }
            finally { creatingAssets = was; EndBatch(); }
            return map[original];
        }

        static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null) go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                if (c is Behaviour) ((Behaviour)nc).isEnabled = ((Behaviour)c).isEnabled;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in source.transform.children) CopyObjects(child.gameObject, go.transform, map);
            foreach (var c in go.components) ComponentAdded(c);
            return go;
        }
    }
}
