using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Promises
{
    /// <summary>
    /// Imported script types: these members map to the native JS promise methods, and no C# body
    /// runs.
    /// </summary>
    [ScriptImport]
    public interface IPromise : IPromiseThen
    {
        [ScriptName("catch")]
        IPromise Catch(Action<Exception> onError);
    }

    [ScriptImport]
    public interface IPromiseThen
    {
        /// <summary>
        /// Several overloads share the script name "then"; they differ only in C# typing, and all
        /// reach the same JS method.
        /// </summary>
        [ScriptName("then")]
        IPromise Then(Action<object> onResolved);

        [ScriptName("then")]
        IPromise Then(Action<object> onResolved, Action<Exception> onError);
    }
    
    /// <summary>
    /// Covariant parameters let a typed promise be used where a less specific accept or reject type
    /// is expected.
    /// </summary>
    [ScriptImport]
    public interface IPromiseThen<out TTAcceptType, out TRejectType> : IPromiseThen
    {
        [ScriptName("then")]
        new IPromise<TTAcceptType, TRejectType> Then(Action<TTAcceptType> onResolved);

        [ScriptName("then")]
        new IPromise<TTAcceptType, TRejectType> Then(Action<TTAcceptType> onResolved, Action<TRejectType> onError);
    }

    [ScriptImport]
    public interface IPromise<out TTAcceptType, out TRejectType> : IPromiseThen<TTAcceptType, TRejectType>, IPromiseThen, IPromise
    {
        [ScriptName("catch")]
        IPromise<TTAcceptType, TRejectType> Catch(Action<TRejectType> onError);
    }

    [ScriptImport]
    public interface IPromise<out TTAcceptType> : IPromise
    {
    }

    /// <summary>
    /// ScriptIgnoreNamespace makes these static members bind to the global Promise rather than a
    /// namespaced name.
    /// </summary>
    [ScriptNameAttribute("Promise"), ScriptIgnoreNamespace, ScriptImport]
    public static class Promise
    {
        [ScriptName("all")]
        public static extern IPromise<List<object>, object> All(IPromise[] promises);
        
        [ScriptName("race")]
        public static extern IPromise Race(IPromise[] promises);

        [ScriptName("resolve")]
        public static extern IPromise<TAcceptedType> Resolve<TAcceptedType>(TAcceptedType resultValue);
    }

    /// <summary>
    /// Constructing this emits a native Promise; the delegate receives the JS resolve and reject
    /// functions.
    /// </summary>
    [ScriptNameAttribute("Promise"), ScriptIgnoreNamespace, ScriptImport]
    public sealed class Promise<TTAcceptType, TRejectType> : IPromise<TTAcceptType, TRejectType>
    {
        public extern Promise(PromiseDelegate<TTAcceptType, TRejectType> promiseAction);
        
        #region IPromise members

        [ScriptName("catch")]
        public extern IPromise Catch(Action<Exception> onError);

        [ScriptName("catch")]
        public extern IPromise<TTAcceptType, TRejectType> Catch(Action<TRejectType> onError);

        [ScriptName("then")]
        public extern IPromise Then(Action<object> onResolved);

        [ScriptName("then")]
        public extern IPromise Then(Action<object> onResolved, Action<Exception> onError);

        [ScriptName("then")]
        public extern IPromise<TTAcceptType, TRejectType> Then(Action<TTAcceptType> onResolved);

        [ScriptName("then")]
        public extern IPromise<TTAcceptType, TRejectType> Then(Action<TTAcceptType> onResolved, Action<TRejectType> onError);

        #endregion
    }
}
