/*
 * Creates the core an integrator works with and guards access to it. CreateCore must run before
 * Core is read. Under a lock it installs an assembly redirect, sets up logging, warms up the
 * reporting client, runs updates, resolves the core from the container and assigns client info. It
 * then refreshes certificates and active accounts outside the lock. Reading Core before that, or
 * calling CreateCore again after the core is assigned, throws CoreInitializationException, and the
 * nested resolver sends requests for listed assemblies to the copy in the installation root
 * directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using JetBrains.Annotations;

using log4net;

using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    internal class IntegratorsLandaNexCoreInitializer
    {
        /// <summary>
        /// Throws CoreInitializationException instead of returning null while CreateCore has not
        /// yet assigned the field.
        /// </summary>
        [NotNull]
        public IKELiteCore Core
        {
            get
            {
                CheckCoreCreated();
                return core;
            }
        }

        /// <summary>
        /// The Core getter uses this check, and callers can also call it directly to fail early
        /// when CreateCore has not run.
        /// </summary>
        public void CheckCoreCreated()
        {
            if (core == null) throw new CoreInitializationException("LandaNex.Core не инициализировано.");
        }

        [NotNull]
        public IKELiteCore CreateCore([NotNull] string clientId, [NotNull] string clientVersion)
        {
            // Serializes concurrent callers; once core is assigned, any later call on this
            // instance throws at the check below.
            lock (syncRoot)
            {
                if (core != null) throw new CoreInitializationException("LandaNex.Core уже инициализировано.");
                // Registered first so that any later load of a listed assembly during the steps
                // below goes through the redirect; Setup attaches its handler only once, however
                // many initializers call it.
                AssemblyResolver.Setup();
                // Constructed only for its effect with the core assembly; the instance is not
                // kept.
                new Log4netInitializer(typeof(LandaNexCore).Assembly);
                var reportingApiClientHolder = KEContainer.Instance.Get<IReportingApiClientHolder>();
                // предварительная инициализация RichReporting
                reportingApiClientHolder.GetClient();

                // Runs before the core is resolved from the container, so the core is obtained
                // only after UpdatesRunner.Run returns.
                UpdatesRunner.Run(null, false, null);

                // The field is set before the calls below; if any of them throws, core stays
                // assigned and a retry of CreateCore throws instead of creating again.
                core = KEContainer.Instance.Get<IKELiteCore>();
                core.AssignClientInfo(clientId, clientVersion);
            }
            // Outside the lock: Core already returns the instance while these two refreshes are
            // still running.
            core.UpdateCertificates();
            core.UpdateActiveAccounts();
            return core;
        }

        private IKELiteCore core;
        private readonly object syncRoot = new object();

        /// <summary>
        /// The handler is attached to the current AppDomain, so it serves every initializer in the
        /// process and is not removed by this code.
        /// </summary>
        private static class AssemblyResolver
        {
            public static void Setup()
            {
                // Double-checked flag with lockObject, so the handler is attached once even when
                // Setup is called concurrently.
                if(!initialized)
                    lock(lockObject)
                        if(!initialized)
                        {
                            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
                            initialized = true;
                        }
            }

            [CanBeNull]
            private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs resolveEventArgs)
            {
                // AssemblyResolve fires only after normal loading fails; returning null lets the
                // runtime report that failure as usual.
                if(resolveEventArgs?.Name == null) return null;
                var shortAssemblyName = GetShortAssemblyName(resolveEventArgs.Name);
                // Example: a request whose display name starts with 'System.Threading.Tasks,'
                // parses to that short name, so System.Threading.Tasks.dll is loaded from the
                // installation root, whatever version was asked for.
                if(!assembliesToResolve.Contains(shortAssemblyName)) return null;
                var result = Assembly.LoadFrom(Path.Combine(ApplicationLocation.InstallationLocation.RootDirectory.GetPath(), shortAssemblyName + ".dll"));
                log.Info("Starting to use assembly '" + result.FullName + "' instead of '" + resolveEventArgs.Name + "'");
                return result;
            }

            [NotNull]
            private static string GetShortAssemblyName(string assemblyName)
            {
                // AssemblyName parsing comes first, and if it throws, the first comma-separated
                // part is used; if both fail the result is null, which matches no listed name, so
                // resolution declines.
                return TryGetUsingAssemblyName(assemblyName) ?? TryGetUsingStringParsing(assemblyName);
            }

            [CanBeNull]
            private static string TryGetUsingAssemblyName(string assemblyName)
            {
                try
                {
                    return new AssemblyName(assemblyName).Name;
                }
                catch(Exception e)
                {
                    log.Error("Error while trying to get short assembly name from '" + assemblyName + "' using AssemblyName class", e);
                    return null;
                }
            }

            [CanBeNull]
            private static string TryGetUsingStringParsing(string assemblyName)
            {
                try
                {
                    // 'A, Culture=neutral' yields 'A'; an input made only of commas leaves no
                    // entries, so indexing throws and the catch below returns null.
                    return assemblyName.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries)[0];
                }
                catch(Exception e)
                {
                    log.Error("Error while trying to get short assembly name from '" + assemblyName + "' using string parsing", e);
                    return null;
                }
            }

            private static bool initialized;
            private static readonly object lockObject = new object();
            /// <summary>
            /// Short names without version or extension, compared exactly and case-sensitively with
            /// the parsed request name.
            /// </summary>
            private static readonly string[] assembliesToResolve = new[] {"System.Threading.Tasks"};
            private static readonly ILog log = LogManager.GetLogger("Core");
        }
    }
}
