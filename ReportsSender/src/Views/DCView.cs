/*
 * Displays the documents of the IDC announced by a parent IDCDataProvider as a tree, and rebuilds
 * that tree when the provider reports changes, rebuilds or removals. Rebuild looks the IDC up
 * through dcCommonCore, adds unreceived documents from badDcCore, and asks the presentation
 * registered for the IDC's DCType to create the nodes. The last selected node is remembered per
 * DCType, so a rebuild can reselect a matching node. GetRepresentation turns the selected node and
 * its descendants into the representation that a double-click opens as a temporary file.
 * Initialize must run before any rebuild or mouse hint, because both use the injected factory and
 * cores.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.ProcessWrapper;
using TelnoVik.GARLENOR.ReportsSender.Data;
using TelnoVik.GARLENOR.ReportsSender.Gui;
using TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations;
using TelnoVik.GARLENOR.ReportsSender.Presentation;

namespace TelnoVik.GARLENOR.ReportsSender.Views
{
    public class DCView : UserControl, IGUIRepresentationProvider, IDocumentSelectable, IEventSubscriber<DCRemovedEvent>
    {
        /// <summary>
        /// The IDC currently shown; it is reset to null at the start of every rebuild, and nodes
        /// exist only while it is set.
        /// </summary>
        [CanBeNull]
        private IDC lastDC;
        [CanBeNull]
        private IDCDataProvider parentDataProvider;
        private static readonly GUIRepresentationsFactory guiRepresentationsFactory = new GUIRepresentationsFactory();
        private ToolTip toolTip;
        private readonly IImageCollectionExtended imageCollection;
        [NotNull]
        private IDCPresentationFactory presentationFactory;
        [NotNull]
        private IDCCommonCore dcCommonCore;
        [NotNull]
        private IBadDCCore badDcCore;
        /// <summary>
        /// Set only by GetRepresentation and cleared by Rebuild, so a double-click right after a
        /// rebuild does nothing until a representation is requested again.
        /// </summary>
        private IDocumentGuiRepresentation currentGuiRepresentation;
        private readonly TreeNodeNavigator nodeNavigator;

        public DCView()
        {
            // Double-buffered user painting reduces flicker while the tree is redrawn.
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            // Must follow InitializeComponent, which creates treeView and imageList.
            nodeNavigator = new TreeNodeNavigator(treeView);
            imageCollection = new ImageCollectionExtended(imageList);
        }

        /// <summary>
        /// The empty default handler lets Rebuild invoke the event without a null check;
        /// subscribers receive null when the tree was cleared.
        /// </summary>
        public event Action<IDC> OnDCPainted = d => { };

        public void SelectDocument(Guid documentId)
        {
            // Only nodes tagged with an IDocument can match; an unknown id leaves the selection
            // unchanged.
            var treeNode = nodeNavigator.FindFirstNode(n => (n.Tag is IDocument) && ((IDocument)n.Tag).Id == documentId);
            if(treeNode != null)
                treeView.SelectedNode = treeNode;
        }

        /// <summary>
        /// Goes through the same path as a provider removal, so the tree is cleared only when the
        /// removed IDC is the one on display.
        /// </summary>
        void IEventSubscriber<DCRemovedEvent>.OnEvent(DCRemovedEvent anEvent)
        {
            var descriptor = DCViewDescriptorFactory.Create(anEvent.DC);
            ParentDataProviderRemoved(new[]{descriptor});
        }

        /// <summary>
        /// Per DCType, the stage number and text of the last selected node. For example, selecting
        /// "Act" under stage 2 stores (2, "Act"), which SelectLastNode tries first after the next
        /// rebuild of an IDC of that type.
        /// </summary>
        private readonly Dictionary<DCType, LandaNexTuple<int, string>> selectedNodes = new Dictionary<DCType, LandaNexTuple<int, string>>();

        /// <summary>
        /// Raised on every selection change, and directly by Rebuild when the tree ends up empty.
        /// </summary>
        public event Action Rebuilded;

        public IDocumentGuiRepresentation GetRepresentation()
        {
            var treeNode = treeView.SelectedNode;
            var nodeObject = treeNode == null ? null : treeNode.Tag;
            // Lists all descendants of the selected node, depth first, each with its tree Level;
            // the list is null rather than empty when nothing is selected.
            var descriptions = treeNode == null
                ? null
                : GetNodesRecursive(treeNode.Nodes)
                    .Select(node => new DescribedNodeObject(node.Tag, node.Text, node.Level))
                    .ToList();
            return currentGuiRepresentation = guiRepresentationsFactory.CreateRepresentation(nodeObject, descriptions);
        }

        public void Initialize([NotNull] IDCPresentationFactory dcPresentationFactory, [NotNull] IDCCommonCore dcCommonCore, [NotNull] IBadDCCore badDcCore)
        {
            presentationFactory = dcPresentationFactory;
            this.dcCommonCore = dcCommonCore;
            this.badDcCore = badDcCore;
        }

        public IDCDataProvider ParentDataProvider
        {
            get { return parentDataProvider; }
            set
            {
                // The reference check stops a repeated assignment from subscribing twice; the old
                // provider is released before the new one is stored.
                if(!ReferenceEquals(value, parentDataProvider))
                {
                    Unsubscribe();
                    parentDataProvider = value;
                    Subscribe();
                }
            }
        }

        internal void ParentDataProviderRemoved(IList<IDCViewDescriptor> dcs)
        {
            var idcViewDescriptor = FindDCForView(dcs);
            // Only the first descriptor is compared. Rebuild with a null descriptor clears the
            // tree.
            if(lastDC != null && idcViewDescriptor != null && idcViewDescriptor.Id == lastDC.Id)
                Rebuild(null, (DCChangeInfo)int.MaxValue);
        }

        /// <summary>
        /// Pre-order walk. For children A(A1) and B, it yields A, A1, B.
        /// </summary>
        private IEnumerable<TreeNode> GetNodesRecursive(TreeNodeCollection treeNodes)
        {
            foreach(TreeNode node in treeNodes)
            {
                yield return node;
                foreach(var child in GetNodesRecursive(node.Nodes))
                    yield return child;
            }
        }

        private void FireRebuilded()
        {
            if(Rebuilded != null) Rebuilded();
        }

        private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only a left double-click acts, and only when the representation allows opening.
            if(e.Button != MouseButtons.Left || currentGuiRepresentation == null || !currentGuiRepresentation.CanOpen)
                return;
            try
            {
                var documentViewInfo = currentGuiRepresentation.GetDocumentViewInfo();
                // The file name gets an extension that matches the content type; an empty name
                // cancels the open.
                var filename = currentGuiRepresentation.FilenameInfo.GetSaveFilename(documentViewInfo.ContentType.FindExtension());
                if(string.IsNullOrEmpty(filename))
                    return;
                // Any failure in getting the content, naming the file or opening it is shown in an
                // error dialog owned by this control.
                CommandShellWrapper.OpenTemporaryFile(filename, documentViewInfo.Save);
            }
            catch(Exception ex)
            {
                ErrorInfoForm.ShowException("Ошибка при открытии файла", ex, this);
            }
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Remembered only while an IDC is shown and the node has text, keyed by DCType so that
            // IDCs of the same type share the remembered position.
            if(lastDC != null && e.Node != null && !string.IsNullOrEmpty(e.Node.Text))
                selectedNodes[lastDC.DCType] = new LandaNexTuple<int, string>(GetStageNumber(e.Node), e.Node.Text);
            FireRebuilded();
        }

        private void treeView_KeyDown(object sender, KeyEventArgs e)
        {
            // Forwards the tree's key events as this control's own, so handlers attached to DCView
            // see keys pressed inside the tree.
            OnKeyDown(e);
        }

        private DCViewPresentation GetDCViewPresentation()
        {
            // Callers reach this only while nodes exist, and nodes exist only after a rebuild that
            // set lastDC.
            if(lastDC == null)
                throw new ArgumentNullException("lastDC");
            return presentationFactory.Get(lastDC.DCType).DcViewPresentation;
        }

        private void treeView_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        private void treeView_MouseMove(object sender, MouseEventArgs e)
        {
            var node = treeView.GetNodeAt(e.X, e.Y);
            var tip = string.Empty;
            if(node != null)
                tip = GetDCViewPresentation().GetHint(node);
            // The tooltip is reassigned only when the hint text changes, not on every mouse move.
            if(toolTip.GetToolTip(treeView) != tip)
                toolTip.SetToolTip(treeView, tip);
        }

        private void treeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            // Stage nodes never collapse, and no node collapses when the plus/minus glyphs are
            // hidden.
            if(e.Node != null)
                if(e.Node.Tag is StageInfo || !treeView.ShowPlusMinus)
                    e.Cancel = true;
        }

        private void Unsubscribe()
        {
            if(parentDataProvider == null) return;
            parentDataProvider.DCsChanged -= ParentDataProviderDCsChanged;
            parentDataProvider.Rebuilded -= ParentDataProviderRebuilded;
            parentDataProvider.DCsRemoved -= ParentDataProviderRemoved;
        }

        private void Subscribe()
        {
            if(parentDataProvider == null) return;
            parentDataProvider.DCsChanged += ParentDataProviderDCsChanged;
            parentDataProvider.Rebuilded += ParentDataProviderRebuilded;
            parentDataProvider.DCsRemoved += ParentDataProviderRemoved;
        }

        /// <summary>
        /// Changes for another IDC are ignored, and so are changes arriving while nothing is shown;
        /// only a provider rebuild can fill an empty view.
        /// </summary>
        private void ParentDataProviderDCsChanged(IList<IDCViewDescriptor> dcs, DCChangeInfo dcChangeInfo)
        {
            var idcViewDescriptor = FindDCForView(dcs);
            if(idcViewDescriptor == null) return;
            if(lastDC != null && idcViewDescriptor.Id == lastDC.Id)
                Rebuild(idcViewDescriptor, dcChangeInfo);
        }

        private void ParentDataProviderRebuilded(IList<IDCViewDescriptor> dcs)
        {
            // Forces a full rebuild; an empty list yields a null descriptor, which clears the
            // tree.
            Rebuild(FindDCForView(dcs), (DCChangeInfo)int.MaxValue);
        }

        private static IDCViewDescriptor FindDCForView(IEnumerable<IDCViewDescriptor> dcs)
        {
            // Takes the first descriptor only, or null for an empty list.
            return dcs.FirstOrDefault();
        }

        private void Rebuild([CanBeNull] IDCViewDescriptor descriptor, DCChangeInfo dcChangeInfo)
        {
            // A change without the Documents flag leaves the tree as it is.
            if(!((dcChangeInfo).HasFlag(DCChangeInfo.Documents)))
                return;
            // Cleared first, so a failed lookup leaves an empty view with no stale IDC.
            lastDC = null;
            currentGuiRepresentation = null;
            // Redrawing is suspended during the rebuild; finally ensures EndUpdate runs even if
            // the presentation throws.
            treeView.BeginUpdate();
            try
            {
                treeView.Nodes.Clear();
                if(descriptor != null)
                {
                    lastDC = dcCommonCore.FindDC(descriptor.Id);
                    if(lastDC != null)
                    {
                        // Runs before the nodes are built so that unreceived documents, added to
                        // lastDC itself, appear in the tree.
                        AppendUnreceivedDocuments(descriptor);
                        var dcViewPresentation = GetDCViewPresentation();
                        dcViewPresentation.Init(treeView);
                        var nodes = dcViewPresentation.CreateNodes(imageCollection, lastDC);
                        treeView.Nodes.AddRange(nodes);
                    }
                }
                // Root lines appear only when there is more than one top-level node.
                treeView.ShowRootLines = treeView.GetNodeCount(false) > 1;
            }
            finally
            {
                treeView.EndUpdate();
            }
            // Selecting a node raises AfterSelect, which fires Rebuilded; an empty tree has
            // nothing to select, so Rebuilded is fired directly. If SelectLastNode finds no node,
            // neither happens.
            if(lastDC != null) SelectLastNode();
            else FireRebuilded();
            OnDCPainted(lastDC);
        }

        private void AppendUnreceivedDocuments(IDCViewDescriptor descriptor)
        {
            var badDCInfo = badDcCore.FindByDCid(descriptor.Id);
            if(badDCInfo == null) return;

            // Each bad transaction info becomes one UnreceivedDocument.
            badDCInfo.BadTransactionInfos.ForEach(info =>
                                                      {
                                                          var unreceivedDocument = new UnreceivedDocument(lastDC, info);
                                                          lastDC.AddDocument(unreceivedDocument);
                                                      });
        }

        /// <summary>
        /// Tries, in order: the last node with the remembered stage and text, then the last node of
        /// that stage, then the last document node. With no remembered entry for the DCType, only
        /// the last rule applies.
        /// </summary>
        private void SelectLastNode()
        {
            if(lastDC == null)
                throw new ArgumentNullException("lastDC");
            LandaNexTuple<int, string> selectedNodeInfo;
            selectedNodes.TryGetValue(lastDC.DCType, out selectedNodeInfo);
            TreeNode lastNode;
            if(selectedNodeInfo == null)
                lastNode = nodeNavigator.FindLastNode(node => node.Tag is IDocument);
            else
                lastNode = nodeNavigator.FindLastNode(node => GetStageNumber(node) == selectedNodeInfo.Item1 && node.Text == selectedNodeInfo.Item2)
                           ?? nodeNavigator.FindLastNode(node => GetStageNumber(node) == selectedNodeInfo.Item1)
                           ?? nodeNavigator.FindLastNode(node => node.Tag is IDocument);
            if(lastNode != null)
                treeView.SelectedNode = lastNode;
        }


        /// <summary>
        /// Reads the stage from the node's own StageInfo tag or its parent's. Deeper nodes and
        /// nodes outside any stage give 0, so they match a remembered stage 0.
        /// </summary>
        private static int GetStageNumber(TreeNode node)
        {
            if(node == null)
                return 0;
            StageInfo info = null;
            if(node.Tag is StageInfo)
                info = (StageInfo)node.Tag;
            else if(node.Parent != null && node.Parent.Tag is StageInfo)
                info = (StageInfo)node.Parent.Tag;
            if(info != null)
                return info.StageNumber;
            return 0;
        }

        #region Windows Form Designer generated code

        private TreeView treeView;
        private ImageList imageList;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Disposing components also disposes imageList and toolTip, which were created inside that
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if(disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            treeView = new TreeViewWithoutFlickering();
            imageList = new ImageList(components);
            toolTip = new ToolTip(components);
            SuspendLayout();
            // 
            // treeView
            // 
            treeView.BorderStyle = BorderStyle.FixedSingle;
            treeView.Dock = DockStyle.Fill;
            treeView.HideSelection = false;
            treeView.ImageIndex = 0;
            treeView.ImageList = imageList;
            treeView.ItemHeight = 20;
            treeView.Location = new Point(0, 0);
            treeView.Name = "treeView";
            treeView.SelectedImageIndex = 0;
            treeView.Size = new Size(393, 520);
            treeView.TabIndex = 0;
            treeView.AfterSelect += treeView_AfterSelect;
            treeView.NodeMouseDoubleClick += treeView_NodeMouseDoubleClick;
            treeView.KeyDown += treeView_KeyDown;
            treeView.KeyUp += treeView_KeyUp;
            treeView.MouseMove += treeView_MouseMove;
            treeView.BeforeCollapse += treeView_BeforeCollapse;
            // 
            // imageList
            // 
            imageList.ColorDepth = ColorDepth.Depth32Bit;
            imageList.ImageSize = new Size(16, 16);
            imageList.TransparentColor = Color.Transparent;
            // 
            // DCView
            // 
            Controls.Add(treeView);
            Name = "DCView";
            Size = new Size(393, 520);
            ResumeLayout(false);
        }

        #endregion
    }
}
