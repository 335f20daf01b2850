/*
 * Parses the program's switches into a case-insensitive table of names and values, then carries
 * out what they ask through core services taken from the container. The constructor strips the
 * leading dashes and slashes and splits each argument at its first colon. Has, Get, Ids and Files
 * all read that table. Execute handles the check, send, PFR bunch and letter switches in that
 * fixed order and returns one line per action. CreateAccount and DescribeAccounts are called
 * separately.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RoboContainer.Core;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.ReportsSender.Tools;

namespace TelnoVik.GARLENOR.ReportsSender
{
    /// <summary>
    /// The switches the integration library starts the program with, in the forms its wrappers write them:
    /// "--name:value" (ids joined by ',', file names and other values by '|', each perhaps in quotes),
    /// "/Configurator", "/CreateAccount" and "-name:value". Each is carried out through the core's classes.
    /// </summary>
    public class CommandLine
    {
        public CommandLine([NotNull] string[] args)
        {
            foreach(var arg in args)
            {
                // TrimStart removes any mix of leading '-' and '/', so "--send:x", "-send:x" and
                // "/send:x" all give the name send.
                var name = arg.TrimStart('-', '/');
                var colon = name.IndexOf(':');
                // Only the first colon splits, so values may contain colons:
                // "--letterBody:C:\a.txt" gives letterBody = "C:\a.txt". A switch without a colon
                // maps to an empty string, and a repeated name keeps its last value.
                switches[colon < 0 ? name : name.Substring(0, colon)] = colon < 0 ? "" : name.Substring(colon + 1);
            }
        }

        public bool Has([NotNull] string name)
        {
            return switches.ContainsKey(name);
        }

        /// <summary>
        /// Creates the account that /CreateAccount names; the core signs in with the certificate, so the login and
        /// password are not used.
        /// </summary>
        public IAccount CreateAccount([NotNull] IContainer container)
        {
            // Get returns null for an absent switch, so a missing serverName or certificateName
            // reaches CreateAccount as null.
            return container.Get<IAccountCore>().CreateAccount(Get("serverName"), Get("certificateName"));
        }

        /// <summary>
        /// Says whether the accounts need configuring, as the integration library decides it, and lists them.
        /// </summary>
        [NotNull]
        public string DescribeAccounts([NotNull] IContainer container)
        {
            var accountCore = container.Get<IAccountCore>();
            var all = accountCore.GetAllAccounts();
            var problems = new AccountsHasNoProblem(all, accountCore.GetActiveAccounts());
            // The heading depends on AccountsHasNoProblem. With one account the result is the
            // heading followed by "ServerName (Id)"; with no accounts only the heading remains.
            return (problems.IsTrue ? "Учетные записи настроены: " : "Требуется настройка учетных записей: ") +
                   string.Join(", ", all.Select(account => account.ServerName + " (" + account.Id + ")"));
        }

        /// <summary>
        /// Creates the docflows and queues the jobs the switches ask for; returns what was done, for the window.
        /// </summary>
        [NotNull]
        public string Execute([NotNull] IContainer container)
        {
            var done = new List<string>();
            var core = container.Get<IKELiteCore>();
            // Switches are handled in this order whatever their order on the command line, and
            // each one present adds one line to the result.
            if(Has("check"))
                done.Add("Проверка: " + QueueJobs(core, Ids("check"), (dcCore, dcs) => dcCore.CreateCheckJobs(dcs)));
            if(Has("send"))
                done.Add("Отправка: " + QueueJobs(core, Ids("send"), (dcCore, dcs) => dcCore.CreateSendJobs(dcs)));
            if(Has("addPfrBunches"))
            {
                // Bunches checked by CheckXML come with their protocols, one a bunch; the others get the
                // organization assigned, as the integration library's PFR service does.
                var pfrCore = core.GetDCCore<PfrCore>();
                // Files returns an empty array for an absent switch, so pfrAttachments is
                // optional.
                var bunches = Files("addPfrBunches").Select(Proxy).ToArray();
                var attachments = Files("pfrAttachments").Select(Proxy).ToArray();
                var dc = Has("checkXmlProtocols")
                             ? pfrCore.CreateDCFromFiles(bunches, Files("checkXmlProtocols").Select(Proxy).ToArray(), attachments)
                             : pfrCore.CreateAndReassignDCFromFiles(bunches, attachments);
                done.Add("Добавлен документооборот ПФР " + dc.Id);
            }
            if(Has("createLetter"))
                done.Add("Создано письмо " + CreateLetter(container).Id);
            // With no recognised switch the result is an empty string.
            return string.Join(Environment.NewLine, done);
        }

        private LetterDCBase CreateLetter(IContainer container)
        {
            var sender = Get("letterSender");
            Guid orgId;
            // letterSender is taken as an organization id when it parses as a Guid. Otherwise it
            // is treated as a PFR registration number and searched among the FNS organizations of
            // all accounts, and the first match is used.
            var org = Guid.TryParse(sender, out orgId)
                          ? container.Get<ISubjectsUtility>().GetOrganizationById(orgId)
                          : container.Get<IAccountCore>().GetAllAccounts().SelectMany(account => account.FnsOrganizations)
                                     .FirstOrDefault(o => o.FindSuitablePfrOrganization()?.RegNumbers.Contains(sender) == true);
            if(org == null)
                throw new ApplicationException("Не найдена организация " + sender);
            var pfrOrg = org.FindSuitablePfrOrganization();
            // An explicit letterReceiver takes precedence over the UPFR code of the organization's
            // PFR organization.
            var contact = container.Get<ILetterContactCore>().GetByContactId(Has("letterReceiver") ? Get("letterReceiver") : pfrOrg?.UpfrCode);
            var body = File.ReadAllText(Get("letterBody"));
            var attachments = Files("letterAttachments").Select(fileName => (IFileDocumentProxy)new FileDocumentProxy(fileName)).ToArray();
            ILetterData letterData;
            // The contact's id decides between PFR and FNS letter data; a PFR contact additionally
            // requires the sender to have a PFR organization.
            if(LetterContactTypeDetector.DetectType(contact.ContactId) == LetterContactType.Pfr)
            {
                if(pfrOrg == null)
                    throw new ApplicationException("Не найдена Организация ПФР для " + org);
                letterData = new PfrLetterData(contact, null, Get("letterTopic"), null, body, attachments, org, pfrOrg.RegNumbers[0]);
            }
            else
                letterData = new FnsLetterData(null, contact, null, Get("letterTopic"), body, attachments, org);
            return container.Get<ILetterUtility>().CreateLetterDC(letterData);
        }

        private static string QueueJobs(IKELiteCore core, IEnumerable<Guid> ids, Func<IDCCore, IList<IDC>, IEnumerable<Job>> createJobs)
        {
            var jobs = new List<IJob>();
            // GroupBy reads every id before yielding its first group, so an unknown id throws
            // before any job is created or queued. Each docflow type's core gets only its own
            // docflows: two of one type and one of another give two createJobs calls, with lists
            // of two and one.
            foreach(var dcs in ids.Select(id => core.DCCommonCore.FindDC(id) ?? throw new ApplicationException("Не найден документооборот " + id)).GroupBy(dc => dc.DCType))
                jobs.AddRange(createJobs(core.GetDCCore(dcs.Key), dcs.ToList()));
            // All jobs are queued in one AddJobs call, after every group has produced its jobs.
            core.JobQueueManager.AddJobs(jobs);
            return "заданий в очереди " + jobs.Count;
        }

        private static IFileDocumentProxy Proxy(string fileName)
        {
            return new FileDocumentProxy(fileName);
        }

        private IEnumerable<Guid> Ids(string name)
        {
            // Empty pieces from "a,,b" or a trailing comma are dropped. A malformed id throws
            // FormatException only when the sequence is enumerated.
            return Get(name).Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries).Select(id => new Guid(id));
        }

        private string[] Files(string name)
        {
            // Each '|'-separated name is unquoted on its own: "a b.xml"|c.xml gives a b.xml and
            // c.xml.
            return Has(name) ? switches[name].Split(new[] {'|'}, StringSplitOptions.RemoveEmptyEntries).Select(Unquote).ToArray() : new string[0];
        }

        private string Get(string name)
        {
            string value;
            // An absent switch gives null, and the whole value is unquoted once.
            return switches.TryGetValue(name, out value) ? Unquote(value) : null;
        }

        private static string Unquote(string value)
        {
            // Strips one pair of surrounding double quotes: "x" becomes x and "" becomes empty,
            // while a lone quote character is kept as it is.
            return value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"' ? value.Substring(1, value.Length - 2) : value;
        }

        /// <summary>
        /// Ordinal ignore-case matching, so SEND and send name the same switch.
        /// </summary>
        private readonly Dictionary<string, string> switches = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }
}
