/*
 * Modal dialog that asks whether a certificate is loaded from a file or picked from a store. After
 * it closes, the caller reads the choice from SelectMethod; the store option is preselected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.Cryptography
{
    public class SelectPublicKeyDialog : Form
    {
        public SelectPublicKeyDialog()
        {
            InitializeComponent();
        }

        public PublicKeySelectMethod SelectMethod
        {
            // Throws if neither radio button is checked.
            get
            {
                if (fromFileRadioButton.Checked)
                    return PublicKeySelectMethod.FromFile;
                if(fromStoreRadioButton.Checked)
                    return PublicKeySelectMethod.FromStore;
                throw new Exception();
            }
        }

        private void InitializeComponent()
        {
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.fromStoreRadioButton = new System.Windows.Forms.RadioButton();
            this.fromFileRadioButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(136, 56);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(72, 24);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "ОК";
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(216, 56);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(72, 24);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Отмена";
            // 
            // fromStoreRadioButton
            // 
            this.fromStoreRadioButton.Checked = true;
            this.fromStoreRadioButton.Location = new System.Drawing.Point(8, 32);
            this.fromStoreRadioButton.Name = "fromStoreRadioButton";
            this.fromStoreRadioButton.Size = new System.Drawing.Size(280, 24);
            this.fromStoreRadioButton.TabIndex = 2;
            this.fromStoreRadioButton.TabStop = true;
            this.fromStoreRadioButton.Text = "Выбрать сертификат из хранилища";
            // 
            // fromFileRadioButton
            // 
            this.fromFileRadioButton.Location = new System.Drawing.Point(8, 8);
            this.fromFileRadioButton.Name = "fromFileRadioButton";
            this.fromFileRadioButton.Size = new System.Drawing.Size(280, 24);
            this.fromFileRadioButton.TabIndex = 3;
            this.fromFileRadioButton.Text = "Загрузить сертификат из файла";
            // 
            // SelectPublicKeyDialog
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(292, 85);
            this.Controls.Add(this.fromFileRadioButton);
            this.Controls.Add(this.fromStoreRadioButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectPublicKeyDialog";
            this.ShowInTaskbar = false;
            this.Text = "Способ выбора сертификата";
            this.ResumeLayout(false);
        }


        private Button okButton;
        private RadioButton fromStoreRadioButton;
        private RadioButton fromFileRadioButton;
        private Button cancelButton;
    }
}
