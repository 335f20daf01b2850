/*
 * A protocol document of an ION circulation whose content type is supplied by the caller rather
 * than fixed. Its file name comes from FnsIonFileNameProvider built over this document, and its
 * display type is a constant text.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    public class FnsIonProtocolDocument : DocumentWithAssignedContentType, IFnsIonProtocolDocument
    {
        public FnsIonProtocolDocument([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, ContentType contentType, DateTime creationTime)
            : base(dc, documentContent, contentType, creationTime, null)
        {
        }

        [OnlyForNHibernate]
        private FnsIonProtocolDocument(): base()
        {
        }

        protected override string GetSpecificFileName()
        {
            return new FnsIonFileNameProvider(this).GetFilename();
        }
        
        public override string UserType
        {
            get { return "Протокол входного контроля"; }
        }
    }
}
