using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents
{
    /// <summary>
    /// A submission document carrying the tax ids, the Gfv, the Knd and its reporting period.
    /// </summary>
    public interface IFns534SubmissionDocument : IInnKppProvider, IHasGfvDocument, IKndProvider
    {
        string FormName { get; }

        DateTime ReportingPeriodStart { get; }

        DateTime ReportingPeriodFinish { get; }

        string PrizVidDok { get; }

        string IfnsCode { get; }

        /// <summary>
        /// Полное наименование налогоплательщика, которое было туда подставлено при построении документа при отправке
        /// </summary>
        string TaxPayerFullName { get; set; }
    }
}
