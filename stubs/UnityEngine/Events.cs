// Stand-in for the engine (UnityEngine): UnityEngine.Events — UnityEvent/UnityAction with real listener lists,
// and the persistent listeners a scene or prefab holds (kept across Instantiate, their targets remapped).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Listener list shared by the event types; Invoke calls a snapshot so listeners may unsubscribe while running.</summary>
    public abstract class UnityEventBase
    {
        readonly List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate d) { if (d != null) listeners.Add(d); }
        protected void Remove(Delegate d)
        {
            int i = listeners.LastIndexOf(d);
            if (i >= 0) listeners.RemoveAt(i);
        }
        protected Delegate[] Snapshot() { return listeners.ToArray(); }

        public void RemoveAllListeners() { listeners.Clear(); }

        [Serializable]
        class PersistentCall { public Object target; public string method; }
        List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>
        /// A listener as a scene or prefab file holds it: a target object and the name of its public
        /// method (the editor's UnityEventTools.AddPersistentListener; the host's builders use it).
        /// </summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, method = methodName });
        }

        protected void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                if (!call.target) continue;
                // A method of no parameters takes the event without its argument (the editor's "void" call).
                MethodInfo[] methods = call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public);
                MethodInfo m = Array.Find(methods, x => x.Name == call.method && x.GetParameters().Length == args.Length)
                    ?? Array.Find(methods, x => x.Name == call.method && x.GetParameters().Length == 0);
                try { m.Invoke(call.target, m.GetParameters().Length == 0 ? new object[0] : args); }
                catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (var d in Snapshot()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (var d in Snapshot()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
