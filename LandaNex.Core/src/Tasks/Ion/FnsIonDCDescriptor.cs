/*
 * Descriptor for an ION document circulation that adds the circulation status and three flags to
 * the base id and send-time flag.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Ion
{
    public class FnsIonDCDescriptor : DCDescriptor
    {
        /// <summary>
        /// sendTimeIsNull and id go to the base descriptor, and the four ION-specific values are
        /// stored here.
        /// </summary>
        public FnsIonDCDescriptor(Guid id, bool sendTimeIsNull, FnsIonDCStatus status,
                                  bool hasConfirmationNotification,
                                  bool hasAcceptanceResultNotification, bool hasResponseNotification)
            : base(id, sendTimeIsNull)
        {
            Status = status;
            HasConfirmationNotification = hasConfirmationNotification;
            HasAcceptanceResultNotification = hasAcceptanceResultNotification;
            HasResponseNotification = hasResponseNotification;
        }

        /// <summary>
        /// These are assigned only in the constructor, so a descriptor keeps the values it was
        /// built with.
        /// </summary>
        public FnsIonDCStatus Status { get; private set; }
        public bool HasConfirmationNotification { get; private set; }
        public bool HasAcceptanceResultNotification { get; private set; }
        public bool HasResponseNotification { get; private set; }
    }
}
