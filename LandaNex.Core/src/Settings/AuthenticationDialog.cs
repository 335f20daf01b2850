/*
 * Prompts for proxy credentials in a modal window and writes the user's edits back into the
 * caller's NetworkCredential. UpdateCredentials is the entry point: it runs the private ShowDialog
 * on the parent's UI thread. ShowDialog fills the inputs from the credential, shows the form, and
 * on OK splits the login text back into user name and domain. The caller receives a save flag and
 * a cancel flag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls.UserHelpingControls;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    /// <summary>
    /// Modal dialog that shows and edits proxy credentials in place.
    /// </summary>
    public class AuthenticationDialog : Form
    {
        private Button buttonCancell;
        private Button buttonOK;
        private CheckBox checkBoxSave;
        private Label labelCaption;
        private Label labelLogin;
        private Label labelPassword;
        private Panel panel1;
        private PictureBox pictureBox;
        private Splitter splitter1;
        private TextBox textBoxLogin;
        private TableLayoutPanel tableLayoutPanel1;
        private HelpRunner helpRunner1;
        private TextBox textBoxPassword;

        public AuthenticationDialog()
        {
            InitializeComponent();
            // InitializeComponent resets HelpLink to null, so the topic must be assigned after it.
            helpRunner1.HelpLink = HelpTopics.FAQ_ProxyAuthentication;
            SetTabStop();
        }

        /// <summary>
        /// Marshals onto the parent form's UI thread with Invoke; with no parent the dialog is
        /// shown on the calling thread.
        /// </summary>
        public static void UpdateCredentials(Form parentForm, NetworkCredential proxyCredential, out bool save, out bool cancel)
        {
            // Invoke blocks until ShowDialog finishes on the UI thread and returns the struct
            // boxed as object, hence the cast.
            var r = parentForm == null ? ShowDialog(parentForm, proxyCredential) : (AuthenticationResult)parentForm.Invoke(new Func<Form, NetworkCredential, AuthenticationResult>(ShowDialog), parentForm, proxyCredential);
            save = r.save;
            cancel = r.cancel;
        }

        /// <summary>
        /// Cancel stays true unless OK is pressed, and the credential is changed only on OK. Save
        /// always reflects the checkbox, even after cancelling.
        /// </summary>
        private static AuthenticationResult ShowDialog(Form parentForm, NetworkCredential proxyCredential)
        {
            var authForm = new AuthenticationDialog();
            authForm.SetCredentialsToUI(proxyCredential);
            // Only buttonOK yields OK, by click or Enter since it is the AcceptButton; Escape, the
            // Cancel button or closing the window leave cancel true.
            var dialogResult = authForm.ShowDialog(parentForm);
            // The checkbox starts checked, so save is true unless the user clears it.
            var result = new AuthenticationResult {cancel = true, save = authForm.checkBoxSave.Checked};
            if (dialogResult == DialogResult.OK)
            {
                // The caller's credential object itself is modified, so the caller sees the new
                // values through its own reference.
                authForm.UpdateCredentialsFromUI(proxyCredential);
                result.cancel = false;
            }
            return result;
        }

        private void SetCredentialsToUI(NetworkCredential proxyCredential)
        {
            // The domain and the user name are combined into a single login field and split again
            // on save.
            textBoxLogin.Text = DomainUserName.Join(proxyCredential.UserName, proxyCredential.Domain);
            textBoxPassword.Text = proxyCredential.Password;
        }

        private void UpdateCredentialsFromUI(NetworkCredential proxyCredential)
        {
            var usernameAndDomain = new DomainUserName(textBoxLogin.Text);
            proxyCredential.UserName = usernameAndDomain.UserName;
            // TextBox.Text is never null, so an empty box stores an empty password.
            proxyCredential.Password = textBoxPassword.Text;
            proxyCredential.Domain = usernameAndDomain.Domain;
        }

        private struct AuthenticationResult
        {
            internal bool cancel;
            internal bool save;
        }

        /// <summary>
        /// Labels and decorative panels are taken out of the tab order so that focus moves only
        /// between the inputs and the buttons.
        /// </summary>
        private void SetTabStop()
        {
            labelCaption.TabStop = false;
            labelLogin.TabStop = false;
            labelPassword.TabStop = false;
            panel1.TabStop = false;
            splitter1.TabStop = false;
        }

        /// <summary>
        /// Inputs, checkbox and buttons take TabIndex 0 to 4, giving the tab order. TopMost and
        /// CenterScreen keep the prompt visible even when no owner form is passed.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(AuthenticationDialog));
            this.textBoxLogin = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.buttonCancell = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.labelCaption = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.checkBoxSave = new System.Windows.Forms.CheckBox();
            this.labelLogin = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.helpRunner1 = new HelpRunner();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxLogin
            // 
            this.textBoxLogin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxLogin.Location = new System.Drawing.Point(62, 82);
            this.textBoxLogin.Name = "textBoxLogin";
            this.textBoxLogin.Size = new System.Drawing.Size(222, 20);
            this.textBoxLogin.TabIndex = 0;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonOK.Location = new System.Drawing.Point(136, 179);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 3;
            this.buttonOK.Text = "OK";
            // 
            // textBoxPassword
            // 
            this.textBoxPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPassword.Location = new System.Drawing.Point(62, 110);
            this.textBoxPassword.Name = "textBoxPassword";
            this.textBoxPassword.PasswordChar = '*';
            this.textBoxPassword.Size = new System.Drawing.Size(222, 20);
            this.textBoxPassword.TabIndex = 1;
            // 
            // labelPassword
            // 
            this.labelPassword.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelPassword.Location = new System.Drawing.Point(12, 114);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(48, 16);
            this.labelPassword.TabIndex = 7;
            this.labelPassword.Text = "Пароль";
            // 
            // buttonCancell
            // 
            this.buttonCancell.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancell.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancell.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancell.Location = new System.Drawing.Point(216, 179);
            this.buttonCancell.Name = "buttonCancell";
            this.buttonCancell.Size = new System.Drawing.Size(75, 23);
            this.buttonCancell.TabIndex = 4;
            this.buttonCancell.Text = "Отмена";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this.pictureBox);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(298, 58);
            this.panel1.TabIndex = 5;
            // 
            // pictureBox
            // 
            this.pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox.Image")));
            this.pictureBox.Location = new System.Drawing.Point(12, 12);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(40, 32);
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            // 
            // labelCaption
            // 
            this.labelCaption.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCaption.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelCaption.Location = new System.Drawing.Point(3, 0);
            this.labelCaption.MaximumSize = new System.Drawing.Size(240, 0);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(199, 31);
            this.labelCaption.TabIndex = 1;
            this.labelCaption.Text = "Укажите параметры авторизации на прокси-сервере";
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitter1.Location = new System.Drawing.Point(0, 58);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(298, 4);
            this.splitter1.TabIndex = 5;
            this.splitter1.TabStop = false;
            // 
            // checkBoxSave
            // 
            this.checkBoxSave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxSave.Checked = true;
            this.checkBoxSave.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSave.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxSave.Location = new System.Drawing.Point(62, 138);
            this.checkBoxSave.Name = "checkBoxSave";
            this.checkBoxSave.Size = new System.Drawing.Size(222, 16);
            this.checkBoxSave.TabIndex = 2;
            this.checkBoxSave.Text = "Сохранить";
            // 
            // labelLogin
            // 
            this.labelLogin.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelLogin.Location = new System.Drawing.Point(12, 86);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.Size = new System.Drawing.Size(48, 16);
            this.labelLogin.TabIndex = 6;
            this.labelLogin.Text = "Логин";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.labelCaption, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.helpRunner1, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(62, 13);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(222, 31);
            this.tableLayoutPanel1.TabIndex = 8;
            // 
            // helpRunner1
            // 
            this.helpRunner1.AutoSize = true;
            this.helpRunner1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.helpRunner1.HelpLink = null;
            this.helpRunner1.Location = new System.Drawing.Point(208, 3);
            this.helpRunner1.Name = "helpRunner1";
            this.helpRunner1.Size = new System.Drawing.Size(11, 11);
            this.helpRunner1.TabIndex = 2;
            // 
            // AuthenticationDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancell;
            this.ClientSize = new System.Drawing.Size(298, 211);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.checkBoxSave);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.buttonCancell);
            this.Controls.Add(this.textBoxPassword);
            this.Controls.Add(this.textBoxLogin);
            this.Controls.Add(this.labelPassword);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelLogin);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AuthenticationDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Авторизация";
            this.TopMost = true;
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
