// Plays the host application: it builds the library's manifest, calls the initialiser found in it
// with a context whose container is a ServiceCollection, then uses the IPromiseFactory served.

using System;
using System.Collections.Generic;
using System.Linq;
using Ace;
using Ace.Core;
using Ace.Libraries;
using Ace.Manifests;
using ManifestStrings;
using Microsoft.Extensions.DependencyInjection;
using Promises;

namespace Example
{
    class Program
    {
        /// <summary>
        /// Serves as both the library context and the core context, so the initialiser reaches this
        /// one ServiceCollection through CoreContext.Container.
        /// </summary>
        class HostContext : ILibraryContext, ICoreContext
        {
            public IServiceCollection Container { get; } = new ServiceCollection();

            public ICoreContext CoreContext => this;
        }

        static void Main(string[] args)
        {
            // Later calls read args[0] and would throw without an argument, so the program prints
            // usage and stops here.
            if (args.Length == 0)
            {
                Console.WriteLine("usage: dotnet run --project example -- one two '!three'");
                Console.WriteLine("Each argument resolves a promise, or rejects it where it begins with '!'.");
                return;
            }

            var library = typeof(IPromiseFactory).Assembly.GetName();
            var manifest = new ManifestBuilder(
                library.Name, library.Version.ToString(), typeof(IPromiseFactory).Assembly.GetExportedTypes()).Build();
            foreach (var entry in manifest)
            {
                Console.WriteLine($"manifest {entry.Key}: {Describe(entry.Value)}");
            }

            // The initialiser entry is cast to Action<ILibraryContext> and called with the
            // context. This must come before BuildServiceProvider, because registrations made
            // after the provider is built do not reach it.
            var context = new HostContext();
            ((Action<ILibraryContext>) manifest[StringTable.GetInitialiserKey()])(context);
            var provider = context.Container.BuildServiceProvider();
            var factory = provider.GetRequiredService<IPromiseFactory>();
            // Prints True when two resolutions give the same instance, so the factory is shared
            // across the provider.
            Console.WriteLine($"one instance: {ReferenceEquals(factory, provider.GetRequiredService<IPromiseFactory>())}");

            // Each argument's executor calls reject when the argument starts with '!' and resolve
            // otherwise, passing the argument itself. For the arguments one and !two, the first
            // promise fulfils with "one" and the second rejects with "!two". ToArray builds the
            // promises once, so All and Race receive the same promises that are reported one by
            // one.
            var promises = args.Select(argument => factory.Get<string, string>(
                (resolve, reject) => (argument.StartsWith("!") ? reject : resolve)(argument))).ToArray();
            for (int i = 0; i < args.Length; i++)
            {
                Report(args[i], promises[i]);
            }
            Report("All", factory.All(promises));
            Report("Race", factory.Race(promises));
            Report("Resolve", factory.Resolve(args[0]));
            Report("GetAccept", factory.GetAccept<string>(resolve => resolve(args[0])));
            Report("GetVoid", factory.GetVoid(resolve => resolve()));
        }

        /// <summary>
        /// The cast lets one pair of object handlers report any promise, provided that the promise
        /// implements IPromise&lt;object, object&gt;.
        /// </summary>
        static void Report(string label, IPromise promise)
        {
            ((IPromise<object, object>) promise).Then(
                (object value) => Console.WriteLine($"{label}: fulfilled with {Describe(value)}"),
                (object reason) => Console.WriteLine($"{label}: rejected with {reason}"));
        }

        /// <summary>
        /// null is matched first so that ToString is never called on it. A string is not an
        /// IEnumerable&lt;object&gt;, because char is a value type, so it falls through to
        /// ToString. The List&lt;object&gt; that All yields, though, prints as bracketed items
        /// joined by commas.
        /// </summary>
        static string Describe(object value) => value switch
        {
            null => "null",
            LibraryManifestLibraryProperties properties => $"{properties.Name} {properties.Version}",
            IEnumerable<object> items => $"[{string.Join(", ", items)}]",
            Delegate initialiser => $"{initialiser.Method.DeclaringType}.{initialiser.Method.Name}",
            _ => value.ToString(),
        };
    }
}
