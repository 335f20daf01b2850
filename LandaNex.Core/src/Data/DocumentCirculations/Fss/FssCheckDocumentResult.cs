/*
 * Turns an FSS check protocol into an XML-serializable result holding error and warning totals, a
 * summary sentence and per-section lists of message texts. The main constructor takes a protocol
 * from the check service. It counts fatal plus error messages as errors, builds the summary from
 * the counts and regroups every message by section. A provider error log is first converted into
 * such a protocol. When a protocol cannot be read, CreateInvalidProtocolResult gives a result
 * flagged invalid with a fixed summary. The nested comparer and the static level strings at the
 * end of the class control section order and how messages are classified.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fss
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;

    using TelnoVik.GARLENOR.LandaNex.Core.Service.CheckFss.Data;
    using TelnoVik.GARLENOR.LandaNex.Tools;
    using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

    [XmlRoot("checkDocumentResult")]
    public class FssCheckDocumentResult
    {
        /// <summary>
        /// The empty code marks messages without an XPath. It is also the last known section code,
        /// so the common section sorts after the named FSS blocks but before any unknown code.
        /// </summary>
        public const string CommonSectionCode = "";
        public const string CommonSectionName = "Общие";
        public const string UnknownProtocolContent = "Формат протокола проверки определить не удалось";

        public FssCheckDocumentResult()
        {
        }

        /// <summary>
        /// Fatal messages count as errors, so Errors = FatalCount + ErrorCount; ValidProtocol is
        /// set true only on this path.
        /// </summary>
        public FssCheckDocumentResult(CheckFssKopfProtocol protocol)
        {
            Errors = protocol.Statistics.FatalCount + protocol.Statistics.ErrorCount;
            Warnings = protocol.Statistics.WarningCount;
            Summary = GetSummaryDescription(Errors, Warnings);
            Sections = LoadSectionsData(protocol.MessageGroups);
            ValidProtocol = true;
        }

        public FssCheckDocumentResult(ProviderProtocolErrorLog errorLog)
            : this(ConvertProviderErrorLogToKopfProtocol(errorLog))
        {
        }

        /// <summary>
        /// Each log entry becomes a Message carrying only the level name and the description, and
        /// messages are grouped by that level name into one MessageGroup per level. The statistics
        /// count entries at Error and Warning level. The level is written with ToString, and
        /// LoadSectionsData lowercases it before comparing it with its level strings.
        /// </summary>
        internal static CheckFssKopfProtocol ConvertProviderErrorLogToKopfProtocol(ProviderProtocolErrorLog errorLog)
        {
            var messageGroups = errorLog.Select(error => new Message
                {
                    Level = error.Level.ToString(),
                    Text = error.Description
                })
                .GroupBy(message => message.Level)
                .ToDictionary(group => group.Key, group => group.ToArray())
                .Select(
                    gm => new MessageGroup
                        {
                            Level = gm.Key,
                            Messages = gm.Value
                        }).ToArray();
            return new CheckFssKopfProtocol
            {
                Statistics = new CheckFssProtocolStatistics
                {
                    ErrorCount = errorLog.Count(e => e.Level == TelnoVik.GARLENOR.DOM.ErrorLevel.Error),
                    WarningCount = errorLog.Count(e => e.Level == TelnoVik.GARLENOR.DOM.ErrorLevel.Warning),
                },
                MessageGroups = messageGroups
            };
        }

        /// <summary>
        /// Sections stays null and Errors and Warnings stay zero here, whereas the protocol
        /// constructor always assigns an array.
        /// </summary>
        public static FssCheckDocumentResult CreateInvalidProtocolResult()
        {
            return new FssCheckDocumentResult
                {
                    Summary = UnknownProtocolContent,
                    ValidProtocol = false
                };
        }

        [XmlElement("validProtocol")]
        public bool ValidProtocol { get; set; }

        [XmlElement("errors")]
        public int Errors { get; set; }

        [XmlElement("warnings")]
        public int Warnings { get; set; }

        [XmlElement("summary")]
        public string Summary { get; set; }

        [XmlElement("section")]
        public FssCheckDocumentResultSection[] Sections { get; set; }

        /// <summary>
        /// With both counts zero a fixed sentence is returned. Otherwise only the nonzero counts
        /// are listed, joined by ", ", each followed by a noun whose ending
        /// TextHelper.GetWordSuffix picks from three given forms for that count. The verb ending
        /// before the list is picked from the error count alone.
        /// </summary>
        private static string GetSummaryDescription(int errors, int warnings)
        {
            if(errors == 0 && warnings == 0)
            {
                return "Ошибок и предупреждений не найдено.";
            }
            var foundText = new List<string>();
            if(errors > 0)
            {
                foundText.Add(string.Format("{0} ошиб{1}", errors, TextHelper.GetWordSuffix(errors, "ка", "ки", "ок")));
            }
            if(warnings > 0)
            {
                foundText.Add(string.Format("{0} предупрежден{1}", warnings, TextHelper.GetWordSuffix(warnings, "ие", "ия", "ий")));
            }
            return "Найден" + TextHelper.GetWordSuffix(errors, "а", "о", "о") + " " + string.Join(", ", foundText.ToArray());
        }

        /// <summary>
        /// Null or empty input gives an empty array, not null. Messages from all groups are
        /// flattened, assigned to sections by XPath and split into error and warning lists. Each
        /// section's name comes from the first message seen with that code.
        /// </summary>
        private FssCheckDocumentResultSection[] LoadSectionsData(MessageGroup[] messageGroups)
        {
            if(messageGroups == null || messageGroups.Length == 0)
            {
                return new FssCheckDocumentResultSection[0];
            }
            var allMessages = messageGroups.SelectMany(messageGroup => messageGroup.Messages).ToList();
            var sectionNames = new Dictionary<string, string>();
            var sections = new Dictionary<string, SectionMessages>();
            foreach(var message in allMessages)
            {
                var sectionCode = GetMessageSectionCode(message);
                if(!sections.ContainsKey(sectionCode))
                {
                    sections.Add(sectionCode, new SectionMessages());
                    sectionNames.Add(sectionCode, GetMessageSectionName(message));
                }
                // The level is lowered before comparison. Fatal and error both go to ErrorList,
                // and any other level aborts the whole conversion with an exception.
                var error = message.Level.ToLower();
                if(error == ErrorLevelFatal)
                {
                    sections[sectionCode].ErrorList.Add(message);
                }
                else if(error == ErrorLevelError)
                {
                    sections[sectionCode].ErrorList.Add(message);
                }
                else if(error == ErrorLevelWarning)
                {
                    sections[sectionCode].WarningList.Add(message);
                }
                else
                {
                    throw new Exception("Неизвестный уровень ошибки отчета ФСС: " + error);
                }
            }
            var res = new List<FssCheckDocumentResultSection>();
            // SectionComparer puts known FSS codes first, in their KnownFssSectionCodes order,
            // then unknown codes in ordinal order.
            foreach(var blcMess in sections.OrderBy(sm => sm.Key, new SectionComparer()))
            {
                var blcMessages = blcMess.Value;
                if(blcMessages.TotalCount == 0)
                    continue;

                var section = new FssCheckDocumentResultSection
                    {
                        Code = blcMess.Key
                    };
                section.Name = sectionNames[section.Code];
                section.WarningCount = blcMessages.WarningList.Count;
                section.ErrorCount = blcMessages.ErrorList.Count;
                // Warnings keep their input order, while errors are sorted by Path, XPath, level
                // descending and then text. Each text gets a final dot through AddFinalDot.
                section.Warnings = blcMessages.WarningList.Select(m => m.Text.AddFinalDot()).ToArray();
                section.Errors = blcMessages.ErrorList.OrderBy(m => m.Path).ThenBy(m => m.XPath).ThenByDescending(m => m.Level).ThenBy(m => m.Text).
                    Select(m => m.Text.AddFinalDot()).ToArray();
                res.Add(section);
            }
            return res.ToArray();
        }

        /// <summary>
        /// The code is the first XPath segment in upper case with any bracketed index dropped, so
        /// "f4info[2]/row" yields "F4INFO". A missing or empty XPath maps to the common section.
        /// </summary>
        private string GetMessageSectionCode(Message message)
        {
            if(string.IsNullOrEmpty(message.XPath))
                return CommonSectionCode;
            var sectionCode = message.XPath.Split('/')[0].ToUpper();
            var pos = sectionCode.IndexOf('[');
            if(pos >= 0)
                return sectionCode.Substring(0, pos);
            return sectionCode;
        }

        /// <summary>
        /// The name is the first Path segment as written, without case change; with no Path the
        /// common name is used.
        /// </summary>
        private string GetMessageSectionName(Message message)
        {
            if(!string.IsNullOrEmpty(message.Path))
                return message.Path.Split('/')[0];
            return CommonSectionName;
        }

        /// <summary>
        /// Error and warning lists of one section, with Item1 as errors and Item2 as warnings; both
        /// start empty.
        /// </summary>
        private class SectionMessages : LandaNexTuple<List<Message>, List<Message>>
        {
            public SectionMessages()
                : base(new List<Message>(), new List<Message>())
            {
            }

            public List<Message> ErrorList
            {
                get { return Item1; }
            }

            public List<Message> WarningList
            {
                get { return Item2; }
            }

            public int TotalCount
            {
                get { return ErrorList.Count + WarningList.Count; }
            }
        }

        private class SectionComparer : IComparer<string>
        {
            /// <summary>
            /// Example: the codes "ZZZ", "" and "TITLE" sort as "TITLE", "", "ZZZ", because known
            /// codes rank by array position and any known code comes before an unknown one. The
            /// ordinal fallback is case-sensitive, but section codes arrive already upper-cased.
            /// </summary>
            public int Compare(string x, string y)
            {
                if(KnownFssSectionCodes.Contains(x) && KnownFssSectionCodes.Contains(y))
                {
                    return Array.IndexOf(KnownFssSectionCodes, x).CompareTo(Array.IndexOf(KnownFssSectionCodes, y));
                }
                if(!KnownFssSectionCodes.Contains(x) && !KnownFssSectionCodes.Contains(y))
                {
                    return string.Compare(x, y, StringComparison.Ordinal);
                }
                return KnownFssSectionCodes.Contains(x) ? -1 : 1;
            }
        }

        public static readonly string[] KnownFssSectionCodes = {"TITLE", "F4INF1", "F4INFO", "F4DECODE", CommonSectionCode};
        /// <summary>
        /// Lowercase names of the ErrorLevel values, matched against the lowered message levels in
        /// LoadSectionsData.
        /// </summary>
        public static readonly string ErrorLevelFatal = ErrorLevel.Fatal.ToString().ToLower();
        public static readonly string ErrorLevelError = ErrorLevel.Error.ToString().ToLower();
        public static readonly string ErrorLevelWarning = ErrorLevel.Warning.ToString().ToLower();
    }

    /// <summary>
    /// One section entry of the serialized result; when built by LoadSectionsData, ErrorCount and
    /// WarningCount equal the lengths of Errors and Warnings.
    /// </summary>
    public class FssCheckDocumentResultSection
    {
        [XmlElement("code")]
        public string Code { get; set; }

        [XmlElement("name")]
        public string Name { get; set; }

        [XmlElement("errorCount")]
        public int ErrorCount { get; set; }

        [XmlElement("warningCount")]
        public int WarningCount { get; set; }

        [XmlArray("errors")]
        [XmlArrayItem("error")]
        public string[] Errors { get; set; }

        [XmlArray("warnings")]
        [XmlArrayItem("warning")]
        public string[] Warnings { get; set; }
    }
}
