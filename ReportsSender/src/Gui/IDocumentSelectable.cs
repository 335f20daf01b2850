/*
 * Lets a view be told to select the document with the given id.
 */
using System;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    public interface IDocumentSelectable
    {
        void SelectDocument(Guid documentId);
    }
}
