/*
 * Dialog reporting certificates that were replaced by newer ones. The constructor builds the
 * controls, fills a hidden list with one row per old certificate, and shows a second warning label
 * only when asked. The "more" button toggles the list, and every change of visible content is
 * followed by SetSizes so the form fits the layout panel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager.CertificateUpdaters;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Certificate.Helpers;
using TelnoVik.GARLENOR.LandaNex.Tools.GUIControls;
using TelnoVik.GARLENOR.LandaNex.Core.Properties;

namespace TelnoVik.GARLENOR.LandaNex.Core.Gui {
    public class UpdatedCertificatesForm : Form {
        private readonly IEnumerable<IUpdatedCertificateInfo> certificateInfos;
        private IContainer components;
        private Label updateTextLabel;
        private Label jobWarningTextLabel;
        private Button moreButton;
        private Button okButton;
        private ListView certificateListView;
        private ColumnHeader certificateColumn;
        private ColumnHeader oldDateColumn;
        private ColumnHeader newDateColumn;
        private TableLayoutPanel panel;

        public UpdatedCertificatesForm(IEnumerable<IUpdatedCertificateInfo> certificateInfos, bool needJobWarning) {
            FormsHelper.SetIconFromMainForm(this);
            this.certificateInfos = certificateInfos;
            // Must run before the list is filled and before the label's visibility is set, because
            // it creates those controls.
            InitializeComponent();
            InitializeCertificateListView();
            jobWarningTextLabel.Visible = needJobWarning;
            SetSizes();
        }

        private void InitializeCertificateListView() {
            certificateListView.Items.Clear();
            // Infos whose OldCertificate compares equal collapse to the first one, giving a single
            // row per old certificate.
            var certificateUpdateInfos = certificateInfos
                .GroupBy(info => info.OldCertificate)
                .Select(group => @group.First());
            var certificateText = new CertificateText(new CertificateHelper());
            foreach(var updatedCertificateInfo in certificateUpdateInfos) {
                var oldCert = updatedCertificateInfo.OldCertificate;
                var newCert = updatedCertificateInfo.NewCertificate;
                // Cell order matches the column headers: organization text, then old and new
                // ValidFrom dates. Ascending sorting orders rows by the first cell.
                var item = new ListViewItem(
                    new[] {
                        certificateText.GetOrganizationInfo(oldCert),
                        oldCert.ValidFrom.ToString("dd.MM.yyyy"),
                        newCert.ValidFrom.ToString("dd.MM.yyyy"),
                    });
                certificateListView.Items.Add(item);
            }
        }

        private void okButton_Click(object sender, EventArgs e) {
            Close();
        }

        private void moreButton_Click(object sender, EventArgs e) {
            certificateListView.Visible = !certificateListView.Visible;
            if(certificateListView.Visible) {
                moreButton.Text = "<< Скрыть";
            }
            else {
                moreButton.Text = "Подробнее >>";
            }
            SetSizes();
        }

        /// <summary>
        /// The minimum is cleared first so the form can shrink when the list is hidden. The
        /// resulting outer size then becomes the new minimum, so the user cannot shrink below the
        /// content.
        /// </summary>
        private void SetSizes() {
            MinimumSize = new System.Drawing.Size(0, 0);
            ClientSize = panel.PreferredSize;
            MinimumSize = Size;
        }

        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Buttons sit in row 3 (OK in column 0, more in column 1). OK serves as both AcceptButton
        /// and CancelButton, so Enter and Esc both close with DialogResult.OK.
        /// </summary>
        private void InitializeComponent() {
            panel = new TableLayoutPanel();
            updateTextLabel = new Label();
            jobWarningTextLabel = new Label();
            certificateListView = new ListView();
            certificateColumn = new ColumnHeader();
            oldDateColumn = new ColumnHeader();
            newDateColumn = new ColumnHeader();
            moreButton = new Button();
            okButton = new Button();
            panel.SuspendLayout();
            SuspendLayout();

            panel.AutoSize = true;
            panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panel.ColumnCount = 2;
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            panel.ColumnStyles.Add(new ColumnStyle());
            panel.ColumnStyles.Add(new ColumnStyle());
            panel.Controls.Add(updateTextLabel);
            panel.Controls.Add(jobWarningTextLabel);
            panel.Controls.Add(certificateListView);
            panel.Controls.Add(moreButton, 1, 3);
            panel.Controls.Add(okButton, 0, 3);
            panel.Dock = DockStyle.Fill;
            panel.Location = new System.Drawing.Point(0, 0);
            panel.Name = "panel";
            panel.RowStyles.Add(new RowStyle());
            panel.RowStyles.Add(new RowStyle());
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            panel.RowStyles.Add(new RowStyle());
            panel.RowStyles.Add(new RowStyle());
            panel.Size = new System.Drawing.Size(579, 261);
            panel.TabIndex = 0;

            updateTextLabel.AutoSize = true;
            panel.SetColumnSpan(updateTextLabel, 2);
            updateTextLabel.Dock = DockStyle.Fill;
            updateTextLabel.Location = new System.Drawing.Point(7, 7);
            updateTextLabel.Margin = new Padding(7);
            updateTextLabel.Name = "updateTextLabel";
            updateTextLabel.Size = new System.Drawing.Size(565, 13);
            updateTextLabel.TabIndex = 0;
            updateTextLabel.Text = "Найдены более актуальные версии некоторых сертификатов. Далее будут использоваться именно они.";

            jobWarningTextLabel.AutoSize = true;
            panel.SetColumnSpan(jobWarningTextLabel, 2);
            jobWarningTextLabel.Dock = DockStyle.Fill;
            jobWarningTextLabel.Location = new System.Drawing.Point(7, 34);
            jobWarningTextLabel.Margin = new Padding(7);
            jobWarningTextLabel.Name = "jobWarningTextLabel";
            jobWarningTextLabel.Size = new System.Drawing.Size(565, 26);
            jobWarningTextLabel.TabIndex = 1;
            jobWarningTextLabel.Text = "При первом выполнении задач Экстерн Лайт сохранит информацию о новых сертификатах организаций на сервер.";

            certificateListView.Columns.AddRange(new[] {certificateColumn, oldDateColumn, newDateColumn});
            panel.SetColumnSpan(certificateListView, 2);
            certificateListView.Dock = DockStyle.Fill;
            certificateListView.FullRowSelect = true;
            certificateListView.Location = new System.Drawing.Point(7, 74);
            certificateListView.Margin = new Padding(7);
            certificateListView.Name = "certificateListView";
            certificateListView.Size = new System.Drawing.Size(565, 143);
            certificateListView.Sorting = SortOrder.Ascending;
            certificateListView.TabIndex = 2;
            certificateListView.UseCompatibleStateImageBehavior = false;
            certificateListView.View = View.Details;
            certificateListView.Visible = false;

            certificateColumn.Text = "Сертификат";
            certificateColumn.Width = 281;
            oldDateColumn.Text = "Дата выдачи старого";
            oldDateColumn.Width = 125;
            newDateColumn.Text = "Дата выдачи нового";
            newDateColumn.Width = 129;

            moreButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            moreButton.Location = new System.Drawing.Point(473, 231);
            moreButton.Margin = new Padding(7);
            moreButton.Name = "moreButton";
            moreButton.Size = new System.Drawing.Size(99, 23);
            moreButton.TabIndex = 4;
            moreButton.Text = "Подробнее >>";
            moreButton.UseVisualStyleBackColor = true;
            moreButton.Click += moreButton_Click;

            okButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new System.Drawing.Point(384, 231);
            okButton.Margin = new Padding(7);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.TabIndex = 3;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += okButton_Click;

            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = okButton;
            ClientSize = new System.Drawing.Size(579, 261);
            Controls.Add(panel);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "UpdatedCertificatesForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Обновление сертификатов";
            panel.ResumeLayout(false);
            panel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
