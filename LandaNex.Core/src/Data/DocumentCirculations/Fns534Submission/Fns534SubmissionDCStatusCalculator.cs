/*
 * Maps documents of an FNS 534 submission circulation to its statuses and document groups for the
 * DCStatusCalculator base class.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission.Documents;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission
{
    public class Fns534SubmissionDCStatusCalculator : DCStatusCalculator<Fns534SubmissionDCStatus>
    {
        public Fns534SubmissionDCStatusCalculator()
            : base(new Fns534SubmissionStatusMap())
        {
        }

        private class Fns534SubmissionStatusMap : DocumentAndStatusMap<Fns534SubmissionDCStatus>
        {
            public Fns534SubmissionStatusMap()
            {
                Add<DateConfirmationDocument>(Fns534SubmissionDCStatus.Sent, DocumentGroups.DateConfirmation);
                // Delivered comes from a delivery notification for the Fns534SubmissionDocument.
                AddNotificationFor<Fns534SubmissionDocument>(Fns534SubmissionDCStatus.Delivered, DocumentGroups.MainDocumentDeliveryNotification);
                // Here an error message means DeliveryFailed.
                Add<ErrorMessageDocument>(Fns534SubmissionDCStatus.DeliveryFailed, DocumentGroups.DateConfirmation);
                // Here the acceptance result documents give Processed and ProcessingFailed in the
                // ProcessingResults group, while the report calculator maps the same types to
                // Accepted and AcceptanceFailed in AcceptanceResults; each map is private to its
                // calculator.
                Add<AcceptanceResultPositiveDocument>(Fns534SubmissionDCStatus.Processed, DocumentGroups.ProcessingResults);
                Add<AcceptanceResultNegativeDocument>(Fns534SubmissionDCStatus.ProcessingFailed, DocumentGroups.ProcessingResults);
            }
        }
    }
}
