// Stand-in for the engine (UnityEngine): the coroutine scheduler behind MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Coroutines
    {
        internal enum Wait { Frame, Seconds, EndOfFrame, Fixed, Routine, Operation }

        static readonly List<Coroutine> s_all = new List<Coroutine>();

        internal static void Reset() { foreach (Coroutine c in s_all) c.m_done = true; s_all.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine continue failure: routine is null");
                return null;
            }
            if (owner.m_destroyed || owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_owner = owner, m_root = routine, m_methodName = methodName };
            co.m_stack.Push(routine);
            s_all.Add(co);
            Advance(co);
            return co;
        }

        internal static Coroutine StartByName(MonoBehaviour owner, string methodName, object value)
        {
            MethodInfo m = value != null ? Engine.FindMethod(owner.GetType(), methodName, 1) : null;
            if (m == null) m = Engine.FindMethod(owner.GetType(), methodName, 0);
            if (m == null) m = Engine.FindMethod(owner.GetType(), methodName, 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            object[] args = m.GetParameters().Length == 1 ? new object[] { value } : new object[0];
            IEnumerator e;
            try { e = (IEnumerator)m.Invoke(owner, args); }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
            return Start(owner, e, methodName);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in s_all.ToArray())
                if (c.m_owner == (object)owner && c.m_root == routine) Finish(c);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.m_owner == (object)owner) Finish(routine);
        }

        internal static void StopByName(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in s_all.ToArray())
                if (c.m_owner == (object)owner && c.m_methodName == methodName) Finish(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_all.ToArray())
                if (c.m_owner == (object)owner) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.m_done = true;
            c.m_stack.Clear();
            s_all.Remove(c);
        }

        // Runs the coroutine up to its next yield and records what it waits for.
        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                if (co.m_stack.Count == 0)
                {
                    Finish(co);
                    // A coroutine waiting on this one resumes at once, in the same frame.
                    foreach (Coroutine w in s_all.ToArray())
                        if (!w.m_done && w.m_kind == Wait.Routine && w.m_wait == co) Advance(w);
                    return;
                }
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Finish(co);
                    return;
                }
                if (co.m_done) return;
                if (!moved)
                {
                    co.m_stack.Pop();
                    continue;
                }
                object y = top.Current;
                co.m_wait = null;
                co.m_waitFrame = Time.frameCount;
                if (y == null) { co.m_kind = Wait.Frame; return; }
                if (y is WaitForSeconds ws) { co.m_kind = Wait.Seconds; co.m_waitUntil = Time.s_time + ws.m_seconds; return; }
                if (y is WaitForEndOfFrame) { co.m_kind = Wait.EndOfFrame; return; }
                if (y is WaitForFixedUpdate) { co.m_kind = Wait.Fixed; return; }
                if (y is Coroutine other)
                {
                    // A coroutine that has already finished still suspends its caller until the next frame.
                    if (other.m_done) { co.m_kind = Wait.Frame; return; }
                    co.m_kind = Wait.Routine; co.m_wait = other; return;
                }
                if (y is AsyncOperation op) { co.m_kind = Wait.Operation; co.m_wait = op; return; }
                if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                co.m_kind = Wait.Frame;
                return;
            }
        }

        static bool Ready(Coroutine co, Wait phase)
        {
            switch (co.m_kind)
            {
                case Wait.Frame: return phase == Wait.Frame && Time.frameCount > co.m_waitFrame;
                case Wait.Seconds: return phase == Wait.Frame && Time.frameCount > co.m_waitFrame && Time.s_time + 1e-6 >= co.m_waitUntil;
                case Wait.EndOfFrame: return phase == Wait.EndOfFrame;
                case Wait.Fixed: return phase == Wait.Fixed;
                case Wait.Routine: return phase == Wait.Frame && ((Coroutine)co.m_wait).m_done;
                case Wait.Operation: return phase == Wait.Frame && ((AsyncOperation)co.m_wait).isDone;
            }
            return false;
        }

        // Resumes the coroutines whose wait is over in this phase of the frame.
        internal static void Run(Wait phase)
        {
            foreach (Coroutine co in s_all.ToArray())
            {
                if (co.m_done) continue;
                MonoBehaviour o = co.m_owner;
                if (o.m_destroyed || o.m_gameObject == null || !o.m_gameObject.activeInHierarchy) { Finish(co); continue; }
                if (Ready(co, phase)) Advance(co);
            }
        }
    }
}
