// Stand-in for the Unity player loop (stand-in only): frames, lifecycle messages, coroutines, Invoke,
// scheduled destroys and scene building from builders that the host registers by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const string DontDestroyScene = "DontDestroyOnLoad";
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly List<Behaviour> deferred = new List<Behaviour>();
        static int deferDepth;
        internal static string BuildingScene;
        internal static string ActiveSceneName;

        internal class Invocation { public MonoBehaviour owner; public string method; public float due; }

        /// <summary>Registers the builder that makes a scene's objects, by scene name.</summary>
        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        /// <summary>Runs an action at the start of the next frame.</summary>
        public static void NextFrame(Action a) { nextFrame.Add(a); }

        /// <summary>Builds objects as the editor would: references are set before Awake/OnEnable run.</summary>
        public static void Build(Action build)
        {
            deferDepth++;
            try { build(); }
            finally { deferDepth--; }
            if (deferDepth > 0) return;
            var list = deferred.ToList();
            deferred.Clear();
            foreach (Behaviour b in list)
            {
                if (b.destroyed || !b.gameObject.activeInHierarchy) continue;
                Awake(b);
                if (b.enabled && !b.destroyed) Enable(b);
            }
        }

        /// <summary>A prefab: an asset object that is not in a scene and runs no lifecycle.</summary>
        public static GameObject CreatePrefab(string name, params Type[] types)
        {
            GameObject go = null;
            Build(() => { go = new GameObject(name); roots.Remove(go); go.isAsset = true; });
            foreach (Type t in types) go.AddComponent(t);
            return go;
        }

        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) go.DestroyTree();
            roots.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear(); nextFrame.Clear(); deferred.Clear();
            pendingLoads.Clear();
            ActiveSceneName = null;
            Time.Reset();
            AudioSource.ResetStandIn(); Screen.ResetStandIn(); QualitySettings.ResetStandIn(); Input.ResetStandIn();
            RenderTexture.ResetStandIn(); Social.ResetStandIn(); RemoteSettings.ResetStandIn();
            Advertisements.Advertisement.ResetStandIn(); Purchasing.StandInStore.ResetStandIn(); I2.Loc.LocalizationManager.ResetStandIn();
            global::UniClipboard.ResetStandIn(); PhotonNetwork.ResetStandIn();
        }

        public static void Frame(float dt)
        {
            Time.Advance(dt);
            ProcessLoads();
            var actions = nextFrame.ToList();
            nextFrame.Clear();
            foreach (Action a in actions)
            {
                try { a(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            foreach (Behaviour b in Behaviours()) if (!b.started && b.isActiveAndEnabled) { b.started = true; Call(b, "Start", null, false); }
            // FixedUpdate runs exactly once per Frame call, whatever dt is. Unity's loop runs it
            // zero or more times per frame on a fixed timestep, so code that counts FixedUpdate
            // calls sees a different number here.
            foreach (Behaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "FixedUpdate", null, false);
            foreach (Behaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "Update", null, false);
            foreach (Invocation i in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
            {
                invokes.Remove(i);
                if (i.owner != null) Call(i.owner, i.method, null, true);
            }
            foreach (Coroutine c in coroutines.ToList()) if (!(c.waitingFor is WaitForEndOfFrame)) Step(c);
            foreach (Behaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate", null, false);
            // Coroutines waiting on WaitForEndOfFrame resume straight after LateUpdate, because no
            // rendering happens in this stub.
            foreach (Coroutine c in coroutines.ToList()) if (c.waitingFor is WaitForEndOfFrame) { c.waitingFor = null; Resume(c); }
            foreach (var d in destroys.Where(d => d.Value <= Time.time).ToList())
            {
                destroys.Remove(d);
                Object.DestroyImmediate(d.Key);
            }
        }

        /// <summary>Sends a message such as OnApplicationPause to every active MonoBehaviour.</summary>
        public static void Broadcast(string method, object arg)
        {
            foreach (Behaviour b in Behaviours()) if (b is MonoBehaviour && b.isActiveAndEnabled) Call(b, method, arg, false);
        }

        internal static IEnumerable<GameObject> AllSceneObjects()
        {
            var stack = new Stack<Transform>(roots.Where(r => !r.destroyed).Select(r => r.transform).Reverse());
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        static List<Behaviour> Behaviours()
        {
            return AllSceneObjects().ToList().SelectMany(g => g.components.OfType<Behaviour>()).ToList();
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type)) return AllSceneObjects().Where(g => g.activeInHierarchy).ToList();
            return AllSceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .Where(c => type.IsInstanceOfType(c) && !c.destroyed).Cast<Object>().ToList();
        }

        internal static bool IsDeferred(GameObject go) { return deferDepth > 0; }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (deferDepth > 0) { deferred.Add(b); return; }
            if (!c.gameObject.activeInHierarchy) return;
            Awake(b);
            if (b.enabled && !b.destroyed) Enable(b);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            var behaviours = Tree(go).SelectMany(g => g.components.OfType<Behaviour>()).ToList();
            if (deferDepth > 0)
            {
                foreach (Behaviour b in behaviours) if (!deferred.Contains(b)) deferred.Add(b);
                if (!now) foreach (Behaviour b in behaviours) if (b.onEnableCalled) Disable(b);
                return;
            }
            if (now)
            {
                foreach (Behaviour b in behaviours) if (!b.awoken && b.gameObject.activeInHierarchy) Awake(b);
                foreach (Behaviour b in behaviours) if (b.enabled && !b.onEnableCalled && b.gameObject.activeInHierarchy) Enable(b);
            }
            else
            {
                foreach (Behaviour b in behaviours) if (b.onEnableCalled) Disable(b);
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform c in go.transform.children.ToList())
                foreach (GameObject g in Tree(c.gameObject)) yield return g;
        }

        static void Awake(Behaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            Call(b, "Awake", null, false);
        }

        internal static void Enable(Behaviour b)
        {
            if (!b.awoken) Awake(b);
            if (b.onEnableCalled || b.destroyed) return;
            b.onEnableCalled = true;
            Call(b, "OnEnable", null, false);
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            if (!b.gameObject.activeInHierarchy) StopCoroutines(c => c.owner == b);
            Call(b, "OnDisable", null, false);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message method by name; starts it as a coroutine when it returns IEnumerator.</summary>
        internal static bool Call(Component target, string name, object arg, bool withArg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null || target.destroyed) return false;
            var ps = m.GetParameters();
            object result;
            try
            {
                result = m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return true;
            }
            // Any message that returns IEnumerator is started as a coroutine here, Update and
            // LateUpdate included. Unity allows this only for Start and some event messages, and
            // it logs an error for a coroutine Update.
            if (result is IEnumerator routine && target is MonoBehaviour mb && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine);
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(which).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        static void Step(Coroutine c)
        {
            if (c.done || !coroutines.Contains(c)) return;
            object w = c.waitingFor;
            if (c.yieldFrame >= Time.frameCount) return;
            if (w is WaitForSeconds && Time.time < c.resumeAt) return;
            if (w is Coroutine inner && !inner.done) return;
            if (w is AsyncOperation op && !op.isDone) return;
            c.waitingFor = null;
            Resume(c);
        }

        static void Resume(Coroutine c)
        {
            if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); return; }
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            object y = c.routine.Current;
            if (y is IEnumerator nested) y = StartCoroutine(c.owner, nested);
            if (y is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
            c.waitingFor = y;
            c.yieldFrame = Time.frameCount;
        }

        internal static void ScheduleDestroy(Object obj, float at)
        {
            if (!destroys.Any(d => ReferenceEquals(d.Key, obj))) destroys.Add(new KeyValuePair<Object, float>(obj, at));
        }

        // Scenes

        internal class PendingLoad { public string name; public bool additive; }
        internal static readonly List<PendingLoad> pendingLoads = new List<PendingLoad>();

        internal static void ProcessLoads()
        {
            var loads = pendingLoads.ToList();
            pendingLoads.Clear();
            foreach (PendingLoad load in loads)
            {
                if (!builders.TryGetValue(load.name, out Action builder))
                {
                    Debug.LogError("Scene '" + load.name + "' couldn't be loaded because it has not been added to the build settings");
                    continue;
                }
                if (!load.additive)
                {
                    foreach (GameObject go in roots.Where(r => r.sceneName != DontDestroyScene).ToList()) go.DestroyTree();
                    SceneManagement.SceneManager.loaded.Clear();
                    ActiveSceneName = load.name;
                }
                SceneManagement.SceneManager.loaded.Add(load.name);
                BuildingScene = load.name;
                try { Build(builder); }
                finally { BuildingScene = null; }
            }
        }

        internal static void UnloadScene(string name)
        {
            foreach (GameObject go in roots.Where(r => r.sceneName == name).ToList()) go.DestroyTree();
            SceneManagement.SceneManager.loaded.Remove(name);
        }
    }
}
