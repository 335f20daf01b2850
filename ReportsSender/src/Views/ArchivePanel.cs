/*
 * A user control showing one line of prompt text plus a search link inside a group box that fills
 * the control; callers attach to ButtonSearch to handle clicks.
 */
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Views
{
    public class ArchivePanel : UserControl
    {
        public ArchivePanel()
        {
            InitializeComponent();
        }

        public LinkLabel ButtonSearch
        {
            get { return linkLabelSearch; }
        }

        private void InitializeComponent()
        {
            this.groupBox = new System.Windows.Forms.GroupBox();
            this.panelText = new System.Windows.Forms.Panel();
            this.linkLabelSearch = new System.Windows.Forms.LinkLabel();
            this.label = new System.Windows.Forms.Label();
            this.groupBox.SuspendLayout();
            this.panelText.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox
            // 
            this.groupBox.Controls.Add(this.panelText);
            this.groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox.Location = new System.Drawing.Point(0, 0);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new System.Drawing.Size(512, 352);
            this.groupBox.TabIndex = 0;
            this.groupBox.TabStop = false;
            // 
            // panelText
            // 
            this.panelText.AutoSize = true;
            this.panelText.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelText.Controls.Add(this.linkLabelSearch);
            this.panelText.Controls.Add(this.label);
            this.panelText.Location = new System.Drawing.Point(32, 152);
            this.panelText.Name = "panelText";
            this.panelText.Size = new System.Drawing.Size(424, 21);
            this.panelText.TabIndex = 0;
            // 
            // linkLabelSearch
            // 
            this.linkLabelSearch.AutoSize = true;
            this.linkLabelSearch.Location = new System.Drawing.Point(365, 8);
            this.linkLabelSearch.Name = "linkLabelSearch";
            this.linkLabelSearch.Size = new System.Drawing.Size(56, 13);
            this.linkLabelSearch.TabIndex = 1;
            this.linkLabelSearch.TabStop = true;
            this.linkLabelSearch.Text = "Поиском.";
            // 
            // label
            // 
            this.label.AutoSize = true;
            this.label.Location = new System.Drawing.Point(0, 8);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(366, 13);
            this.label.TabIndex = 0;
            this.label.Text = "Для работы с документами, находящимися в Архиве, воспользуйтесь";
            // 
            // ArchivePanel
            // 
            this.Controls.Add(this.groupBox);
            this.Name = "ArchivePanel";
            this.Size = new System.Drawing.Size(512, 352);
            this.SizeChanged += new System.EventHandler(this.ArchivePanel_SizeChanged);
            this.groupBox.ResumeLayout(false);
            this.groupBox.PerformLayout();
            this.panelText.ResumeLayout(false);
            this.panelText.PerformLayout();
            this.ResumeLayout(false);
        }
        
        private void ArchivePanel_SizeChanged(object sender, System.EventArgs e)
        {
            // Places the panel's top edge at half the height and centers it horizontally; for
            // example, width 512 with panel width 424 gives x = 44.
            int h = this.Height / 2;
            int w = (this.Width - this.panelText.Width) / 2; 
            this.panelText.Location = new System.Drawing.Point(w, h);
        }

        private Panel panelText;
        private Label label;
        private LinkLabel linkLabelSearch;
        private GroupBox groupBox;
    }
}
