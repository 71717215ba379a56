using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

using IronCity.Core.Client;

using PerfTuneCommon.Interfaces;

using Xtu3ServiceLayer;

using Xunit;

// Both containers are static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PerfTuneCommon.Tests
{
    /// <summary>
    /// Both containers are static, so each test must register its own client before building a
    /// model.
    /// </summary>
    internal static class Services
    {
        /// <summary>
        /// Registers a fresh stand-in client library and the models' services, as the program does.
        /// </summary>
        public static ClientLibrary Register()
        {
            var client = new ClientLibrary();
            // The same instance goes into both containers, so the test reads the very client the
            // models use. Each Register call replaces the previous test's registration.
            IronCity.Common.IoC.Register<IClientLibrary>(client);
            PerfTuneCommon.IoC.Register<IClientLibrary>(client);
            PerfTuneCommon.IoC.Register<IPerfTuneModel>(new Xtu3PerfTuneModel());
            return client;
        }

        /// <summary>
        /// Waits at most ten seconds for the condition.
        /// </summary>
        public static bool WaitUntil(Func<bool> condition)
        {
            // Stopwatch is used because it measures elapsed time independent of changes to the
            // wall clock.
            Stopwatch clock = Stopwatch.StartNew();
            // The condition is checked before the timeout, so a condition that is already true
            // returns at once.
            while (!condition())
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(10))
                {
                    return false;
                }
                // Sleeping 20 ms between checks keeps the wait from spinning a processor.
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// Runs the action and returns what it wrote to standard error.
        /// </summary>
        public static string CaptureErrors(Action action)
        {
            TextWriter standardError = Console.Error;
            var errors = new StringWriter();
            // The errors go to a private writer so they can be read back after the action.
            Console.SetError(errors);
            try
            {
                action();
            }
            finally
            {
                // Standard error is restored in finally, so an assertion failing inside the action
                // does not leave later tests writing into this writer.
                Console.SetError(standardError);
            }
            return errors.ToString();
        }
    }
}
