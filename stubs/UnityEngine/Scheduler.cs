// Stand-in for the Unity engine: Invoke/InvokeRepeating by method name on scaled time, and coroutines
// (null, WaitForSeconds, WaitForSecondsRealtime, nested IEnumerators, Coroutine, AsyncOperation).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// This derives from YieldInstruction and the scheduler times it, while in Unity it is a
    /// CustomYieldInstruction, an IEnumerator that polls itself.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    internal static class Scheduler
    {
        class Invocation { public MonoBehaviour target; public string method; public float due, rate; }

        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static void Clear() { invokes.Clear(); coroutines.Clear(); }

        internal static void Invoke(MonoBehaviour mb, string method, float time, float rate) =>
            invokes.Add(new Invocation { target = mb, method = method, due = Time.time + time, rate = rate });

        internal static void Cancel(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method));

        internal static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || Time.time < i.due) continue;
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (i.rate > 0) i.due += i.rate; else invokes.Remove(i);
                if (Messages.Find(i.target.GetType(), i.method, 0) == null)
                    Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
                else Messages.Send(i.target, i.method);
            }
        }

        /// <summary>Runs to the first yield at once, as Unity does.</summary>
        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (mb.destroyed) throw new System.NullReferenceException("The object of type '" + mb.GetType().Name + "' has been destroyed but you are still trying to access it.");
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb) => coroutines.RemoveAll(c => c.owner == mb);
        internal static void StopCoroutines(GameObject go) => coroutines.RemoveAll(c => c.owner.go == go);

        static void Advance(Coroutine co)
        {
            while (true)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (System.Exception e) { Debug.LogException(e); moved = false; co.stack.Clear(); }
                if (!moved)
                {
                    if (co.stack.Count > 0) co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    coroutines.Remove(co);
                    return;
                }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = top.Current;
                co.frame = Time.frameCount;
                if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
                if (co.wait is WaitForSecondsRealtime r) co.until = Time.realtimeSinceStartup + r.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.until;
                case WaitForSecondsRealtime _: return Time.realtimeSinceStartup >= co.until;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return Time.frameCount > co.frame;
            }
        }

        internal static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
                if (coroutines.Contains(co) && Ready(co)) Advance(co);
        }
    }
}
