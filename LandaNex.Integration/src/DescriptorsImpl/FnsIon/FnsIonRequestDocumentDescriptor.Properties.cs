/*
 * Exposes the fields of the FnsIonRequestDocument behind the descriptor as read-only properties,
 * each read from Source on every access rather than stored. Two of them carry names other than the
 * source fields they read.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.FnsIon
{
    internal partial class FnsIonRequestDocumentDescriptor
    {
        public string FileName
        {
            get { return Source.FileName; }
        }

        /// <summary>
        /// The casing differs from the source's IfnsCode, but the value is the same.
        /// </summary>
        public string IFnsCode
        {
            get { return Source.IfnsCode; }
        }

        public string Inn
        {
            get { return Source.Inn; }
        }

        public string Kpp
        {
            get { return Source.Kpp; }
        }

        /// <summary>
        /// Reports the source's RequestDate under the name CreateDate.
        /// </summary>
        public DateTime CreateDate
        {
            get { return Source.RequestDate; }
        }

        public string FileId
        {
            get { return Source.FileId; }
        }

        public DateTime BeginPeriod
        {
            get { return Source.BeginPeriod; }
        }

        public DateTime EndPeriod
        {
            get { return Source.EndPeriod; }
        }

        public string OrganizationTitle
        {
            get { return Source.OrganizationTitle; }
        }

        public string ResponseFormat
        {
            get { return Source.ResponseFormat; }
        }

        public int ServiceId
        {
            get { return Source.ServiceId; }
        }

        public string ServiceDescription
        {
            get { return Source.ServiceDescription; }
        }

        /// <summary>
        /// Every property goes through this cast, so InnerDocument must be an FnsIonRequestDocument
        /// or each getter throws InvalidCastException.
        /// </summary>
        private FnsIonRequestDocument Source
        {
            get { return (FnsIonRequestDocument)InnerDocument; }
        }
    }
}
