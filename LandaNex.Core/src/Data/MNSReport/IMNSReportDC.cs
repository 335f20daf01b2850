/*
 * Declares the MNS report docflow contract, the report document it carries, and a small record
 * pairing an Id with a content preview.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport
{
    public interface IMNSReportDC : IFnsReportDC
    {
        /// <summary>
        /// Unlike the CanBeNull Confirmation property below, this method is annotated never to
        /// return null.
        /// </summary>
        [NotNull]
        Confirmation GetConfirmation();

        [CanBeNull]
        Confirmation Confirmation { get; }

        [CanBeNull]
        FnsGprNotification Notification { get; }
    }

    public interface IReport : IInnKppProvider, IKndProvider, IHasGfvDocument, IDocument
    {
        [CanBeNull]
        string FullName { get; }

        System.DateTime ReportingPeriodStart { get; }

        System.DateTime ReportingPeriodFinish { get; }

        /// <summary>
        /// IdPol is the one string member here annotated NotNull; FullName, FormName, PrizVidDok
        /// and FormNameFromKnd may be null.
        /// </summary>
        [NotNull]
        string IdPol { get; }

        [CanBeNull]
        string FormName { get; }

        long ContentLength { get; }

        [CanBeNull]
        string PrizVidDok { get; }

        [CanBeNull]
        string FormNameFromKnd { get; }
    }

    public interface IReportContentPreview
    {
        System.Guid Id { get; }

        string Preview { get; }
    }
}
