// Stand-in for Unity's coroutines, yield instructions and Invoke scheduling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_Method;
        internal bool m_Done, m_Finished;
        internal Scheduler.Wait m_Wait;
        internal double m_Until;
        internal object m_Awaited;
        internal int m_LastFrame;
        internal Coroutine m_Nested;
        internal List<Coroutine> m_Waiters;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    // Base for operations others drive (scene loads, web requests): a coroutine waits until isDone.
    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; protected set; }
        public virtual float progress { get; protected set; }
        public virtual bool allowSceneActivation { get; set; } = true;
    }

    internal static class Scheduler
    {
        internal enum Wait { None, Frame, Seconds, EndOfFrame, Coroutine, Custom, Async }

        sealed class Invocation
        {
            public MonoBehaviour Target;
            public string Name;
            public Msg Method;
            public double Time;
            public float Rate;
            public bool Cancelled;
        }

        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        static List<Coroutine> s_EndOfFrame = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();

        internal static void Clear()
        {
            foreach (var co in s_Running) co.m_Done = true;
            s_Running.Clear();
            s_EndOfFrame.Clear();
            s_Invokes.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_Method = method };
            (owner.m_Coroutines ??= new List<Coroutine>()).Add(co);
            s_Running.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Wait = Wait.None;
            co.m_Awaited = null;
            co.m_Nested = null;
            co.m_LastFrame = Time.frameCount;
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e, co.m_Owner); Stop(co); return; }
            if (co.m_Done) return;
            if (!more) { Finish(co); return; }
            object y = co.m_Routine.Current;
            switch (y)
            {
                case null:
                    co.m_Wait = Wait.Frame;
                    break;
                case WaitForSeconds w:
                    co.m_Wait = Wait.Seconds;
                    co.m_Until = Time.s_Time + w.m_Seconds;
                    break;
                case WaitForEndOfFrame _:
                    co.m_Wait = Wait.EndOfFrame;
                    s_EndOfFrame.Add(co);
                    break;
                case Coroutine other:
                    WaitFor(co, other);
                    break;
                case CustomYieldInstruction custom:
                    co.m_Wait = KeepWaiting(co, custom) ? Wait.Custom : Wait.Frame;
                    co.m_Awaited = custom;
                    break;
                case AsyncOperation op:
                    co.m_Wait = Wait.Async;
                    co.m_Awaited = op;
                    break;
                case IEnumerator nested:
                    var child = Start(co.m_Owner, nested, null);
                    if (!co.m_Done) { co.m_Nested = child; WaitFor(co, child); }
                    break;
                default:
                    co.m_Wait = Wait.Frame;
                    break;
            }
        }

        static void WaitFor(Coroutine co, Coroutine other)
        {
            if (other.m_Done) { co.m_Wait = Wait.Frame; return; }
            co.m_Wait = Wait.Coroutine;
            (other.m_Waiters ??= new List<Coroutine>()).Add(co);
        }

        static bool KeepWaiting(Coroutine co, CustomYieldInstruction y)
        {
            try { return y.keepWaiting; }
            catch (Exception e) { Debug.LogException(e, co.m_Owner); return false; }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = co.m_Finished = true;
            co.m_Owner.m_Coroutines?.Remove(co);
            if (co.m_Waiters == null) return;
            foreach (var w in co.m_Waiters.ToArray())
                if (!w.m_Done && w.m_Wait == Wait.Coroutine) Advance(w);
        }

        internal static void Stop(Coroutine co)
        {
            if (co.m_Done) return;
            co.m_Done = true;
            co.m_Owner.m_Coroutines?.Remove(co);
            if (co.m_Nested != null) Stop(co.m_Nested);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            if (owner.m_Coroutines == null || owner.m_Coroutines.Count == 0) return;
            foreach (var co in owner.m_Coroutines.ToArray()) Stop(co);
        }

        // Coroutines waiting on null, WaitForSeconds, custom instructions and operations; not those
        // that already ran this frame.
        internal static void RunCoroutines()
        {
            int frame = Time.frameCount;
            for (int i = 0, n = s_Running.Count; i < n; i++)
            {
                var co = s_Running[i];
                if (co.m_Done || co.m_LastFrame == frame) continue;
                bool resume;
                switch (co.m_Wait)
                {
                    case Wait.Frame: resume = true; break;
                    case Wait.Seconds: resume = Time.s_Time + 1e-6 >= co.m_Until; break;
                    case Wait.Custom: resume = !KeepWaiting(co, (CustomYieldInstruction)co.m_Awaited); break;
                    case Wait.Async: resume = ((AsyncOperation)co.m_Awaited).isDone; break;
                    default: resume = false; break;
                }
                if (resume) Advance(co);
            }
            s_Running.RemoveAll(c => c.m_Done);
        }

        internal static void RunEndOfFrame()
        {
            var list = s_EndOfFrame;
            s_EndOfFrame = new List<Coroutine>();
            foreach (var co in list)
                if (!co.m_Done && co.m_Wait == Wait.EndOfFrame) Advance(co);
        }

        internal static void AddInvoke(MonoBehaviour target, string name, float delay, float rate)
        {
            var m = MessageTable.Find(target.GetType(), name, 0);
            if (m == null)
            {
                Debug.LogError($"Trying to Invoke method: {target.GetType().Name}.{name} couldn't be called.");
                return;
            }
            s_Invokes.Add(new Invocation { Target = target, Name = name, Method = m, Time = Time.s_Time + Math.Max(0f, delay), Rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour target, string name)
        {
            foreach (var inv in s_Invokes)
                if (ReferenceEquals(inv.Target, target) && (name == null || inv.Name == name)) inv.Cancelled = true;
        }

        // Due invokes in time order; they fire unless their behaviour is destroyed.
        internal static void RunInvokes()
        {
            if (s_Invokes.Count == 0) return;
            double now = Time.s_Time + 1e-6;
            var due = s_Invokes.Where(x => !x.Cancelled && x.Time <= now).OrderBy(x => x.Time).ToList();
            foreach (var inv in due)
            {
                if (inv.Cancelled) continue;
                if (inv.Target.m_Destroyed) { inv.Cancelled = true; continue; }
                if (inv.Rate > 0f) inv.Time += inv.Rate;
                else inv.Cancelled = true;
                EngineHost.Call(inv.Target, inv.Method);
            }
            s_Invokes.RemoveAll(x => x.Cancelled);
        }
    }
}
