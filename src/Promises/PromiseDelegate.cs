/*
 * Executor shapes: resolve only with no value, resolve only with a value, and resolve plus reject.
 */
using System;

namespace Promises
{
    public delegate void PromiseDelegate(Action resolve);

    public delegate void PromiseDelegate<TTAcceptType>(Action<TTAcceptType> resolve);

    public delegate void PromiseDelegate<TTAcceptType, TRejectType>(Action<TTAcceptType> resolve, Action<TRejectType> reject);
}
