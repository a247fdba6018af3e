// Stand-in for the engine (UnityEngine): EngineHost, which exists in the stand-in only (not part of the
// engine's API): the host's handle used by the Player program and by tests to register scene builders
// and prefab builders (RegisterPrefab), run frames, send app events and reset state.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        static bool s_quitSent;

        // The thread that runs the loop: the one that last reset or stepped the engine.
        internal static int s_loopThread;

        // Clears all static engine state (objects, scenes, builders, time, coroutines, invokes, prefs cache)
        // without sending messages, so tests can run one after another.
        public static void Reset()
        {
            s_loopThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            Engine.Reset();
            Engine.ClearDestroyQueue();
            Coroutines.Reset();
            SceneLoader.Reset();
            Time.Reset();
            PlayerPrefs.Reset();
            Input.ResetState();
            Resources.Reset();
            PhysicsWorld.Reset();
            Random.InitState(0);
            LayerMask.Reset();
            Application.s_quitRequested = false;
            Application.ResetLog();
            s_quitSent = false;
        }

        // A scene the game can load by name or build index; the builder adds its root objects and components.
        public static void RegisterScene(string name, int buildIndex, Action<Scene> builder) { SceneLoader.Register(name, buildIndex, builder); }

        // A prefab the game loads by path (Resources or asset bundle) that is not shipped: loads of a path
        // starting with pathPrefix get a prefab asset that build fills with its components and children
        // (build gets the asset root; what it adds stays inactive until the game instantiates it).
        public static void RegisterPrefab(string pathPrefix, Action<GameObject> build) { Resources.RegisterPrefab(pathPrefix, build); }

        // The project's script execution order: a script of a positive order gets its messages after the others.
        public static void SetExecutionOrder(string scriptName, int order) { Engine.s_executionOrder[scriptName] = order; }

        public static bool QuitRequested { get { return Application.s_quitRequested; } }

        // Runs frames: pending scene loads, Start, FixedUpdate (fixed steps due), Update,
        // coroutines, LateUpdate, end-of-frame yields, then the objects destroyed this frame.
        public static void Step(int frames = 1)
        {
            s_loopThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            for (int i = 0; i < frames; i++)
            {
                Time.BeginFrame();
                SceneLoader.ProcessPending();
                Engine.RunStarts();
                while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time + 1e-6)
                {
                    Time.s_fixedTime += Time.fixedDeltaTime;
                    Time.s_inFixedStep = true;
                    try
                    {
                        Engine.Broadcast("FixedUpdate", true);
                        PhysicsWorld.Step(Time.fixedDeltaTime);
                        Coroutines.Run(Coroutines.Wait.Fixed);
                    }
                    finally { Time.s_inFixedStep = false; }
                }
                Engine.RunStarts();
                Engine.Broadcast("Update", true);
                Coroutines.Run(Coroutines.Wait.Frame);
                Animator.UpdateAll();
                Engine.Broadcast("LateUpdate", true);
                Coroutines.Run(Coroutines.Wait.EndOfFrame);
                Engine.ProcessDestroyQueue();
                if (Application.s_quitRequested && !s_quitSent) SendQuit();
            }
        }

        // Sends OnApplicationPause(paused) / OnApplicationFocus(focus) to the active behaviours.
        public static void Pause(bool paused) { Engine.Broadcast("OnApplicationPause", (object)paused); }
        public static void Focus(bool focus) { Engine.Broadcast("OnApplicationFocus", (object)focus); }

        // Quits as the engine does: OnApplicationQuit to the active behaviours.
        public static void Quit()
        {
            Application.s_quitRequested = true;
            if (!s_quitSent) SendQuit();
        }

        static void SendQuit()
        {
            s_quitSent = true;
            Engine.Broadcast("OnApplicationQuit", false);
        }

        // Root objects of every loaded scene, DontDestroyOnLoad ones included (for listing the scene).
        public static GameObject[] RootObjects()
        {
            List<GameObject> l = new List<GameObject>();
            foreach (Engine.SceneData d in Engine.s_scenes.Values)
                foreach (GameObject g in d.roots)
                    if (!g.m_destroyed && (g.hideFlags & HideFlags.HideInHierarchy) == 0) l.Add(g);
            return l.ToArray();
        }
    }
}
