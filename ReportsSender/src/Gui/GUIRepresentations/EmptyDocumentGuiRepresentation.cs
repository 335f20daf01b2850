/*
 * Placeholder representation for objects with no better match: every capability is false, and it
 * keeps nothing from the object it is given.
 */
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    [RepresentationFor(typeof(object), true)]
    public sealed class EmptyDocumentGuiRepresentation : IDocumentGuiRepresentation
    {
        /// <summary>
        /// The argument is ignored, so null is accepted.
        /// </summary>
        public EmptyDocumentGuiRepresentation([CanBeNull] object obj)
        {
        }

        public IDocumentViewInfo GetDocumentViewInfo()
        {
            // Built anew on each call rather than cached, with Unknown content and empty text.
            return new DocumentViewInfo(ContentType.Unknown, "", null);
        }

        public IAlternativeViewInfo GetAlternativeViewInfo()
        {
            return new AlternativeViewInfo("", "");
        }

        /// <summary>
        /// Never assigned, so it always holds the default DCType value.
        /// </summary>
        public DCType DCType { get; private set; }

        public bool CanDisplay => false;

        public bool CanOpen => false;

        public bool CanSave => false;

        public bool CanPrint => false;

        public IList<ISignature> Signatures => new List<ISignature>();

        public SaveFileDialogInfo SaveFileDialogInfo => null;

        public FilenameInfo FilenameInfo => null;
    }
}
