/*
 * Maps documents of an FnsIon circulation to its statuses and document groups for the
 * DCStatusCalculator base class, with a Response status once a response document is present.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    public class FnsIon534DCStatusCalculator : DCStatusCalculator<FnsIonDCStatus>
    {
        public FnsIon534DCStatusCalculator()
            : base(new FnsIon534StatusMap())
        {
        }

        private class FnsIon534StatusMap : DocumentAndStatusMap<FnsIonDCStatus>
        {
            public FnsIon534StatusMap()
            {
                // An error message sets DeliveredFailed and shares the date confirmation's group.
                Add<ErrorMessageDocument>(FnsIonDCStatus.DeliveredFailed, DocumentGroups.DateConfirmation);
                Add<DateConfirmationDocument>(FnsIonDCStatus.Sent, DocumentGroups.DateConfirmation);
                // Delivered is tied to a delivery notification for the FnsIonRequestDocument.
                AddNotificationFor<FnsIonRequestDocument>(FnsIonDCStatus.Delivered, DocumentGroups.MainDocumentDeliveryNotification);
                Add<AcceptanceResultPositiveDocument>(FnsIonDCStatus.Accepted, DocumentGroups.AcceptanceResults);
                Add<AcceptanceResultNegativeDocument>(FnsIonDCStatus.AcceptanceFailed, DocumentGroups.AcceptanceResults);
                // The response document has its own Response group, separate from the acceptance
                // results group.
                Add<FnsIonResponseDocument>(FnsIonDCStatus.Response, DocumentGroups.Response);
            }
        }
    }
}
