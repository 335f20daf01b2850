/*
 * Defines the report circulation, which adds typed access to its confirmation and notification
 * documents on top of the shared FNS report base. Both getters use FindDocument<T>, so they return
 * null when the document is absent and throw when there are two. GetConfirmation is the strict
 * variant that throws when there is no confirmation. The class also keeps a cryptography type
 * string and exposes the report transaction and document type tables for use within the assembly.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.Report;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport
{
    public class MNSReportDC : FnsReportDC, IMNSReportDC
    { 
        /// <summary>
        /// Read once from DCTypes.Report and shared by all instances and by the report documents in
        /// this assembly.
        /// </summary>
        internal static readonly ReportTransactionTypes TransactionTypes = DCTypes.Report.TransactionTypes;
        internal static readonly ReportDocumentTypes DocumentTypes = DCTypes.Report.DocumentTypes;
        public static readonly Field InspectionField = new Field(typeof(MNSReportDC), "Inspection", typeof(Inspection));

        /// <summary>
        /// Starts as an empty string rather than null, so readers get an empty value until it is
        /// set.
        /// </summary>
        private string cryptographyType = string.Empty;

        public MNSReportDC(Guid id, DateTime createTime)
            : base(id, createTime)
        {
        }

        [OnlyForNHibernate]
        private MNSReportDC()
        {
        }

        public Confirmation Confirmation
        {
            get { return FindDocument<Confirmation>(); }
        }

        /// <summary>
        /// Unlike the Confirmation property, this throws DocumentNotFoundException when no
        /// confirmation exists.
        /// </summary>
        public Confirmation GetConfirmation()
        {
            return GetDocument<Confirmation>();
        }

        public FnsGprNotification Notification
        {
            get { return FindDocument<FnsGprNotification>(); }
        }

        internal string CryptographyType
        {
            get { return cryptographyType; }
            set { cryptographyType = value; }
        }
    }
}
