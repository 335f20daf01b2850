/*
 * Looks up display and result-document defaults for a check program by its id, using a fixed list
 * of known programs. Matching ignores case. An unknown id yields a new entry that reuses the id as
 * its friendly name, with the generic result document name, no version and an unknown content
 * type. PFR programs produce HTML protocols, while the FSS and Stat entries produce XML and have
 * empty friendly names.
 */
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class CheckProgramDefaults
    {
        private CheckProgramDefaults(string programName, string userFriendlyName, string resultDocumentName, string version, ContentType resultContentType)
        {
            Id = programName;
            UserFriendlyName = userFriendlyName;
            ResultContentType = resultContentType;
            ResultDocumentName = resultDocumentName;
            Version = version;
        }

        [NotNull]
        public static CheckProgramDefaults GetFor(string programName)
        {
            // FirstOrDefault takes the first match in list order. The fallback entry is built anew
            // on each miss and is never added to the list.
            return all.FirstOrDefault(program => program.Id.EqualsIgnoreCase(programName))
                   ?? new CheckProgramDefaults(programName, programName, DefaultResultDocumentName, null, ContentType.Unknown);
        }

        public string Id { get; }
        public string UserFriendlyName { get; }
        public ContentType ResultContentType { get; }
        public string ResultDocumentName { get; }
        public string Version { get; }

        private const string DefaultResultDocumentName = "Результат проверки";

        /// <summary>
        /// Entries use constants declared further down; constants are compile-time values, so the
        /// order of declaration does not affect this initializer.
        /// </summary>
        private static readonly IList<CheckProgramDefaults> all = new List<CheckProgramDefaults>
            {
                    new CheckProgramDefaults(IDs.PfrCheckXml, "CheckXML", pfrResultDocumentName, null, ContentType.Html),
                    new CheckProgramDefaults(IDs.PfrCheckUfa, "CheckXML-UFA", pfrResultDocumentName, null, ContentType.Html),
                    new CheckProgramDefaults(IDs.PfrPOPD, "ПО ПД", pfrResultDocumentName, null, ContentType.Html),
                    new CheckProgramDefaults(IDs.FssServerKopf, string.Empty, resultDocumentName, null, ContentType.Xml),
                    new CheckProgramDefaults(IDs.FssCertCompliance, string.Empty, "Результат сравнения отчета и сертификата", null, ContentType.Xml),
                    new CheckProgramDefaults(IDs.FssDcApiV2, string.Empty, resultDocumentName, null, ContentType.Xml),
                    new CheckProgramDefaults(IDs.StatDcApiV2, string.Empty, resultDocumentName, null, ContentType.Xml)
            };

        /// <summary>
        /// Program ids used as keys of the list; GetFor compares them without regard to case.
        /// </summary>
        public static class IDs
        {
            public const string PfrCheckXml = "checkXml";
            public const string PfrCheckUfa = "checkUfa";
            public const string PfrPOPD = "POPD";

            public const string FssServerKopf = "defaultFss";
            public const string FssCertCompliance = "certRSFss";
            public const string FssDcApiV2 = "dc.api.v2.fss";
            public const string StatDcApiV2 = "dc.api.v2.stat";
        }

        private const string pfrResultDocumentName = "Протокол предварительной проверки";
        private const string resultDocumentName = "Результат предварительной проверки отчета";
    }
}
