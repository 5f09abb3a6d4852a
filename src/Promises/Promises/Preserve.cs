/*
 * Empty type marked as a script import, and it declares no members.
 */
using System.Runtime.CompilerServices;

namespace Promises.Promises
{
    [ScriptImport]
    public class Preserve
    {
    }
}
