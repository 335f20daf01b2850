/*
 * Checks ProcessWrapper with a shell script written to a temp folder. Run starts the script in a
 * given working directory, and RunSafely passes its arguments through and returns the exit code.
 */
using System.IO;
using TelnoVik.GARLENOR.LandaNex.Tools.ProcessWrapper;
using Xunit;

namespace LandaNex.Tools.Tests
{
    public class ProcessWrapperTests
    {
        [Fact]
        public void RunStartsTheProgramInTheDirectoryAndRunSafelyGivesItsExitCode()
        {
            var directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(directory);
            try
            {
                var program = Path.Combine(directory, "program.sh");
                // The script writes $1 to started.txt in the current directory and exits with $2,
                // so "hello 0" writes hello and exits 0, while "again 3" exits 3.
                File.WriteAllText(program, "#!/bin/sh\necho \"$1\" > started.txt\nexit $2\n");
                // The script must be executable before the wrapper starts it, so the test waits
                // for chmod to finish.
                System.Diagnostics.Process.Start("chmod", "+x " + program).WaitForExit();

                var wrapper = new ProcessWrapper(program);
                wrapper.Run(new TelnoVik.GARLENOR.Core.Directory(directory), "hello 0", true);
                Assert.Equal("hello", File.ReadAllText(Path.Combine(directory, "started.txt")).Trim());

                Assert.Equal(3, wrapper.RunSafely("again 3", true));
            }
            finally
            {
                Directory.Delete(directory, true);
            }
        }
    }
}
