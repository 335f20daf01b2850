/*
 * Holds what is needed to run an executable: the file, an ordered argument list that AddArgument
 * can extend, and two flags, both false by default, for ignoring the exit code or the error
 * output.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.Core
{
    public class ApplicationRunParameters
    {
        private File executableFile;
        private List<string> arguments;
        private bool ignoreExitCode = false;
        private bool ignoreErrorOutput = false;

        public ApplicationRunParameters([NotNull] File executableFile, [CanBeNull] IEnumerable<string> arguments)
        {
            this.executableFile = executableFile;
            // The arguments are copied into a private list, so later changes to the caller's
            // sequence have no effect; null gives an empty list.
            this.arguments = arguments == null ? new List<string>() : new List<string>(arguments);
        }

        public void AddArgument([NotNull] string argument)
        {
            arguments.Add(argument);
        }

        public string[] Arguments
        {
            // The getter returns a fresh array and the setter copies its input, so callers never
            // share the stored list.
            get { return arguments.ToArray(); }
            set { arguments = new List<string>(value); }
        }

        public bool IgnoreExitCode
        {
            get { return ignoreExitCode; }
            set { ignoreExitCode = value; }
        }

        public bool IgnoreErrorOutput
        {
            get { return ignoreErrorOutput; }
            set { ignoreErrorOutput = value; }
        }

        public File ExecutableFile
        {
            get { return executableFile; }
            set { executableFile = value; }
        }
    }
}
