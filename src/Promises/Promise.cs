/*
 * Declares promise interfaces and classes that map, by script name, onto the native then, catch,
 * all, race and resolve members. The generic interfaces use new to narrow the untyped Then to
 * typed callbacks. Their out parameters allow, for example, IPromise<string, object> to be used as
 * IPromise<object, object>. Promise<,> adapts a typed executor to the base class's executor. Every
 * Then and Catch overload passes a new promise with an empty executor, plus callbacks wrapped by
 * Handler or null, to the base three-argument Then.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Promises
{
    /// <summary>
    /// Imported script types: these members map to the native JS promise methods, and no C# body
    /// runs in script; on .NET the bodies hand on to the stand-in NativePromise.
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
        [ScriptName("then")]
        IPromise Then(Action<object> onResolved);

        [ScriptName("then")]
        IPromise Then(Action<object> onResolved, Action<Exception> onError);
    }
    
    [ScriptImport]
    public interface IPromiseThen<out TTAcceptType, out TRejectType> : IPromiseThen
    {
        /// <summary>
        /// These hide the untyped Then, so a caller holding only IPromiseThen still reaches the
        /// Action&lt;object&gt; overloads.
        /// </summary>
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

    [ScriptName("Promise"), ScriptIgnoreNamespace, ScriptImport]
    public static class Promise
    {
        /// <summary>
        /// All and Race hand the input array and a fresh promise with an empty executor to
        /// NativePromise.
        /// </summary>
        [ScriptName("all")]
        public static IPromise<List<object>, object> All(IPromise[] promises)
            => NativePromise.All(promises, new Promise<List<object>, object>(delegate { }));
        
        [ScriptName("race")]
        public static IPromise Race(IPromise[] promises)
            => NativePromise.Race(promises, new Promise<object, object>(delegate { }));

        /// <summary>
        /// The executor calls resolve synchronously with the value and never calls reject, and the
        /// rejection type is fixed to object.
        /// </summary>
        [ScriptName("resolve")]
        public static IPromise<TAcceptedType> Resolve<TAcceptedType>(TAcceptedType resultValue)
            => new Promise<TAcceptedType, object>((resolve, reject) => resolve(resultValue));
    }

    [ScriptName("Promise"), ScriptIgnoreNamespace, ScriptImport]
    public sealed class Promise<TTAcceptType, TRejectType> : NativePromise, IPromise<TTAcceptType, TRejectType>, IPromise<TTAcceptType>
    {
        /// <summary>
        /// Wraps the typed resolve and reject callbacks in lambdas that forward to the base
        /// executor's callbacks. For example, on Promise&lt;int, object&gt;, an executor calling
        /// resolve(5) forwards 5 to the base resolve.
        /// </summary>
        public Promise(PromiseDelegate<TTAcceptType, TRejectType> promiseAction)
            : base((resolve, reject) => promiseAction(value => resolve(value), reason => reject(reason)))
        {
        }
        
        #region IPromise members

        /// <summary>
        /// Both Catch overloads register only an error handler and pass null for the success
        /// callback. They differ only in the handler's parameter type, Exception or TRejectType.
        /// </summary>
        [ScriptName("catch")]
        public IPromise Catch(Action<Exception> onError)
            => Then(new Promise<TTAcceptType, TRejectType>(delegate { }), null, Handler(onError));

        [ScriptName("catch")]
        public IPromise<TTAcceptType, TRejectType> Catch(Action<TRejectType> onError)
            => Then(new Promise<TTAcceptType, TRejectType>(delegate { }), null, Handler(onError));

        /// <summary>
        /// The untyped onResolved is passed as is, while the typed overloads below go through
        /// Handler first.
        /// </summary>
        [ScriptName("then")]
        public IPromise Then(Action<object> onResolved)
            => Then(new Promise<TTAcceptType, TRejectType>(delegate { }), onResolved, null);

        [ScriptName("then")]
        public IPromise Then(Action<object> onResolved, Action<Exception> onError)
            => Then(new Promise<TTAcceptType, TRejectType>(delegate { }), onResolved, Handler(onError));

        [ScriptName("then")]
        public IPromise<TTAcceptType, TRejectType> Then(Action<TTAcceptType> onResolved)
            => Then(new Promise<TTAcceptType, TRejectType>(delegate { }), Handler(onResolved), null);

        [ScriptName("then")]
        public IPromise<TTAcceptType, TRejectType> Then(Action<TTAcceptType> onResolved, Action<TRejectType> onError)
            => Then(new Promise<TTAcceptType, TRejectType>(delegate { }), Handler(onResolved), Handler(onError));

        #endregion
    }
}
