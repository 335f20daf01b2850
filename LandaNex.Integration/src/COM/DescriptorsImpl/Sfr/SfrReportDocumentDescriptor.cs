/*
 * Exposes an SFR report document to COM, adding the file name, SFR registration number and form
 * name to the base document fields.
 */
using System;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Sfr;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Sfr
{
    [ComVisible(true)]
    [Guid("6f959984-f757-4834-a407-fb5ca5c10300")]
    [ClassInterface(ClassInterfaceType.None)]
    public class SfrReportDocumentDescriptor : DocumentDescriptor, ISfrReportDocumentDescriptor
    {
        /// <summary>
        /// The base constructor runs with the source before the null check below.
        /// </summary>
        private SfrReportDocumentDescriptor(Integration.Descriptors.Sfr.ISfrReportDocumentDescriptor source) : base(source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            FileName = source.FileName;
            SfrRegistrationNumber = source.SfrRegistrationNumber;
            FormName = source.FormName;
        }

        /// <summary>
        /// These getter-only properties can be assigned only in the constructor.
        /// </summary>
        public string FileName { get; }

        public string SfrRegistrationNumber { get; }

        public string FormName { get; }

        /// <summary>
        /// Used by SfrDocumentDescriptorFactory when the source implements
        /// ISfrReportDocumentDescriptor.
        /// </summary>
        internal static SfrReportDocumentDescriptor Create(Integration.Descriptors.Sfr.ISfrReportDocumentDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, s => new SfrReportDocumentDescriptor(s));
        }
    }
}
