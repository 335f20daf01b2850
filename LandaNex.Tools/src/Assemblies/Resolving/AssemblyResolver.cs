/*
 * Hooks the AppDomain's assembly resolution so that a failed load of the SQL Server CE assembly is
 * served from the installation folder. Every other name returns null, which leaves resolution to
 * fail as it normally would. Initialize must run before the first load attempt for the hook to
 * take effect.
 */
using System;
using System.Reflection;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Assemblies.Resolving
{
    public class AssemblyResolver
    {
        public static void Initialize()
        {
            // The flag keeps repeated Initialize calls from subscribing the handler more than
            // once.
            if(!initialized)
            {
                AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
            }
            initialized = true;
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs resolveEventArgs)
        {
            if(resolveEventArgs == null || resolveEventArgs.Name == null)
                return null;
            // The display name looks like "Name, Version=..., Culture=...". Only the part before
            // the first comma is compared, so any requested version or culture matches.
            string assemblyName = resolveEventArgs.Name.Split(new[] {','})[0];
            if(assemblyName == SqlServerCeAssemblyWrapper.AssemblyName)
            {
                return SqlServerCeAssemblyWrapper.LoadAssembly(ApplicationLocation.InstallationLocation.RootDirectory.GetPath());
            }
            return null;
        }

        private static bool initialized;
    }
}
