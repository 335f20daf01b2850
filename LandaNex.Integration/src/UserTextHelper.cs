/*
 * Extension methods that build a new GUI representation of a document on every call and ask it for
 * the display text or whether the document can be shown; both pass null as the second argument.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations;

namespace TelnoVik.GARLENOR.LandaNex.Integration
{
    internal static class UserTextHelper
    {
        [CanBeNull]
        public static string GetText([NotNull] this IDocument document)
        {
            return guiRepresentationsFactory.CreateRepresentation(document, null).GetDocumentViewInfo().GetDisplayText();
        }

        public static bool CanDisplay([NotNull] this IDocument document)
        {
            return guiRepresentationsFactory.CreateRepresentation(document, null).CanDisplay;
        }

        private static readonly GUIRepresentationsFactory guiRepresentationsFactory = new GUIRepresentationsFactory();
    }
}
