// Stand-in for the attributes of the compiler that turns the library's C# into JavaScript. That
// compiler reads them to map members onto script names; on .NET they only mark the code.

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Marks a type as imported from script: the compiler emits no code for it.
    /// </summary>
    public sealed class ScriptImportAttribute : Attribute
    {
    }

    /// <summary>
    /// Makes a type bind to its global script name rather than a namespaced one.
    /// </summary>
    public sealed class ScriptIgnoreNamespaceAttribute : Attribute
    {
    }

    /// <summary>
    /// The name that a type or member has in script.
    /// </summary>
    public sealed class ScriptNameAttribute : Attribute
    {
        public ScriptNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
