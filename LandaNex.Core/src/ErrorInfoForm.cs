/*
 * Shows an exception or error text in a modal dialog. The dialog has a short message, an optional
 * help link and a technical details pane that can be collapsed. The static ShowException overloads
 * unwrap the exception and collect its message, details, help link and server name. They then call
 * the private ShowDialog, which appends environment info and builds the form. The form opens
 * collapsed on its first Load, and the details button toggles between ShowDetails and HideDetails.
 * Those two methods resize the window and swap its size limits, so the window's height always
 * matches whether the pane is visible.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Browsers;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls;
using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls;
using TelnoVik.GARLENOR.ReportsSender.Gui;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class ErrorInfoForm : Form
    {
        /// <summary>
        /// Builds the layout: a two-column table whose first column takes the spare width and whose
        /// second holds the Close and details buttons. The title and details box span both columns.
        /// button1 is also the CancelButton, so Escape closes the dialog with an OK result.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new TelnoVik.GARLENOR.LandaNex.Core.Gui.ButtonAutoClick();
            this.titleLabel = new System.Windows.Forms.Label();
            this.messageTextBox = new TelnoVik.GARLENOR.LandaNex.Core.Gui.RichTextBoxCustom();
            this.infoTextBox = new TelnoVik.GARLENOR.LandaNex.Core.Gui.RichTextBoxCustom();
            this.detailsButton = new System.Windows.Forms.Button();
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.helpLinkLabel = new System.Windows.Forms.LinkLabel();
            this.buttonsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mainTableLayoutPanel.SuspendLayout();
            this.buttonsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();

            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button1.Location = new System.Drawing.Point(8, 0);
            this.button1.Margin = new System.Windows.Forms.Padding(8, 0, 5, 5);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(125, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "Закрыть";
            this.button1.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // titleLabel
            // 
            this.titleLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.titleLabel.AutoSize = true;
            this.mainTableLayoutPanel.SetColumnSpan(this.titleLabel, 2);
            this.titleLabel.Location = new System.Drawing.Point(5, 5);
            this.titleLabel.Margin = new System.Windows.Forms.Padding(0);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(574, 13);
            this.titleLabel.TabIndex = 1;
            this.titleLabel.Text = "Во время выполнения произошла следующая необработанная ошибка:";
            // 
            // messageTextBox
            // 
            this.messageTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.messageTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.messageTextBox.HideSelection = false;
            this.messageTextBox.Location = new System.Drawing.Point(6, 20);
            this.messageTextBox.Margin = new System.Windows.Forms.Padding(0, 1, 1, 5);
            this.messageTextBox.MinimumSize = new System.Drawing.Size(0, 80);
            this.messageTextBox.Name = "messageTextBox";
            this.messageTextBox.ReadOnly = true;
            this.messageTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.messageTextBox.Size = new System.Drawing.Size(433, 80);
            this.messageTextBox.TabIndex = 2;
            this.messageTextBox.Text = "";
            this.messageTextBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.messageTextBox_LinkClicked);
            // 
            // infoTextBox
            // 
            this.infoTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mainTableLayoutPanel.SetColumnSpan(this.infoTextBox, 2);
            this.infoTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.infoTextBox.ForeColor = System.Drawing.SystemColors.GrayText;
            this.infoTextBox.HideSelection = false;
            this.infoTextBox.Location = new System.Drawing.Point(6, 122);
            this.infoTextBox.Margin = new System.Windows.Forms.Padding(0, 2, 0, 0);
            this.infoTextBox.MinimumSize = new System.Drawing.Size(0, 300);
            this.infoTextBox.Name = "infoTextBox";
            this.infoTextBox.ReadOnly = true;
            this.infoTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.infoTextBox.Size = new System.Drawing.Size(572, 433);
            this.infoTextBox.TabIndex = 3;
            this.infoTextBox.Text = "Техническая информация";
            this.infoTextBox.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.messageTextBox_LinkClicked);
            this.infoTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.infoTextBox_KeyDown);
            // 
            // detailsButton
            // 
            this.detailsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.detailsButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.detailsButton.Location = new System.Drawing.Point(8, 33);
            this.detailsButton.Margin = new System.Windows.Forms.Padding(8, 5, 5, 0);
            this.detailsButton.Name = "detailsButton";
            this.detailsButton.Size = new System.Drawing.Size(125, 23);
            this.detailsButton.TabIndex = 5;
            this.detailsButton.Text = "Тех. информация >>";
            this.detailsButton.Click += new System.EventHandler(this.detailsButton_Click);
            // 
            // mainTableLayoutPanel
            // 
            this.mainTableLayoutPanel.ColumnCount = 2;
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.mainTableLayoutPanel.Controls.Add(this.titleLabel, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.messageTextBox, 0, 1);
            this.mainTableLayoutPanel.Controls.Add(this.helpLinkLabel, 0, 2);
            this.mainTableLayoutPanel.Controls.Add(this.infoTextBox, 0, 3);
            this.mainTableLayoutPanel.Controls.Add(this.buttonsTableLayoutPanel, 1, 1);
            this.mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mainTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            this.mainTableLayoutPanel.Padding = new System.Windows.Forms.Padding(5);
            this.mainTableLayoutPanel.RowCount = 4;
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.mainTableLayoutPanel.Size = new System.Drawing.Size(584, 561);
            this.mainTableLayoutPanel.TabIndex = 8;
            // 
            // helpLinkLabel
            // 
            this.helpLinkLabel.AutoSize = true;
            this.helpLinkLabel.Location = new System.Drawing.Point(5, 106);
            this.helpLinkLabel.Margin = new System.Windows.Forms.Padding(0);
            this.helpLinkLabel.Name = "helpLinkLabel";
            this.helpLinkLabel.Size = new System.Drawing.Size(186, 13);
            this.helpLinkLabel.TabIndex = 9;
            this.helpLinkLabel.TabStop = true;
            this.helpLinkLabel.Text = "Инструкция по устранению ошибки";
            this.helpLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.helpLinkLabel_LinkClicked);
            // 
            // buttonsTableLayoutPanel
            // 
            this.buttonsTableLayoutPanel.AutoSize = true;
            this.buttonsTableLayoutPanel.ColumnCount = 1;
            this.buttonsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.buttonsTableLayoutPanel.Controls.Add(this.button1, 0, 0);
            this.buttonsTableLayoutPanel.Controls.Add(this.detailsButton, 0, 1);
            this.buttonsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonsTableLayoutPanel.Location = new System.Drawing.Point(441, 18);
            this.buttonsTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.buttonsTableLayoutPanel.Name = "buttonsTableLayoutPanel";
            this.buttonsTableLayoutPanel.RowCount = 2;
            this.buttonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.buttonsTableLayoutPanel.Size = new System.Drawing.Size(138, 88);
            this.buttonsTableLayoutPanel.TabIndex = 8;
            // 
            // ErrorInfoForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.button1;
            this.ClientSize = new System.Drawing.Size(584, 561);
            this.Controls.Add(this.mainTableLayoutPanel);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ErrorInfoForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Информация об ошибке";
            this.Resize += new System.EventHandler(this.ErrorInfoForm_Resize);
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.mainTableLayoutPanel.PerformLayout();
            this.buttonsTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private ErrorInfoForm(string title,
                              string message,
                              string info,
                              int pendingCloseClick,
                              [CanBeNull] string helpLink)
        {
            // Runs before InitializeComponent and before the readonly click count is stored, since
            // neither depends on the designed controls.
            FormsHelper.SetIconFromMainForm(this);
            this.pendingCloseClick = pendingCloseClick;
            InitializeComponent();
            // The texts are set after InitializeComponent because the designer assigns its own
            // default texts to these controls, which would otherwise overwrite them.
            titleLabel.Text = title;
            InitHelpLink(helpLink);
            messageTextBox.Text = message;
            infoTextBox.Text = info;
            Load += ErrorInfoForm_Load;
            TopLevel = true;

            // Serves both the link-click handlers and the help link. It is assigned before the
            // form can be shown, so no handler sees it null.
            browser = new DefaultBrowser();
        }

        public static void ShowException(Exception exception)
        {
            ShowException("Ошибка:", exception, null);
        }

        public static void ShowException(string title,
                                         [NotNull] Exception exception,
                                         [CanBeNull] IWin32Window parentForm)
        {
            ShowException(title, exception, parentForm, 0);
        }

        public static void ShowException(string title,
                                         [NotNull] Exception exception,
                                         [CanBeNull] IWin32Window parentForm,
                                         int pendingCloseClick)
        {
            // Message and details come from the unwrapped exception, while the extra top message,
            // help link and server name are read from the outer exception passed in.
            Exception actualException = GetActualException(exception);
            string message = actualException.Message;
            string exceptionDetails = actualException.ToString();
            message = TextHelper.AppendLine(message, exception.FindParam<string>(AdditionExceptionParams.AdditionTopMessage));
            string helpLink = exception.HelpLink;
            string serverName = exception.FindParam<string>(AdditionExceptionParams.ServerName).ToStringSafely();
            // With no explicit owner, the dialog attaches to the active form or the last open one;
            // it may still be null.
            parentForm = parentForm ?? FindActiveWindow();
            ShowDialog(title, parentForm, pendingCloseClick, message, exceptionDetails, serverName, helpLink);
        }

        public static void ShowDialog(string title, IWin32Window parentForm, string message, string exceptionDetails, string helpLink)
        {
            ShowDialog(title, parentForm, 0, message, exceptionDetails, null, helpLink);
        }

        private static void ShowDialog(
            string title,
            IWin32Window parentForm,
            int pendingCloseClick,
            string message,
            string exceptionDetails,
            [CanBeNull] string serverName,
            string helpLink)
        {
            var environmentInfo = new UserEnvironment().GetEnvironmentInfo();
            // The details pane gets the exception text, a blank line and the environment info,
            // plus a server line only when a server name was supplied.
            exceptionDetails = exceptionDetails + "\n\n" + environmentInfo;
            if(serverName != null)
                exceptionDetails = exceptionDetails + "\n" + "Сервер: " + serverName;
            // With another form open, the dialog is shown modally over the owner and disposed
            // afterwards. With none, it becomes the application's main form through
            // Application.Run and is centred on the screen.
            if(Application.OpenForms.Count > 0)
            {
                using(var form = new ErrorInfoForm(title, message, exceptionDetails, pendingCloseClick, helpLink))
                    form.ShowDialog(parentForm);
            }
            else
            {
                Application.Run(new ErrorInfoForm(title, message, exceptionDetails, pendingCloseClick, helpLink)
                    {
                        StartPosition = FormStartPosition.CenterScreen
                    }
                    );
            }
        }

        private void InitHelpLink([CanBeNull] string helpLink)
        {
            // A null or empty link hides the label; otherwise the whole label text becomes one
            // link whose data is the URL.
            if(string.IsNullOrEmpty(helpLink))
            {
                helpLinkLabel.Visible = false;
                return;
            }
            helpLinkLabel.Links.Add(0, helpLinkLabel.Text.Length, helpLink);
        }

        private static Exception GetActualException([NotNull] Exception exception)
        {
            Exception exc = exception;
            // Skips each ContainerException wrapper by following InnerException and returns the
            // first exception of another type. If the chain ends in wrappers only, the exception
            // passed in is returned.
            while(exc != null)
            {
                if(exc is RoboContainer.Core.ContainerException)
                    exc = exc.InnerException;
                else
                    return exc;
            }
            return exception;
        }

        [CanBeNull]
        private static IWin32Window FindActiveWindow()
        {
            return Form.ActiveForm ?? (Application.OpenForms.Cast<Form>().LastOrDefault());
        }

        private void ErrorInfoForm_Load(object sender, EventArgs e)
        {
            // Load can fire more than once; the flag keeps the collapse and the pending click to
            // the first time.
            if(onLoaded)
                return;
            onLoaded = true;
            // The details box starts visible from the designer, so collapsing here shrinks the
            // window by that row's height.
            HideDetails();
            // Only a positive count hands the Close button to the automatic clicker; zero, the
            // default of every public overload, leaves the dialog waiting for the user.
            if(pendingCloseClick > 0)
            {
                var formButtonClicker = new Gui.FormButtonClicker(this);
                var buttonClicker = formButtonClicker.CreateButtonClicker(button1);
                buttonClicker.PerformPendingClick(pendingCloseClick);
            }
        }

        private void detailsButton_Click(object sender, EventArgs e)
        {
            if(showingDetails)
                HideDetails();
            else
                ShowDetails();
        }

        private void ShowDetails()
        {
            // Limits are cleared first because the collapsed state fixes MaximumSize height;
            // without clearing, the taller Height would be clamped back.
            ResetFormSizeLimits();
            detailsButton.Text = "<< Тех. информация";
            infoTextBox.Visible = true;
            showingDetails = true;
            // Expanded, the current height becomes the minimum and there is no maximum, so the
            // user can enlarge or maximise the window.
            Height += mainTableLayoutPanel.GetRowHeight(infoTextBox);
            MinimumSize = new System.Drawing.Size(minimumWidth, Height);
            MaximumSize = new System.Drawing.Size();
            MaximizeBox = true;
        }

        private void HideDetails()
        {
            // A maximised window is first restored at its current bounds, so the height reduction
            // below starts from the size on screen.
            if(WindowState == FormWindowState.Maximized)
                ChangeStateToNormal();
            ResetFormSizeLimits();
            detailsButton.Text = "Тех. информация >>";
            infoTextBox.Visible = false;
            showingDetails = false;
            Height -= mainTableLayoutPanel.GetRowHeight(infoTextBox);
            MinimumSize = new System.Drawing.Size(minimumWidth, Height);
            // Collapsed, the height is pinned by equal minimum and maximum, and only the width can
            // change, from 600 upward.
            MaximumSize = new System.Drawing.Size(int.MaxValue, Height);
            MaximizeBox = false;
        }

        private void ChangeStateToNormal()
        {
            // Bounds are saved before leaving the maximised state and reapplied after, because
            // restoring would otherwise jump back to the earlier normal bounds.
            var width = Width;
            var height = Height;
            var location = Location;
            WindowState = FormWindowState.Normal;
            Width = width;
            Height = height;
            Location = location;
        }

        private void ResetFormSizeLimits()
        {
            MinimumSize = new System.Drawing.Size();
            MaximumSize = new System.Drawing.Size();
        }

        private void infoTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A selects all the details text, so it can be copied in full.
            if(e.Control && e.KeyCode == Keys.A)
            {
                ((RichTextBox)sender).SelectAll();
            }
        }

        private void messageTextBox_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            // Both text boxes share this handler; any detected link is passed to the browser.
            browser.TryOpen(e.LinkText);
        }

        private void helpLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var url = e.Link.LinkData as string;
            this.ShowHelpTopic(url, browser);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void ErrorInfoForm_Resize(object sender, EventArgs e)
        {
            // Repaints the form and all its children on every resize.
            Invalidate(true);
        }

        public const string UnhandledErrorTitle = "Во время выполнения произошла следующая необработанная ошибка";

        private LinkLabel helpLinkLabel;
        private TableLayoutPanel mainTableLayoutPanel;
        private TableLayoutPanel buttonsTableLayoutPanel;
        private Gui.ButtonAutoClick button1;
        private Label titleLabel;
        private Gui.RichTextBoxCustom messageTextBox;
        private Gui.RichTextBoxCustom infoTextBox;
        private Button detailsButton;
        private bool onLoaded;
        private readonly int pendingCloseClick;
        private bool showingDetails;
        /// <summary>
        /// Minimum width in both the collapsed and the expanded state.
        /// </summary>
        private const int minimumWidth = 600;
        private readonly IBrowser browser;
    }
}
