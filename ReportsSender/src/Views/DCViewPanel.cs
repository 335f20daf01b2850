/*
 * Hosts a banner above a split pane, with the document tree (DCView) on the left and the document
 * view on the right, and wires these parts together. Initialize builds the representation actions
 * provider, makes dcView the source of documentView's representations, and sends each dcView
 * repaint to the banner. Provider assignments and DCRemovedEvent notifications are passed on to
 * dcView. Ctrl+S and Ctrl+O are sent to the actions provider, and the banner's colour is copied to
 * the panel and re-raised.
 */
using System.Drawing;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Receiving;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Notification.Events.DC;
using TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors;
using TelnoVik.GARLENOR.LandaNex.Tools.EventsNotifier;
using TelnoVik.GARLENOR.ReportsSender.Applications.Configurator;
using TelnoVik.GARLENOR.ReportsSender.Data;
using TelnoVik.GARLENOR.ReportsSender.Gui;
using TelnoVik.GARLENOR.ReportsSender.Presentation;
using TelnoVik.GARLENOR.ReportsSender.Print;
using TelnoVik.GARLENOR.ReportsSender.Views.DCList;

namespace TelnoVik.GARLENOR.ReportsSender.Views
{
    public class DCViewPanel : UserControl, IEventSubscriber<DCRemovedEvent>
    {
        [CanBeNull]
        private IDCDataProvider parentDataProvider;
        private IDocumentRepresentationActionsProvider representationActionsProvider;

        public DCViewPanel()
        {
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
        }

        /// <summary>
        /// dcView clears its tree only if the removed IDC is the one it shows.
        /// </summary>
        void IEventSubscriber<DCRemovedEvent>.OnEvent(DCRemovedEvent anEvent)
        {
            var descriptor = DCViewDescriptorFactory.Create(anEvent.DC);
            dcView.ParentDataProviderRemoved(new[]{descriptor});
        }

        /// <summary>
        /// Raised after the layout panel has taken the banner's background colour.
        /// </summary>
        public event ControlColorEventHandler BannerColorChanged;

        /// <summary>
        /// Must run before shortcut keys are handled, because ProcessCmdKey uses
        /// representationActionsProvider, which is null until then.
        /// </summary>
        internal void Initialize(DCListView anDCListView, [NotNull] LeftPanelControl anLeftPanelControl, [NotNull] IDCPresentationFactory anPresentationFactory, [NotNull] ReportSenderCore reportSenderCore, [NotNull] IDCCommonCore dcCommonCore, [NotNull] IBadDCCore badDcCore, IConfiguratorRunner configuratorRunner, [NotNull] IDocumentsPrinter documentsPrinter, [NotNull] IBadDCsMetricsSender badDCsMetricsSender)
        {
            representationActionsProvider = new DocumentRepresentationActionsProvider(reportSenderCore, documentsPrinter, dcView, this, configuratorRunner, badDCsMetricsSender);
            bannerView.Initialize(anDCListView, anLeftPanelControl, anPresentationFactory);
            dcView.Initialize(anPresentationFactory, dcCommonCore, badDcCore);
            // documentView reads the selected tree node's representation from dcView, so dcView's
            // own Initialize comes first.
            documentView.GuiRepresentationProvider = dcView;
            documentView.Initialize(representationActionsProvider);
            // The banner is refreshed after every dcView rebuild and receives null when the tree
            // is cleared.
            dcView.OnDCPainted += bannerView.OnDCPainted;
        }

        /// <summary>
        /// Write-only. dcView itself releases the old provider and subscribes to the new one.
        /// </summary>
        public IDCDataProvider ParentDataProvider
        {
            set
            {
                if(!ReferenceEquals(parentDataProvider, value))
                {
                    parentDataProvider = value;
                    dcView.ParentDataProvider = parentDataProvider;
                }
            }
        }

        public int DocumentTreeViewWidth
        {
            // The tree pane's width is the splitter distance; the designer sets minimums of 100
            // for the tree pane and 260 for the document pane.
            get { return dcViewSplitContainer.SplitterDistance; }
            set { dcViewSplitContainer.SplitterDistance = value; }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch(keyData)
            {
            // After Save or Open runs, the key still goes to the base handling.
            case Keys.S | Keys.Control:
                representationActionsProvider.SaveDocument(documentView.CurrentGuiRepresentation);
                break;
            case Keys.O | Keys.Control:
                representationActionsProvider.OpenDocument(documentView.CurrentGuiRepresentation);
                break;
            case Keys.A | Keys.Control:
            case Keys.C | Keys.Control:
                // Returning false leaves Ctrl+A and Ctrl+C unhandled here, so the focused document
                // view receives them itself.
                if(documentView.IsDocumentViewFocused())
                    return false;
                break;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void BannerView_ColorChanged(object sender, ControlColorEventArgs e)
        {
            dcViewLayoutPanel.BackColor = e.BackColor;
            if(BannerColorChanged != null) BannerColorChanged(sender, e);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel dcViewLayoutPanel;
        private BannerView bannerView;
        private SplitContainer dcViewSplitContainer;
        private DCView dcView;
        private DocumentView documentView;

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
            dcViewLayoutPanel = new TableLayoutPanel();
            bannerView = new BannerView();
            dcViewSplitContainer = new SplitContainer();
            dcView = new DCView();
            documentView = new DocumentView();
            dcViewLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dcViewSplitContainer).BeginInit();
            dcViewSplitContainer.Panel1.SuspendLayout();
            dcViewSplitContainer.Panel2.SuspendLayout();
            dcViewSplitContainer.SuspendLayout();
            SuspendLayout();
            // 
            // dcViewLayoutPanel
            // 
            dcViewLayoutPanel.ColumnCount = 1;
            dcViewLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            dcViewLayoutPanel.Controls.Add(bannerView, 0, 0);
            dcViewLayoutPanel.Controls.Add(dcViewSplitContainer, 0, 1);
            dcViewLayoutPanel.Dock = DockStyle.Fill;
            dcViewLayoutPanel.Location = new Point(0, 0);
            dcViewLayoutPanel.Margin = new Padding(0);
            dcViewLayoutPanel.Name = "dcViewLayoutPanel";
            dcViewLayoutPanel.RowCount = 2;
            dcViewLayoutPanel.RowStyles.Add(new RowStyle());
            dcViewLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            dcViewLayoutPanel.Size = new Size(487, 315);
            dcViewLayoutPanel.TabIndex = 0;
            // 
            // bannerView
            // 
            bannerView.AutoScroll = true;
            bannerView.AutoSize = true;
            bannerView.Dock = DockStyle.Fill;
            bannerView.Location = new Point(0, 0);
            bannerView.Margin = new Padding(0);
            bannerView.Name = "bannerView";
            bannerView.Padding = new Padding(0, 3, 0, 0);
            bannerView.Size = new Size(487, 42);
            bannerView.TabIndex = 1;
            bannerView.ColorChanged += BannerView_ColorChanged;
            // 
            // dcViewSplitContainer
            // 
            dcViewSplitContainer.Dock = DockStyle.Fill;
            dcViewSplitContainer.Location = new Point(0, 42);
            dcViewSplitContainer.Margin = new Padding(0);
            dcViewSplitContainer.Name = "dcViewSplitContainer";
            dcViewSplitContainer.Panel1.BackColor = SystemColors.Window;
            dcViewSplitContainer.Panel1.Controls.Add(dcView);
            dcViewSplitContainer.Panel1MinSize = 100;
            dcViewSplitContainer.Panel2.BackColor = SystemColors.Window;
            dcViewSplitContainer.Panel2.Controls.Add(documentView);
            dcViewSplitContainer.Panel2MinSize = 260;
            dcViewSplitContainer.Size = new Size(487, 273);
            dcViewSplitContainer.SplitterDistance = 200;
            dcViewSplitContainer.SplitterWidth = 3;
            dcViewSplitContainer.TabIndex = 3;
            // 
            // dcView
            // 
            dcView.Dock = DockStyle.Fill;
            dcView.Location = new Point(0, 0);
            dcView.Name = "dcView";
            dcView.ParentDataProvider = null;
            dcView.Size = new Size(200, 273);
            dcView.TabIndex = 2;
            // 
            // documentView
            // 
            documentView.BorderStyle = BorderStyle.FixedSingle;
            documentView.Dock = DockStyle.Fill;
            documentView.Location = new Point(0, 0);
            documentView.Name = "documentView";
            documentView.Size = new Size(284, 273);
            documentView.TabIndex = 4;
            // 
            // DCViewPanel
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(dcViewLayoutPanel);
            Name = "DCViewPanel";
            Size = new Size(487, 315);
            dcViewLayoutPanel.ResumeLayout(false);
            dcViewLayoutPanel.PerformLayout();
            dcViewSplitContainer.Panel1.ResumeLayout(false);
            dcViewSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)dcViewSplitContainer).EndInit();
            dcViewSplitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
