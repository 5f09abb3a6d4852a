// Stand-in for the script engine's built-in Promise, which Promise<,> in the library imports. It
// settles and chains as the engine's does, with one difference: handlers run as soon as the
// promise settles, not on a later turn.

using System.Collections.Generic;

namespace System
{
    public class NativePromise
    {
        bool settled;
        bool rejected;
        object outcome;
        List<Action> reactions = new List<Action>();

        /// <summary>
        /// Runs the executor at once; an exception that it throws rejects the promise.
        /// </summary>
        public NativePromise(Action<Action<object>, Action<object>> executor)
        {
            try
            {
                executor(value => Settle(false, value), reason => Settle(true, reason));
            }
            catch (Exception exception)
            {
                Settle(true, exception);
            }
        }

        /// <summary>
        /// The first settlement wins; later calls change nothing.
        /// </summary>
        void Settle(bool isRejection, object value)
        {
            if (settled)
            {
                return;
            }
            settled = true;
            rejected = isRejection;
            outcome = value;
            foreach (var reaction in reactions)
            {
                reaction();
            }
            reactions = null;
        }

        void OnSettled(Action reaction)
        {
            if (settled)
            {
                reaction();
            }
            else
            {
                reactions.Add(reaction);
            }
        }

        /// <summary>
        /// Once this promise settles, runs the handler for its outcome and settles next: with null
        /// once a handler ran, with what a handler threw, or with this outcome where none is given.
        /// </summary>
        protected TNext Then<TNext>(TNext next, Action<object> onFulfilled, Action<object> onRejected)
            where TNext : NativePromise
        {
            OnSettled(() =>
            {
                var handler = rejected ? onRejected : onFulfilled;
                if (handler == null)
                {
                    next.Settle(rejected, outcome);
                    return;
                }
                try
                {
                    handler(outcome);
                    next.Settle(false, null);
                }
                catch (Exception exception)
                {
                    next.Settle(true, exception);
                }
            });
            return next;
        }

        /// <summary>
        /// Adapts a typed handler: it gets the value cast to its type, null as default.
        /// </summary>
        protected static Action<object> Handler<T>(Action<T> handler)
        {
            return handler == null ? null : value => handler(value == null ? default : (T) value);
        }

        /// <summary>
        /// Settles result with the inputs' values in input order, or with the first reason to reject.
        /// </summary>
        public static TResult All<TResult>(object[] promises, TResult result)
            where TResult : NativePromise
        {
            var values = new object[promises.Length];
            var pending = promises.Length;
            if (pending == 0)
            {
                result.Settle(false, new List<object>());
            }
            for (int i = 0; i < promises.Length; i++)
            {
                var input = (NativePromise) promises[i];
                var index = i;
                input.OnSettled(() =>
                {
                    if (input.rejected)
                    {
                        result.Settle(true, input.outcome);
                        return;
                    }
                    values[index] = input.outcome;
                    if (--pending == 0)
                    {
                        result.Settle(false, new List<object>(values));
                    }
                });
            }
            return result;
        }

        /// <summary>
        /// Settles result as the first input to settle.
        /// </summary>
        public static TResult Race<TResult>(object[] promises, TResult result)
            where TResult : NativePromise
        {
            foreach (NativePromise input in promises)
            {
                input.OnSettled(() => result.Settle(input.rejected, input.outcome));
            }
            return result;
        }
    }
}
