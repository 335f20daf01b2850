/*
 * Shows the state of a long-running operation as one row: an icon, a status text and an optional
 * link. Each SetXxxState method first calls Reset, which clears the text, link, icon, tooltip and
 * every LinkClicked subscriber. It then fills in the icon and text for that state and, where there
 * is an action, subscribes it so that a click on the link runs it. SetText and SetCancelLinkText
 * can be called from any thread, while the state methods run on the caller's thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.ReportsSender.Gui
{
    public class ContinuousProcessPanel : UserControl, IContinuousProcessControl
    {
        public ContinuousProcessPanel()
        {
            InitializeComponent();
        }

        public event EventHandler LinkClicked;

        /// <summary>
        /// With a null onCancelAction the link text stays empty after Reset, so no link is shown
        /// and clicks do nothing.
        /// </summary>
        public void SetRunningState(string text, [CanBeNull] Action onCancelAction)
        {
            Reset();
            Image = Images.animated.AnimatedImagesAccessor.GreenLoading;
            Text = text;
            if(onCancelAction != null)
            {
                LinkText = "Прервать";
                LinkClicked += (o, args) => onCancelAction();
            }
        }

        public void SetCompletedState(string text)
        {
            Reset();
            Image = Images.ReportsSenderImagesAccessor.Successful.Small;
            Text = text;
            LinkText = "";
        }

        public void SetCanceledState()
        {
            Reset();
        }

        public void SetErrorState(string text, Exception exception)
        {
            SetErrorState(text, () => LandaNex.Core.ErrorInfoForm.ShowException(text, exception, ParentForm));
            // The tooltip is set after the private overload runs, because its Reset would clear
            // it; a null exception leaves no tooltip.
            toolTip.SetToolTip(linkLabel, exception == null ? null : exception.Message);
        }

        private void SetErrorState(string text, Action showException)
        {
            Reset();
            Image = Images.ReportsSenderImagesAccessor.Warning.Small;
            Text = text;
            LinkText = "Подробнее";
            LinkClicked += (o, args) => showException();
        }

        public void SetText(string text)
        {
            // Marshals the call to the control's UI thread, where the same method runs again and
            // takes the else branch.
            if(InvokeRequired)
            {
                Invoke(new SetPanelTextCallback(SetText), new object[] {text});
            }
            else
                Text = text;
        }

        public void SetCancelLinkText(string text)
        {
            if(InvokeRequired)
            {
                Invoke(new SetPanelTextCallback(SetCancelLinkText), new object[] {text});
            }
            else
                LinkText = text;
        }

        [Browsable(true)]
        public override string Text
        {
            get { return textLabel.Text; }
            set { textLabel.Text = value; }
        }

        [Browsable(true)]
        public string LinkText
        {
            get { return linkLabel.Text; }
            set { linkLabel.Text = value; }
        }

        [Browsable(true)]
        public Image Image
        {
            get { return pictureBox.Image; }
            set
            {
                // The picture box takes the image's own size; null shrinks it to 0 by 0, so the
                // auto-sized first column collapses and the text moves left.
                pictureBox.Size = value == null ? new Size(0, 0) : value.Size;
                pictureBox.Image = value;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            Reset();
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Forwards the click with this panel as sender; with no subscriber, as after Reset in
            // a state without a link, nothing happens.
            if(LinkClicked != null)
                LinkClicked(this, e);
        }

        private void Reset()
        {
            Text = LinkText = "";
            Image = null;
            toolTip.SetToolTip(linkLabel, null);
            // Dropping all subscribers keeps an action from a previous state from running on a
            // click in the next one; it also removes handlers attached from outside.
            LinkClicked = null;
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.tableLayoutPanel = new TableLayoutPanel();
            this.pictureBox = new PictureBox();
            this.textLabel = new Label();
            this.linkLabel = new LinkLabel();
            this.toolTip = new ToolTip(this.components);
            this.tableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            this.tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Controls.Add(this.pictureBox, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.textLabel, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.linkLabel, 2, 0);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 1;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel.Size = new Size(491, 22);
            this.tableLayoutPanel.TabIndex = 0;
            // 
            // pictureBox
            // 
            this.pictureBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.pictureBox.Location = new Point(0, 3);
            this.pictureBox.Margin = new Padding(0, 3, 3, 3);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(16, 16);
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            // 
            // textLabel
            // 
            this.textLabel.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.textLabel.AutoSize = true;
            this.textLabel.Location = new Point(19, 4);
            this.textLabel.Margin = new Padding(0);
            this.textLabel.Name = "textLabel";
            this.textLabel.Size = new Size(60, 13);
            this.textLabel.TabIndex = 0;
            this.textLabel.Text = "Проверка.";
            this.textLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // linkLabel
            // 
            this.linkLabel.Anchor = AnchorStyles.Left;
            this.linkLabel.AutoSize = true;
            this.linkLabel.Location = new Point(79, 4);
            this.linkLabel.Margin = new Padding(0);
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.Size = new Size(31, 13);
            this.linkLabel.TabIndex = 1;
            this.linkLabel.TabStop = true;
            this.linkLabel.Text = "Стоп";
            this.linkLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // ContinuousProcessPanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ContinuousProcessPanel";
            this.Size = new Size(491, 22);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            ((ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel;
        private PictureBox pictureBox;
        private Label textLabel;
        private LinkLabel linkLabel;
        private ToolTip toolTip;

        private delegate void SetPanelTextCallback(string text);
    }
}
