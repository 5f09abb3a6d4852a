/*
 * Implements IPromiseFactory. All, Race and Resolve are forwarded to the static Promise helpers,
 * and the executor-based members build Promise<,> instances.
 */
using System.Collections.Generic;

namespace Promises
{
    public class PromiseFactory: IPromiseFactory
    {
        public IPromise<List<object>, object> All(IPromise[] promises)
        {
            return Promise.All(promises);
        }

        public IPromise<TTAcceptType, TRejectType> Get<TTAcceptType, TRejectType>(PromiseDelegate<TTAcceptType, TRejectType> promiseAction)
        {
            return new Promise<TTAcceptType, TRejectType>(promiseAction);
        }

        public IPromise GetVoid(PromiseDelegate promiseAction)
        {
            // Adapts the parameterless resolve to one that settles with null. The reject callback
            // is not passed on, so this executor cannot reject.
            return new Promise<object, object>(
                (resolve, reject) => promiseAction(() => resolve(null)));
        }

        public IPromise<TTAcceptType, object> GetAccept<TTAcceptType>(
            PromiseDelegate<TTAcceptType> promiseAction)
        {
            // Passes the typed resolve straight through, and the rejection type is object.
            return new Promise<TTAcceptType, object>(
                (resolve, reject) => promiseAction(resolve));
        }

        public IPromise Race(IPromise[] promises)
        {
            return Promise.Race(promises);
        }

        public IPromise<TAcceptedType> Resolve<TAcceptedType>(TAcceptedType resultValue)
        {
            return Promise.Resolve(resultValue);
        }
    }
}
