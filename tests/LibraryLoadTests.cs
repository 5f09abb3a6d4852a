/*
 * Checks the library the way a host loads it. Load builds a manifest, casts its initialiser entry
 * to an Action<ILibraryContext> and runs it against a HostContext, then builds a provider from the
 * container that the initialiser filled; PromiseFactoryTests takes its factory from that same
 * method. One test checks the manifest's four entries and that a second Build gives a new
 * initialiser. The other checks that the container serves a PromiseFactory, and the same instance
 * each time.
 */
using System;
using System.Collections.Generic;
using Ace;
using Ace.Core;
using Ace.Libraries;
using Ace.Manifests;
using ManifestStrings;
using Microsoft.Extensions.DependencyInjection;
using Promises;
using Xunit;

namespace Promises.Tests
{
    /// <summary>
    /// The library as the host joins it: the manifest, then its initialiser against a container.
    /// </summary>
    public class LibraryLoadTests
    {
        /// <summary>
        /// Returning itself as CoreContext means the initialiser's registrations land in the
        /// Container that Load then builds.
        /// </summary>
        class HostContext : ILibraryContext, ICoreContext
        {
            public IServiceCollection Container { get; } = new ServiceCollection();

            public ICoreContext CoreContext => this;
        }

        /// <summary>
        /// Runs the manifest's initialiser as the host does and builds the container it filled.
        /// </summary>
        internal static IServiceProvider Load()
        {
            // A bare object serves as the exports entry, because Load reads only the initialiser
            // entry.
            var manifest = new ManifestBuilder("Promises", "1.0.0", new object()).Build();
            var context = new HostContext();
            ((Action<ILibraryContext>) manifest[StringTable.GetInitialiserKey()])(context);
            // Building the provider must wait until the initialiser has run, because registrations
            // added afterwards would not reach this provider.
            return context.Container.BuildServiceProvider();
        }

        [Fact]
        public void BuildGivesTheFourEntriesAndReplacesTheInitialiser()
        {
            var exports = new object();
            var builder = new ManifestBuilder("Promises", "1.2.3", exports);

            var manifest = builder.Build();
            var first = manifest[StringTable.GetInitialiserKey()];
            var properties = (LibraryManifestLibraryProperties) manifest[StringTable.GetPropertiesKey()];

            Assert.Equal(4, manifest.Count);
            Assert.Equal(StringTable.GetTypeValue(), manifest[StringTable.GetTypeKey()]);
            Assert.Equal(("Promises", "1.2.3"), (properties.Name, properties.Version));
            Assert.Same(exports, manifest[StringTable.GetExportsKey()]);
            Assert.IsType<Action<ILibraryContext>>(first);

            var again = builder.Build();
            Assert.Equal(4, again.Count);
            // Each Build hands out a new initialiser delegate instead of reusing the earlier one.
            Assert.NotSame(first, again[StringTable.GetInitialiserKey()]);
        }

        [Fact]
        public void InitialiserRegistersOneSharedPromiseFactory()
        {
            var provider = Load();

            var factory = provider.GetRequiredService<IPromiseFactory>();

            Assert.IsType<PromiseFactory>(factory);
            Assert.Same(factory, provider.GetRequiredService<IPromiseFactory>());
        }
    }
}
