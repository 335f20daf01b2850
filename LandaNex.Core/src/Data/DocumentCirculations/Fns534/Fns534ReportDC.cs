/*
 * A report circulation that exposes each document kind of its exchange as a property, computed on
 * every read by a search over its documents. Most properties use FindLatestDocument, so a repeated
 * kind yields its latest document. Warrant and DateConfirmation use FindDocument, and
 * DeliveryNotifications returns all notices ordered by time. A new circulation starts in status
 * New.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

// ReSharper disable VirtualMemberCallInConstructor

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534
{
    public class Fns534ReportDC : FnsReportDC, IFns534ReportDC
    {
        public Fns534ReportDC(Guid id, DateTime createTime)
            : base(id, createTime)
        {
            Fns534Status = Fns534ReportDCStatus.New;
        }

        /// <summary>
        /// NHibernate needs a parameterless constructor to create instances when loading them. This
        /// one leaves the status to the stored data.
        /// </summary>
        [OnlyForNHibernate]
        private Fns534ReportDC()
        {
        }

        // ReSharper restore VirtualMemberCallInConstructor

        public override IProviderProtocol ProviderProtocol => this.FindLatestDocument<ProviderProtocol>();

        public IWarrantDocument Warrant => this.FindDocument<WarrantDocument>();

        public IProviderProtocol WarrantProviderProtocol => this.FindLatestDocument<WarrantProviderProtocolDocument>();

        public DateConfirmationDocument DateConfirmation => this.FindDocument<DateConfirmationDocument>();

        public AcceptanceResultPositiveDocument AcceptanceResultPositive => this.FindLatestDocument<AcceptanceResultPositiveDocument>();

        public AcceptanceResultNegativeDocument AcceptanceResultNegative => this.FindLatestDocument<AcceptanceResultNegativeDocument>();

        public ProcessingResultPositiveDocument ProcessingResultPositive => this.FindLatestDocument<ProcessingResultPositiveDocument>();

        public ProcessingResultNegativeDocument ProcessingResultNegative => this.FindLatestDocument<ProcessingResultNegativeDocument>();

        public ErrorMessageDocument ErrorMessage => this.FindLatestDocument<ErrorMessageDocument>();

        /// <summary>
        /// The one list-valued property here, holding every delivery notice ordered by time rather
        /// than a single document.
        /// </summary>
        public List<DeliveryNotificationDocument> DeliveryNotifications => this.FindDocumentsTimeOrdered<DeliveryNotificationDocument>();

        /// <summary>
        /// Describes the Inspection member of this type, with value type Inspection, so code built
        /// on these Field descriptors can refer to it by name.
        /// </summary>
        public static readonly Field InspectionField = new Field(typeof(Fns534ReportDC), "Inspection", typeof(Inspection));
    }
}
