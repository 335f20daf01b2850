/*
 * Starts ReportsSender.exe from the installation root directory. Each public method builds one
 * command line with CommandStringFactory and calls the base Run with false. File names are wrapped
 * in quotes unless they already begin with one. A letter body is written to a temporary file and
 * that file's path is passed instead of the text. A letter topic has its inner quotes and trailing
 * backslashes escaped so it stays a single argument.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.ApplicationLocations;
using TelnoVik.GARLENOR.LandaNex.Tools.ProcessWrapper;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.ReportSenderServices
{
    [ComVisible(false)]
    public class ReportsSenderWrapper : ProcessWrapper
    {
        public ReportsSenderWrapper()
            : base(Path.Combine(ApplicationLocation.InstallationLocation.RootDirectory.GetPath(), "ReportsSender.exe"))
        {
        }

        public void Run()
        {
            // An empty command line starts the program with no tokens.
            Run(string.Empty, false);
        }

        public void RunAndCheck([NotNull] IEnumerable<Guid> dcIdArray)
        {
            var cmdsFactory = new CommandStringFactory();
            // Produces "--check:" followed by the ids, comma-separated.
            cmdsFactory.Add("check", dcIdArray);
            Run(cmdsFactory.GetCommandString(), false);
        }

        public void RunAndSend([NotNull] IEnumerable<Guid> dcIdArray)
        {
            var cmdsFactory = new CommandStringFactory();
            cmdsFactory.Add("send", dcIdArray);
            Run(cmdsFactory.GetCommandString(), false);
        }

        public void RunAndAddPfrBunches(
            [NotNull] IEnumerable<string> bunchesFilenames,
            [NotNull] IEnumerable<string> attachmentsFilenames)
        {
            RunAndAddPfrBunches(bunchesFilenames, attachmentsFilenames, null, null);
        }

        public void RunAndAddPfrBunches(
            [NotNull] IEnumerable<string> bunchesFilenames,
            [NotNull] IEnumerable<string> attachmentsFilenames,
            [CanBeNull] IEnumerable<string> checkXmlProtocolsFilenames,
            [CanBeNull] string checkXmlVersion)
        {
            // The names are materialized so the count check below can compare lengths and each
            // sequence is escaped only once.
            var bunchesNames = bunchesFilenames.Select(EscapeFilename).ToArray();
            var attachmentsNames = attachmentsFilenames.Select(EscapeFilename).ToArray();

            var cmdsFactory = new CommandStringFactory();
            // Both tokens are always emitted, even when a list is empty.
            cmdsFactory.Add("addPfrBunches", bunchesNames);
            cmdsFactory.Add("pfrAttachments", attachmentsNames);

            if (checkXmlProtocolsFilenames != null)
            {
                var checkXmlProtocolsNames = checkXmlProtocolsFilenames.Select(EscapeFilename).ToArray();
                // Protocols must pair one-to-one with bunches. Three bunches with two protocols
                // throws before the process starts.
                if (checkXmlProtocolsNames.Length != bunchesNames.Length)
                    throw new ApplicationException("Количество пачек и протоколов должны совпадать.");
                cmdsFactory.Add("checkXmlProtocols", checkXmlProtocolsNames);
            }
            // A null or empty version leaves the token out entirely.
            if (!string.IsNullOrEmpty(checkXmlVersion))
            {
                cmdsFactory.Add("checkXmlVersion", checkXmlVersion);
            }

            Run(cmdsFactory.GetCommandString(), false);
        }

        public void RunAndCreateLetter(
            [NotNull] string senderId,
            [NotNull] string receiverId,
            [NotNull] string letterTopic,
            [NotNull] string letterBody,
            [NotNull] IEnumerable<string> attachmentsFilenames)
        {
            // This overload requires a receiver. The other overload passes null, and the internal
            // method then omits the receiver token.
            if (receiverId == null)
            {
                throw new ArgumentNullException("receiverId");
            }
            RunAndCreateLetterInternal(senderId, receiverId, letterTopic, letterBody, attachmentsFilenames);
        }

        public void RunAndCreateLetter(
            [NotNull] string senderRegNumber,
            [NotNull] string letterTopic,
            [NotNull] string letterBody,
            [NotNull] IEnumerable<string> attachmentsFilenames)
        {
            // The registration number goes into the sender slot and no receiver is given.
            RunAndCreateLetterInternal(senderRegNumber, null, letterTopic, letterBody, attachmentsFilenames);
        }

        private void RunAndCreateLetterInternal(
            [NotNull] string senderId,
            [CanBeNull] string receiverId,
            [NotNull] string letterTopic,
            [NotNull] string letterBody,
            [NotNull] IEnumerable<string> attachmentsFilenames)
        {
            // All argument checks run before the body is written, so invalid input creates no
            // temporary file.
            if (senderId == null)
            {
                throw new ArgumentNullException("senderId");
            }
            if (letterTopic == null)
            {
                throw new ArgumentNullException("letterTopic");
            }
            if (letterBody == null)
            {
                throw new ArgumentNullException("letterBody");
            }
            if (attachmentsFilenames == null)
            {
                throw new ArgumentNullException("attachmentsFilenames");
            }

            // The body travels as a file path rather than as inline text, so line breaks and
            // quotes in it never reach the command line.
            string letterBodyFilename = PackData2TempFile(letterBody);

            var cmdsFactory = new CommandStringFactory();
            // The createLetter token carries no parameters and comes first, ahead of its letter
            // options.
            cmdsFactory.Add("createLetter");
            cmdsFactory.Add("letterSender", senderId);
            // A null or empty receiver leaves the letterReceiver token out.
            if (!string.IsNullOrEmpty(receiverId))
            {
                cmdsFactory.Add("letterReceiver", receiverId);
            }
            cmdsFactory.Add("letterTopic", EscapeQuotedText(letterTopic));
            // The temporary path is quoted without further escaping.
            cmdsFactory.Add("letterBody", EscapeString(letterBodyFilename));
            // Attachment names are escaped as they are enumerated and joined with a vertical bar.
            cmdsFactory.Add("letterAttachments", attachmentsFilenames.Select(EscapeFilename));

            Run(cmdsFactory.GetCommandString(), false);
        }

        private static string EscapeFilename(string filename)
        {
            // A name that already starts with a quote is passed unchanged. Otherwise it is wrapped
            // in quotes, and inner quotes are not escaped.
            return filename.StartsWith("\"") ? filename : EscapeString(filename);
        }

        private static string EscapeQuotedText(string source)
        {
            // Inner quotes are escaped and backslashes before a quote or at the end are doubled,
            // so the text stays one argument.
            var escaped = Regex.Replace(source, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so they cannot escape the closing quote added next.
            // For example c:\dir\ becomes c:\dir\\ and then "c:\dir\\".
            escaped = Regex.Replace(escaped, @"(\\+)$", @"$1$1");
            return EscapeString(escaped);
        }

        private static string EscapeString(string source)
        {
            // Wraps the value in quotes only. Its content is left as is.
            return "\"" + source + "\"";
        }

        private static string PackData2TempFile(string sourceData)
        {
            // Path.GetTempFileName creates an empty file with a unique name. AppendAllText then
            // writes the data into it.
            var tempFilePath = Path.GetTempFileName();
            File.AppendAllText(tempFilePath, sourceData);
            return tempFilePath;
        }
    }
}
