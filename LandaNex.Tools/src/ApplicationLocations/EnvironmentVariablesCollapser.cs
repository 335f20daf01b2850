/*
 * Turns an absolute path back into a form that starts with an environment-variable placeholder. It
 * matches the path's start against the expanded local app data, app data and program data paths,
 * in that order. The first match is replaced with its unexpanded placeholder. A path that matches
 * none of them is returned unchanged.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations
{
    public class EnvironmentVariablesCollapser : IEnvironmentVariablesCollapser
    {
        public EnvironmentVariablesCollapser([NotNull] ISpecialFolders specialFolders)
        {
            this.specialFolders = specialFolders ?? throw new ArgumentNullException("specialFolders");
        }

        public string Collapse(string path)
        {
            if(path == null)
                throw new ArgumentNullException("path");
            foreach(string environmentVariableValue in GetEnvironmentVariablesForSpecialFolders())
            {
                // The placeholder is expanded on every call, so the comparison uses the current
                // process environment.
                string expandedEnvironmentVariableValue = Environment.ExpandEnvironmentVariables(environmentVariableValue);
                if(path.StartsWithIgnoreCase(expandedEnvironmentVariableValue))
                {
                    if(path.Length == expandedEnvironmentVariableValue.Length)
                    {
                        return environmentVariableValue;
                    }
                    if(path.Length > expandedEnvironmentVariableValue.Length)
                    {
                        return environmentVariableValue + path.Substring(expandedEnvironmentVariableValue.Length);
                    }
                }
            }
            return path;
        }

        private string[] GetEnvironmentVariablesForSpecialFolders()
        {
            return new[]
                {
                    specialFolders.SystemLocalAppDataPath,
                    specialFolders.SystemAppDataPath,
                    specialFolders.SystemProgramDataPath
                };
        }

        private readonly ISpecialFolders specialFolders;
    }
}
