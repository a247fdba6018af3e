// Stand-in for the engine (UnityEngine): UnityEngine.SceneManagement. Scenes are built by the builders the host
// registers (EngineHost.RegisterScene); no scene files exist.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        readonly int m_handle;
        internal Scene(int handle) { m_handle = handle; }
        Engine.SceneData Data { get { return Engine.GetScene(m_handle); } }

        public string name { get { Engine.SceneData d = Data; return d == null ? null : d.name; } }
        public int buildIndex { get { Engine.SceneData d = Data; return d == null ? -1 : d.buildIndex; } }

        public bool Equals(Scene other) { return m_handle == other.m_handle; }
        public override bool Equals(object other) { return other is Scene s && Equals(s); }
        public override int GetHashCode() { return m_handle; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(Engine.s_activeScene); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { SceneLoader.Queue(sceneName, -1, mode, null); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            return SceneLoader.Queue(sceneName, -1, mode, op) ? op : null;
        }
    }

    // The host's scene builders and the pending loads (run at the start of the next frame, as the engine does).
    internal static class SceneLoader
    {
        sealed class Registered { public string name; public int buildIndex; public Action<Scene> builder; }
        sealed class Pending { public Registered scene; public LoadSceneMode mode; public AsyncOperation op; }

        static readonly List<Registered> s_registered = new List<Registered>();
        static readonly List<Pending> s_pending = new List<Pending>();

        internal static void Reset() { s_registered.Clear(); s_pending.Clear(); }

        internal static void Register(string name, int buildIndex, Action<Scene> builder)
        {
            s_registered.RemoveAll(r => r.name == name);
            s_registered.Add(new Registered { name = name, buildIndex = buildIndex, builder = builder });
        }

        internal static bool Queue(string name, int buildIndex, LoadSceneMode mode, AsyncOperation op)
        {
            Registered found = s_registered.Find(r => name != null ? r.name == name : r.buildIndex == buildIndex);
            if (found == null)
            {
                if (name != null)
                    Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.\nTo add a scene to the build settings use the menu File->Build Settings...");
                else
                    Debug.LogError("Scene with build index: " + buildIndex + " couldn't be loaded because it has not been added to the build settings.\nTo add a scene to the build settings use the menu File->Build Settings...");
                return false;
            }
            s_pending.Add(new Pending { scene = found, mode = mode, op = op });
            return true;
        }

        // Runs the pending loads whose activation is allowed (called at the start of a frame).
        internal static void ProcessPending()
        {
            while (true)
            {
                Pending p = s_pending.Find(x => x.op == null || x.op.allowSceneActivation);
                if (p == null) return;
                s_pending.Remove(p);
                Load(p.scene, p.mode);
                if (p.op != null) p.op.Complete();
            }
        }

        /// <summary>
        /// Unity never fills null fields on load; here the filling runs at most FillDepth (16)
        /// passes, each only over the objects made in the pass before, and it stops early when a
        /// pass makes none.
        /// </summary>
        const int FillDepth = 16;

        static void Load(Registered r, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                List<int> handles = new List<int>();
                foreach (Engine.SceneData d in Engine.s_scenes.Values)
                    if (d.isLoaded && d.handle != Engine.s_ddolScene) handles.Add(d.handle);
                foreach (int h in handles) Unload(h);
            }
            Engine.SceneData sd = Engine.NewScene(r.name, r.buildIndex);
            Scene scene = new Scene(sd.handle);
            int savedCreation = Engine.s_creationScene;
            Engine.s_creationScene = sd.handle;
            Engine.s_defer++;
            List<GameObject> created = new List<GameObject>();
            Engine.s_loadCapture = created;
            try
            {
                if (r.builder != null) r.builder(scene);
            }
            catch (Exception ex) { Debug.LogException(ex); }
            finally { Engine.s_loadCapture = null; }
            try
            {
                // A scene holds its objects wired all the way down: the blank objects made for null
                // fields get their own null fields filled too, a few levels deep.
                List<GameObject> level = created;
                for (int depth = 0; depth < FillDepth && level.Count > 0; depth++)
                {
                    List<GameObject> made = new List<GameObject>();
                    Engine.s_loadCapture = made;
                    foreach (GameObject g in level)
                        if (!g.m_destroyed && !g.m_isAsset)
                            foreach (Component c in g.m_components.ToArray()) FieldCopier.FillNullFields(c);
                    level = made;
                }
            }
            catch (Exception ex) { Debug.LogException(ex); }
            finally { Engine.s_loadCapture = null; Engine.s_defer--; }
            sd.isLoaded = true;
            if (mode == LoadSceneMode.Single || Engine.GetScene(Engine.s_activeScene) == null || !Engine.GetScene(Engine.s_activeScene).isLoaded)
            {
                Engine.s_activeScene = sd.handle;
                Engine.s_creationScene = sd.handle;
            }
            else Engine.s_creationScene = savedCreation;
            // Awake/OnEnable for what the builder made (the top objects of it; Activate goes down the tree).
            HashSet<GameObject> set = new HashSet<GameObject>(created);
            foreach (GameObject g in created)
            {
                if (g.m_destroyed) continue;
                Transform p = g.transform.parent;
                if (p == null || !set.Contains(p.gameObject)) Engine.Activate(g);
            }
        }

        internal static void Unload(int handle)
        {
            Engine.SceneData d = Engine.GetScene(handle);
            if (d == null || !d.isLoaded) return;
            foreach (GameObject g in d.roots.ToArray()) Engine.DestroyNow(g);
            d.isLoaded = false;
            d.roots.Clear();
            Engine.s_scenes.Remove(handle);
        }
    }
}
