/*
 * Assembles a library manifest as a string-keyed dictionary. The constructor stores a type marker,
 * a properties object built from the name and version, and the caller's exports. Build then adds
 * an initialiser entry and returns that same dictionary. The initialiser is a delegate to
 * RegisterInitialiser: when the host calls it with a library context, it creates a
 * PromiseLibraryActivator, gives it the context's container and initialises it, and the activator
 * registers PromiseFactory as the singleton IPromiseFactory. StringTable supplies all keys.
 */
using System;
using System.Collections.Generic;
using Ace.Core;
using Ace.Libraries;
using Ace.Library.Build.CompilerServices.Attributes;
using Ace.Library.Build.CompilerServices.Attributes.Manifest;
using Ace.Manifests;
using Bootstrap;
using ManifestStrings;
using Microsoft.Extensions.DependencyInjection;
using Promises;

namespace Ace
{
    class ManifestBuilder
    {
        readonly Dictionary<string, object> manifest;
        public ManifestBuilder(string name, string version, object exports)
        {
            manifest = new Dictionary<string, object>();
            
            manifest[StringTable.GetTypeKey()] = StringTable.GetTypeValue();
            manifest[StringTable.GetPropertiesKey()] = new LibraryManifestLibraryProperties(name, version);
            manifest[StringTable.GetExportsKey()] = exports;
        }

        [ScriptName(PreserveCase = true)]
        public Dictionary<string, object> Build()
        {
            // Each call replaces the initialiser entry and returns the same dictionary instance
            // rather than a copy, so anything the caller changes later also shows up in this
            // builder.
            manifest[StringTable.GetInitialiserKey()] = InitialiserManifestSection.CreateInitialiserAction();
            return manifest;
        }
    }
}

namespace Bootstrap
{
    static class InitialiserManifestSection
    {
        [ManifestSectionBuilder("Initialiser")]
        internal static Action<ILibraryContext> CreateInitialiserAction()
        {
            return InitialiserRegistration.RegisterInitialiser;
        }
    }

    class InitialiserRegistration
    {
        /// <summary>
        /// Called during the load phase by the hosting application.
        /// </summary>
        [RegisterLibraryInitialiser]
        public static void RegisterInitialiser(ILibraryContext ctx)
        {
            ILibraryActivator activator = new PromiseLibraryActivator();

            activator.SetContainer(ctx.CoreContext.Container);
            activator.Initialise();
        }
    }

    class PromiseLibraryActivator : AbstractLibraryActivator
    {
        protected override void BeforeInitialise(IServiceCollection containerRegister)
        {
            containerRegister.AddSingleton(typeof(IPromiseFactory), typeof(PromiseFactory));
        }
    }
    
}
