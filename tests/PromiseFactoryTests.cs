/*
 * Exercises each IPromiseFactory method through a factory from a freshly loaded provider. xUnit
 * makes a new class instance for each test, so every test gets its own load and its own factory.
 * Every test asserts straight after setting up a chain, or straight after calling a resolve or
 * reject that it captured, with nothing awaited. The tests therefore rely on handlers running as
 * soon as a promise settles.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.DependencyInjection;
using Promises;
using Xunit;

namespace Promises.Tests
{
    /// <summary>
    /// Each call of the IPromiseFactory that the container gives once the library has loaded.
    /// </summary>
    public class PromiseFactoryTests
    {
        readonly IPromiseFactory factory = LibraryLoadTests.Load().GetRequiredService<IPromiseFactory>();

        [Fact]
        public void GetResolvedHandsTheFirstSettlementToThen()
        {
            var seen = new List<object>();

            // The executor resolves and then rejects. Only the first settlement counts, so seen
            // ends holding "value" alone.
            factory.Get<string, string>((resolve, reject) =>
                {
                    resolve("value");
                    reject("late");
                })
                .Then((string value) => seen.Add(value), (string reason) => seen.Add(reason));

            Assert.Equal(new object[] { "value" }, seen);
        }

        [Fact]
        public void GetRejectedHandsTheReasonToCatch()
        {
            string seen = null;

            factory.Get<string, string>((resolve, reject) => reject("reason"))
                .Catch((string reason) => seen = reason);

            Assert.Equal("reason", seen);
        }

        [Fact]
        public void GetWhoseActionThrowsRejectsPastAThenWithoutHandler()
        {
            var thrown = new InvalidOperationException();
            Exception seen = null;
            var ranThen = false;

            // The rejection from the thrown exception passes unchanged through a Then that has no
            // rejection handler. Catch therefore gets the very instance that was thrown, and the
            // fulfilment handler never runs.
            factory.Get<string, Exception>((resolve, reject) => throw thrown)
                .Then((string value) => ranThen = true)
                .Catch((Exception reason) => seen = reason);

            Assert.False(ranThen);
            Assert.Same(thrown, seen);
        }

        [Fact]
        public void AHandlerThatThrowsRejectsTheNextPromise()
        {
            var thrown = new InvalidOperationException();
            Exception seen = null;

            // A fulfilment handler that throws rejects the promise that Then returns, with that
            // same exception.
            factory.Get<string, Exception>((resolve, reject) => resolve("value"))
                .Then((string value) => throw thrown)
                .Catch((Exception reason) => seen = reason);

            Assert.Same(thrown, seen);
        }

        [Fact]
        public void GetAcceptHandsTheActionResolve()
        {
            var seen = 0;

            factory.GetAccept<int>(resolve => resolve(42)).Then((int value) => seen = value);

            Assert.Equal(42, seen);
        }

        /// <summary>
        /// seen starts as a non-null object, so the Null assertion also proves that the handler
        /// ran.
        /// </summary>
        [Fact]
        public void GetVoidFulfilsWithNull()
        {
            var seen = new object();

            factory.GetVoid(resolve => resolve()).Then(value => seen = value);

            Assert.Null(seen);
        }

        [Fact]
        public void AllGivesTheValuesInInputOrderOrTheFirstReason()
        {
            Action<string> resolveFirst = null;
            // first stays pending until resolveFirst runs near the end of the test. The first All
            // settles only then, giving "first", "second" in input order even though second
            // settled earlier. The second All rejects with "no" before first resolves.
            var first = factory.Get<string, string>((resolve, reject) => resolveFirst = resolve);
            var second = factory.Resolve("second");
            List<object> values = null;
            object reason = null;

            factory.All(new IPromise[] { first, second }).Then((List<object> result) => values = result);
            factory.All(new IPromise[] { factory.Get<string, string>((resolve, reject) => reject("no")), first })
                .Catch((object result) => reason = result);
            resolveFirst("first");

            Assert.Equal(new object[] { "first", "second" }, values);
            Assert.Equal("no", reason);
        }

        [Fact]
        public void RaceSettlesAsTheFirstInputToSettle()
        {
            Action<string> rejectSlow = null;
            Action<string> resolveFast = null;
            var slow = factory.Get<string, string>((resolve, reject) => rejectSlow = reject);
            var fast = factory.Get<string, string>((resolve, reject) => resolveFast = resolve);
            var seen = new List<object>();

            // The cast lets object handlers take the race's value or reason. fast settles first,
            // so the later rejectSlow changes nothing and seen holds only "fast".
            var race = (IPromise<object, object>) factory.Race(new IPromise[] { slow, fast });
            race.Then((object value) => seen.Add(value), (object reason) => seen.Add(reason));
            resolveFast("fast");
            rejectSlow("slow");

            Assert.Equal(new object[] { "fast" }, seen);
        }

        [Fact]
        public void ResolveFulfilsWithTheValue()
        {
            object seen = null;

            factory.Resolve("value").Then(value => seen = value);

            Assert.Equal("value", seen);
        }
    }
}
