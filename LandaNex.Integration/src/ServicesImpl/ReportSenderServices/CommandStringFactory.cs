/*
 * Collects command-line tokens in the order they are added and joins them with single spaces into
 * one argument string for ReportsSender.exe. Each token has the form "--name:" followed by its
 * parameters. Guid lists are joined with commas and string parameters with a vertical bar. For
 * example, adding "send" with two ids and then "x" with "a" and "b" gives "--send:<id1>,<id2>
 * --x:a|b".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.ReportSenderServices
{
    internal class CommandStringFactory
    {
        public void Add([NotNull] string command, [NotNull] IEnumerable<Guid> dcIdArray)
        {
            // Ids are converted with ToNumericString and joined with commas instead of the
            // vertical bar used for strings.
            commands.Add(GetCommand(command, dcIdArray.Select(dcId => dcId.ToNumericString()), ","));
        }

        public void Add([NotNull] string command, params string[] parameters)
        {
            // The cast selects the IEnumerable<string> overload, so this call does not recurse
            // into itself.
            Add(command, (IEnumerable<string>)parameters);
        }

        public void Add([NotNull] string command, [NotNull] IEnumerable<string> parameters)
        {
            // Parameters are inserted verbatim, so callers must quote values that contain spaces.
            commands.Add(GetCommand(command, parameters, "|"));
        }

        [NotNull]
        public string GetCommandString()
        {
            return TextHelper.Join(" ", commands.ToArray());
        }

        private static string GetCommand(string command, IEnumerable<string> parameters, string paramsSeparator)
        {
            return "--" + command + ":" + parameters.JoinStrings(paramsSeparator);
        }

        private readonly List<string> commands = new List<string>();
    }
}
