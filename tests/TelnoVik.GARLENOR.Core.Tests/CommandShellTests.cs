/*
 * Runs real programs from /bin through CommandShell.RunConsoleApplication and checks what comes
 * back. Standard output is returned as a string, and arguments are passed one by one even when
 * they contain spaces or are empty. A run fails with ConsoleApplicationErrorsException when the
 * program writes to standard error or exits nonzero, unless the parameters object sets
 * IgnoreExitCode.
 */
using TelnoVik.GARLENOR.Core;
using Xunit;

namespace TelnoVik.GARLENOR.Core.Tests
{
    public class CommandShellTests
    {
        [Fact]
        public void RunsAProgramWithEscapedArgumentsAndReturnsItsOutput()
        {
            var output = CommandShell.RunConsoleApplication(new File("/bin/echo"), "one", "two words");

            Assert.Equal("one two words\n", output);
        }

        [Fact]
        public void AnEmptyArgumentIsPassedOn()
        {
            // sh -c takes its next argument as $0 and the rest as positional parameters, so $# is
            // 2 only if the empty argument was passed on along with "last".
            var output = CommandShell.RunConsoleApplication(new File("/bin/sh"), "-c", "echo $#", "sh", "", "last");

            Assert.Equal("2\n", output);
        }

        [Fact]
        public void ErrorOutputOrANonzeroExitCodeFailsTheRunUnlessIgnored()
        {
            var sh = new File("/bin/sh");

            var errorOutput = Assert.Throws<ConsoleApplicationErrorsException>(() => CommandShell.RunConsoleApplication(sh, "-c", "echo out; echo bad >&2"));
            Assert.Equal("bad\n", errorOutput.ErrorOutput);

            var exitCode = Assert.Throws<ConsoleApplicationErrorsException>(() => CommandShell.RunConsoleApplication(sh, "-c", "exit 3"));
            Assert.Equal(3, exitCode.ErrorCode);

            var parameters = new ApplicationRunParameters(sh, new[] { "-c", "echo out; exit 3" }) { IgnoreExitCode = true };
            Assert.Equal("out\n", CommandShell.RunConsoleApplication(parameters));
        }
    }
}
