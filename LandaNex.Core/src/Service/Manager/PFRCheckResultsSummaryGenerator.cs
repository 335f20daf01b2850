/*
 * Builds a readable summary of a set of check documents: the latest check time, an overall status
 * worked out from the error and warning counts, a per-bunch listing of each document's counts, and
 * the names of the documents that need attention. GetLocalCheckDCResults is the single entry
 * point: it finds the date and status, then GetLocalCheckResultText assembles the text. That
 * method calls DescribeBunches, which groups documents by parent, orders the groups through
 * SortByBunches and formats each document with GetPfrCheckDocumentSummary. The document list
 * passed to the constructor is read on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.Sorting;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class PFRCheckResultsSummaryGenerator
    {
        private readonly List<ICheckDocument> checkDocuments;
        private readonly IPfrLinksGenerator pfrLinksGenerator;
        private readonly PfrBunchesSorter pfrBunchesSorter;

        public PFRCheckResultsSummaryGenerator(List<ICheckDocument> checkDocuments)
        {
            this.checkDocuments = checkDocuments;
            // The link generator is resolved once here and used only when a correction link is
            // added for Warning or Error results.
            pfrLinksGenerator = KEContainer.Instance.Get<IPfrLinksGenerator>();
            pfrBunchesSorter = new PfrBunchesSorter();
        }

        public string GetLocalCheckDCResults([CanBeNull] PFRReportLoginInfo pfrReportLoginInfo)
        {
            // Max would throw on an empty list, so the date stays null there and the date line is
            // skipped later.
            var date = checkDocuments.Count == 0 ? null : (DateTime?)checkDocuments.Max(doc => doc.CheckDateTime);
            var status = GetLocalCheckStatus();
            return GetLocalCheckResultText(status, date, pfrReportLoginInfo);
        }

        private CheckDCStatus GetLocalCheckStatus()
        {
            return GetLocalCheckStatus(checkDocuments.Count, checkDocuments.GetErrors(), checkDocuments.GetWarnings());
        }

        /// <summary>
        /// The order of checks decides precedence: an empty list gives Nothing, a missing count
        /// gives Unknown, and errors outrank warnings. For example, errors 1 and warnings 3 give
        /// Error, and errors 0 and warnings 3 give Warning.
        /// </summary>
        private static CheckDCStatus GetLocalCheckStatus(int checkDocumentsCount, int? errors, int? warnings)
        {
            if(checkDocumentsCount == 0)
                return CheckDCStatus.Nothing;
            if(!errors.HasValue || !warnings.HasValue)
                return CheckDCStatus.Unknown;
            if(errors > 0)
                return CheckDCStatus.Error;
            if(warnings > 0)
                return CheckDCStatus.Warning;
            return CheckDCStatus.OK;
        }

        private string GetLocalCheckResultText(CheckDCStatus status, DateTime? checkDateTime, [CanBeNull] PFRReportLoginInfo pfrReportLoginInfo)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Результат предварительной проверки сведений ПФР.");
            sb.AppendLine();
            if(checkDateTime != null)
            {
                sb.Append("Дата проверки: " + checkDateTime.Value.ToString("dd.MM.yyyy HH:mm:ss") + ".");
                sb.AppendLine();
            }
            // Nothing and Unknown print no result line. The correction link is added only for
            // Warning or Error, and only when login info was supplied.
            switch(status)
            {
            case CheckDCStatus.Nothing:
            case CheckDCStatus.Unknown:
                break;
            default:
                sb.Append("Результат проверки: " + status.GetEnumDescription() + ".");
                sb.AppendLine();
                if(status == CheckDCStatus.Warning || status == CheckDCStatus.Error)
                {
                    if(pfrReportLoginInfo != null)
                        sb.AppendLine("Исправить сведения можно в <a href=\"" + pfrLinksGenerator.GetReportCorrectionLink(pfrReportLoginInfo) + "\">системе «Сфера-Отчет ПФ»</a>.");
                }
                break;
            }

            // The bunch listing is written in every case; an empty list yields a count of 0.
            DescribeBunches(sb, checkDocuments);

            if(!checkDocuments.IsEmpty())
            {
                var notOKDocumentsName = new List<string>();
                foreach(var doc in checkDocuments)
                    if(!doc.IsOK())
                        notOKDocumentsName.Add("\"" + doc.Description + "\"");
                if(notOKDocumentsName.Count > 0)
                {
                    // Duplicate descriptions are joined once, but the singular or plural ending is
                    // chosen from the count before duplicates are removed.
                    var documentsName = string.Join(", ", notOKDocumentsName.Distinct().ToArray());
                    sb.AppendLine();
                    sb.Append("Подробности смотрите в документ" + (notOKDocumentsName.Count > 1 ? "ах" : "е") + " " + documentsName + ".");
                }
            }
            // Trim drops the trailing line breaks left by the last AppendLine.
            return sb.ToString().Trim();
        }

        private void DescribeBunches(StringBuilder sb, IEnumerable<ICheckDocument> pfrCheckDocuments)
        {
            // Documents are grouped by their parent cast to IPFRBunchDocument. Documents with a
            // null parent share one null-key group, which is listed without a header line.
            var byBunches = new List<IGrouping<IPFRBunchDocument, ICheckDocument>>(pfrCheckDocuments.GroupBy(doc => (IPFRBunchDocument)doc.ParentDocument));
            // The count covers every group, including the null-key group.
            sb.Append($"Проверено пачек: {byBunches.Count()}.");
            sb.AppendLine();
            sb.AppendLine();
            byBunches.Sort(SortByBunches);
            foreach(var bunch in byBunches)
            {
                if(bunch.Key != null)
                {
                    sb.Append(bunch.Key.Description + ":");
                    sb.AppendLine();
                }
                foreach(var doc in bunch)
                {
                    sb.Append(" " + doc.Description + ": " + GetPfrCheckDocumentSummary(doc) + ".");
                    sb.AppendLine();
                }
            }
        }

        /// <summary>
        /// Returns one of three forms. If either count is null, it returns the unknown-format text.
        /// If both are zero, it returns the clean text. Otherwise it lists only the non-zero
        /// counts, so errors 2 and warnings 0 give just the errors part.
        /// </summary>
        private string GetPfrCheckDocumentSummary(ICheckDocument checkDocument)
        {
            if(checkDocument.Errors == null || checkDocument.Warnings == null)
                return "неизвестный формат протокола CheckXML";
            if(checkDocument.Errors == 0 && checkDocument.Warnings == 0)
                return "без ошибок и предупреждений";
            var parts = new List<string>();
            if(checkDocument.Errors > 0)
                parts.Add(string.Format("ошибок - {0}", checkDocument.Errors));
            if(checkDocument.Warnings > 0)
                parts.Add(string.Format("предупреждений - {0}", checkDocument.Warnings));
            return string.Join(", ", parts.ToArray());
        }

        /// <summary>
        /// Groups whose key is null or not a PFRBunchDocument sort before all others. Two such
        /// groups count as equal, and real bunches are ordered by PfrBunchesSorter.
        /// </summary>
        private int SortByBunches(IGrouping<IPFRBunchDocument, ICheckDocument> a, IGrouping<IPFRBunchDocument, ICheckDocument> b)
        {
            var left = a.Key as PFRBunchDocument;
            var right = b.Key as PFRBunchDocument;
            if(left == null && right == null)
                return 0;
            if(left == null)
                return -1;
            if(right == null)
                return 1;
            return pfrBunchesSorter.Compare(left, right);
        }
    }
}
