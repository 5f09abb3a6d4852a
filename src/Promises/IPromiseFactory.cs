/*
 * Contract for creating promises from executor delegates and for combining several promises with
 * all and race. The activator registers PromiseFactory as this contract's container
 * implementation.
 */
using System.Collections.Generic;

namespace Promises
{
    public interface IPromiseFactory
    {
        IPromise<TTAcceptType, object> GetAccept<TTAcceptType>(
            PromiseDelegate<TTAcceptType> promiseAction);
        IPromise<TTAcceptType, TRejectType> Get<TTAcceptType, TRejectType>(
            PromiseDelegate<TTAcceptType, TRejectType> promiseAction);
        IPromise GetVoid(PromiseDelegate promiseAction);
        IPromise<List<object>, object> All(IPromise[] promises);
        IPromise Race(IPromise[] promises);
        IPromise<TAcceptedType> Resolve<TAcceptedType>(TAcceptedType resultValue);
    }
}
