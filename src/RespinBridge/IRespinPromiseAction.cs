/*
 * Script-mapped handle whose unwrap yields a promise and whose resolve and reject overloads take
 * an optional value or reason. TReturn must be a reference type.
 */
using System.Runtime.CompilerServices;

namespace RespinBridge
{
    public interface IRespinPromiseAction<TReturn> where TReturn : class
    {
        [ScriptName("unwrap")]
        Promises.IPromise<TReturn> Unwrap();
        
        [ScriptName("resolve")]
        void Resolve();

        [ScriptName("resolve")]
        void Resolve(TReturn value);

        [ScriptName("reject")]
        void Reject();

        [ScriptName("reject")]
        void Reject(object reason);
    }
}
