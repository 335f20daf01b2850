/*
 * User control that shows a clickable help icon with a tooltip. Clicking the icon, or calling
 * ShowHelp, opens the page named by HelpLink in the default browser through the ShowHelpTopic
 * extension. The tooltip text can be read and replaced through ToolTip.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using TelnoVik.GARLENOR.LandaNex.Tools.Browsers;
using TelnoVik.GARLENOR.LandaNex.Tools.Properties;

namespace TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls
{
    public class HelpRunner : UserControl
    {
        public HelpRunner()
        {
            InitializeComponent();
        }

        public void ShowHelp()
        {
            this.ShowHelpTopic(HelpLink, new DefaultBrowser());
        }

        public string HelpLink { get; set; }

        /// <summary>
        /// toolTip is created in InitializeComponent; the null checks make reads return null and
        /// writes do nothing if it is absent.
        /// </summary>
        public string ToolTip
        {
            get
            {
                if (toolTip == null)
                    return null;
                return toolTip.GetToolTip(pictureBox);
            }
            set
            {
                if (toolTip != null)
                    toolTip.SetToolTip(pictureBox, value);
            }
        }

        private void pictureBox_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        /// <summary>
        /// components owns the tooltip, so disposing it here releases the tooltip with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The picture box auto-sizes to its icon, and the control grows and shrinks to fit it, so
        /// the control takes the size of the image.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.pictureBox = new PictureBox();
            this.toolTip = new ToolTip(this.components);
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            this.pictureBox.Cursor = Cursors.Hand;
            this.pictureBox.Image = Resources.GreenQuestion;
            this.pictureBox.Location = new System.Drawing.Point(0, 0);
            this.pictureBox.Margin = new Padding(0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(11, 11);
            this.pictureBox.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            this.toolTip.SetToolTip(this.pictureBox, "Помощь в заполнении поля");
            this.pictureBox.Click += new EventHandler(this.pictureBox_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.pictureBox);
            this.Name = "HelpRunner";
            this.Size = new System.Drawing.Size(11, 11);
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private IContainer components;
        private PictureBox pictureBox;
        private ToolTip toolTip;
    }
}
