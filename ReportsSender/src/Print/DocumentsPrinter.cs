/*
 * Shows the print dialog and then prints page by page. The shared position advances by the number
 * of characters each page fits.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations;

namespace TelnoVik.GARLENOR.ReportsSender.Print
{
    /// <summary>
    /// Prints the print text page by page on the printer the user picks in the print dialog.
    /// </summary>
    public class DocumentsPrinter : IDocumentsPrinter
    {
        public void Print(IDocumentGuiRepresentation representation)
        {
            var viewInfo = representation.GetDocumentViewInfo();
            if(viewInfo == null)
                return;
            // A null print text prints as empty: one blank page.
            var text = viewInfo.GetPrintText() ?? "";
            using(var font = new Font(FontFamily.GenericMonospace, 9))
            using(var document = new PrintDocument())
            using(var dialog = new PrintDialog {Document = document, UseEXDialog = true})
            {
                if(dialog.ShowDialog() != DialogResult.OK)
                    return;
                var position = 0;
                // The position is captured by the handler and carries over from page to page.
                document.PrintPage += (sender, e) =>
                    {
                        int chars, lines;
                        // Measuring and drawing use the same font, area and format, so the count
                        // of characters that fit matches what is drawn. Example: 5000 characters
                        // of which 3000 fit give two pages.
                        e.Graphics.MeasureString(text.Substring(position), font, e.MarginBounds.Size, StringFormat.GenericTypographic, out chars, out lines);
                        e.Graphics.DrawString(text.Substring(position, chars), font, Brushes.Black, e.MarginBounds, StringFormat.GenericTypographic);
                        // Moving at least one character stops the pages from repeating when
                        // nothing fits.
                        position += Math.Max(chars, 1);
                        e.HasMorePages = position < text.Length;
                    };
                document.Print();
            }
        }
    }
}
