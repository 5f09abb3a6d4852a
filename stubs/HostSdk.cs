// Stand-in for the host application's library SDK: only the members that the library uses. The
// host itself builds a library's manifest, calls its initialiser with a context and serves the
// container; example/ plays that part here.

using System;
using Ace.Core;
using Microsoft.Extensions.DependencyInjection;

namespace Ace.Core
{
    /// <summary>
    /// The host's core services, shared by every library it loads.
    /// </summary>
    public interface ICoreContext
    {
        IServiceCollection Container { get; }
    }
}

namespace Ace.Libraries
{
    /// <summary>
    /// What the host hands to a library's initialiser while it loads the library.
    /// </summary>
    public interface ILibraryContext
    {
        ICoreContext CoreContext { get; }
    }

    public interface ILibraryActivator
    {
        void SetContainer(IServiceCollection container);

        void Initialise();
    }

    /// <summary>
    /// Keeps the container that it is given and registers the library's services in it on
    /// Initialise.
    /// </summary>
    public abstract class AbstractLibraryActivator : ILibraryActivator
    {
        IServiceCollection container;

        public void SetContainer(IServiceCollection container)
        {
            this.container = container;
        }

        public void Initialise()
        {
            BeforeInitialise(container);
        }

        protected abstract void BeforeInitialise(IServiceCollection containerRegister);
    }
}

namespace Ace.Manifests
{
    /// <summary>
    /// The name and version that a library's manifest gives the host.
    /// </summary>
    public class LibraryManifestLibraryProperties
    {
        public LibraryManifestLibraryProperties(string name, string version)
        {
            Name = name;
            Version = version;
        }

        public string Name { get; }

        public string Version { get; }
    }
}

namespace Ace.Library.Build.CompilerServices.Attributes
{
    /// <summary>
    /// Marks the method that the host calls to load the library.
    /// </summary>
    public sealed class RegisterLibraryInitialiserAttribute : Attribute
    {
    }

    /// <summary>
    /// The script name of a member; PreserveCase keeps its C# casing.
    /// </summary>
    public sealed class ScriptNameAttribute : Attribute
    {
        public bool PreserveCase { get; set; }
    }
}

namespace Ace.Library.Build.CompilerServices.Attributes.Manifest
{
    /// <summary>
    /// Marks a method that builds the manifest section of the given name.
    /// </summary>
    public sealed class ManifestSectionBuilderAttribute : Attribute
    {
        public ManifestSectionBuilderAttribute(string section)
        {
            Section = section;
        }

        public string Section { get; }
    }
}
