/*
 * Init prepares the tree view, CreateNodes builds its nodes from a docflow, and GetHint reads back
 * the document that each node carries in its Tag. The visible documents are collected once, and
 * each level of the tree is found by searching that same list by parent Id.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.ReportsSender.Gui;
using TelnoVik.GARLENOR.ReportsSender.Images;

namespace TelnoVik.GARLENOR.ReportsSender.Presentation
{
    /// <summary>
    /// Shows the visible documents of a docflow as a tree: each document under the document it
    /// answers, in the docflow's order. A document that could not be received is marked with the
    /// warning picture.
    /// </summary>
    public class DCViewPresentation
    {
        public void Init([NotNull] TreeView treeView)
        {
            // Every node is expanded when it is built, so no plus or minus signs are needed.
            treeView.ShowPlusMinus = false;
        }

        [NotNull]
        public TreeNode[] CreateNodes([NotNull] IImageCollectionExtended imageCollection, [NotNull] IDC dc)
        {
            // The list keeps the docflow's order, so roots and children both appear in that order.
            var documents = dc.GetDocuments().Where(d => d.IsVisible).ToList();
            var ids = new HashSet<System.Guid>(documents.Select(d => d.Id));
            // A document whose parent is hidden becomes a root, so it still shows. Example: A has
            // no parent, B answers A, and C answers hidden H; the roots are A and C, and B sits
            // under A.
            return documents.Where(d => d.ParentDocument == null || !ids.Contains(d.ParentDocument.Id))
                            .Select(d => CreateNode(imageCollection, d, documents))
                            .ToArray();
        }

        [NotNull]
        public string GetHint([NotNull] TreeNode node)
        {
            // Only nodes built by CreateNode carry a document; any other node gets an empty hint.
            var document = node.Tag as IDocument;
            return document == null ? "" : document.Description;
        }

        private static TreeNode CreateNode(IImageCollectionExtended imageCollection, IDocument document, IList<IDocument> documents)
        {
            var imageIndex = document is UnreceivedDocument
                                 ? imageCollection.GetImageIndex("warning", ReportsSenderImagesAccessor.Warning.Small)
                                 : imageCollection.GetImageIndex("document", ReportsSenderImagesAccessor.Successful.Small);
            // SelectedImageIndex is set to the same index, so the picture stays the same when the
            // node is selected.
            var node = new TreeNode(document.UserType) {Tag = document, ImageIndex = imageIndex, SelectedImageIndex = imageIndex};
            // The whole visible list is searched for each node, so the work grows with the square
            // of the document count.
            foreach(var child in documents.Where(d => d.ParentDocument != null && d.ParentDocument.Id == document.Id))
                node.Nodes.Add(CreateNode(imageCollection, child, documents));
            node.Expand();
            return node;
        }
    }
}
