/*
 * Describes a Fns534 report circulation by its status and by flags telling which notifications it
 * already has: confirmation, acceptance result, processing result and 2-NDFL acceptance result.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534
{
    using global::TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
    using global::TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

    public class Fns534ReportDCDescriptor : DCDescriptor
    {
        /// <summary>
        /// The id and the send-time flag go to the base descriptor; the remaining values are set
        /// only here, since their setters are private.
        /// </summary>
        public Fns534ReportDCDescriptor(
            System.Guid id,
            bool sendTimeIsNull,
            Fns534ReportDCStatus status,
            bool hasConfirmationNotification,
            bool hasAcceptanceResultNotification,
            bool hasProccessingResultNotification,
            bool hasAcceptanceResult2NdflNotification)
            : base(id, sendTimeIsNull)
        {
            this.Status = status;
            this.HasConfirmationNotification = hasConfirmationNotification;
            this.HasAcceptanceResultNotification = hasAcceptanceResultNotification;
            this.HasProccessingResultNotification = hasProccessingResultNotification;
            this.HasAcceptanceResult2NdflNotification = hasAcceptanceResult2NdflNotification;
        }

        public Fns534ReportDCStatus Status { get; private set; }

        public bool HasConfirmationNotification { get; private set; }

        public bool HasAcceptanceResultNotification { get; private set; }

        public bool HasProccessingResultNotification { get; private set; }

        public bool HasAcceptanceResult2NdflNotification { get; private set; }
    }
}
