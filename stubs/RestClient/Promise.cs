// Stands in for the RSG promise library: the promise calls that src/ makes. A promise settles once;
// handlers added before that run when it settles, handlers added after run at once. A handler that
// throws rejects the promise it returned.
using System;
using System.Collections.Generic;

namespace RSG
{
    public interface IPromise<T>
    {
        IPromise<TConvert> Then<TConvert>(Func<T, TConvert> onResolved);
        /// <summary>
        /// Unlike RSG, where this overload gives back the non-generic IPromise, this stub's version
        /// gives back a promise of the same value, and it also logs any handler that throws as an
        /// error.
        /// </summary>
        IPromise<T> Then(Action<T> onResolved);
        IPromise<T> Catch(Func<Exception, T> onRejected);
    }

    public class Promise<T> : IPromise<T>
    {
        bool settled;
        T value;
        Exception error;
        readonly List<Action> waiting = new List<Action>();

        public void Resolve(T v) => Settle(v, null);
        public void Reject(Exception e) => Settle(default, e);

        void Settle(T v, Exception e)
        {
            if (settled) throw new InvalidOperationException("Promise already settled");
            settled = true;
            value = v;
            error = e;
            foreach (var run in waiting) run();
            waiting.Clear();
        }

        Promise<TR> Chain<TR>(Action<Promise<TR>> onSettled)
        {
            var next = new Promise<TR>();
            if (settled) onSettled(next);
            else waiting.Add(() => onSettled(next));
            return next;
        }

        public IPromise<TConvert> Then<TConvert>(Func<T, TConvert> onResolved) => Chain<TConvert>(next =>
        {
            if (error != null) { next.Reject(error); return; }
            TConvert r;
            try { r = onResolved(value); } catch (Exception e) { next.Reject(e); return; }
            next.Resolve(r);
        });

        public IPromise<T> Then(Action<T> onResolved) => Chain<T>(next =>
        {
            if (error != null) { next.Reject(error); return; }
            try { onResolved(value); }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError("Promise handler failed: " + e);
                next.Reject(e);
                return;
            }
            next.Resolve(value);
        });

        public IPromise<T> Catch(Func<Exception, T> onRejected) => Chain<T>(next =>
        {
            if (error == null) { next.Resolve(value); return; }
            T r;
            try { r = onRejected(error); } catch (Exception e) { next.Reject(e); return; }
            next.Resolve(r);
        });
    }
}
