/*
 * Shows a dialog announcing an available update, filled from an AutoUpdateInfo. The constructor
 * sets the status line, the button legend and a text summary, and keeps the target version's
 * full-description URL for the link. The summary gathers feature descriptions from every version
 * newer than LandaNexCore.CoreVersion up to the target, oldest first, with duplicates removed. The
 * generic internal-improvements entry is folded into one trailing bullet. The Download and Close
 * buttons set DialogResult to OK and Cancel, and the caller reads DontUpdateToVersion after the
 * dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate;
using TelnoVik.GARLENOR.LandaNex.Tools;
using System.Linq;
using System.Text;

namespace TelnoVik.GARLENOR.ReportsSender.AutoUpdate
{
    public class UpdatesWarningForm : Form
    {
        [UsedImplicitly]
        public UpdatesWarningForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the controls exist before the Set
        /// calls write to them. A null BestVersionToUpdateTo gives an empty description and an
        /// empty URL.
        /// </summary>
        public UpdatesWarningForm([NotNull] AutoUpdateInfo autoUpdateInfo, UpdateStatus updateStatus)
            : this()
        {
            SetStatus(updateStatus);
            SetLegend();
            SetDescription(GetFeaturesDescriptionText(autoUpdateInfo.VersionsData, autoUpdateInfo.BestVersionToUpdateTo));
            fullDescriptionUrl = GetFullDescriptionUrl(autoUpdateInfo.BestVersionToUpdateTo);
        }

        /// <summary>
        /// Returns the checkbox state even when the box is disabled; the designer never sets
        /// Checked, so it stays false unless the user ticks it.
        /// </summary>
        public bool DontUpdateToVersion { get { return cbDontRememberAboutThisUpdate.Checked; } }

        private static string GetFeaturesDescriptionText([CanBeNull] IEnumerable<VersionData> versions, [CanBeNull] VersionData versionToUpdateTo)
        {
            if (versionToUpdateTo == null || versions == null)
                return string.Empty;
            // Keeps versions in the range (current core version, target]; for example, with core 3
            // and target 5, versions 4 and 5 are kept and 3 and 6 are dropped.
            var targetVersions = versions
                .Where(x => x.Version <= versionToUpdateTo.Version && x.Version > LandaNexCore.CoreVersion)
                .ToList();
            // Sorts ascending by Version so the features of older versions are listed first.
            targetVersions.Sort((x, y) => x.Version > y.Version ? 1 : x.Version < y.Version ? -1 : 0);
            return GenerateFeaturesDescriptionText(targetVersions, versionToUpdateTo);
        }

        private static string GenerateFeaturesDescriptionText([NotNull] IEnumerable<VersionData> versions, [NotNull] VersionData verToUpdateTo)
        {
            // Flattens the feature descriptions of all versions in sorted order; duplicates are
            // removed later, in AppendFeaturesToStringBuilder.
            var featureDescrs = versions
                .SelectMany(difVersion => difVersion.Features, (difVersion, feature) => feature.Description)
                .ToArray();
            var sb = new StringBuilder();
            sb.AppendLine(string.Format("Описание обновления {0}.", verToUpdateTo.Version));
            sb.AppendLine("Размер: " + verToUpdateTo.DownloadSize + ".");
            sb.AppendLine();
            sb.AppendLine("Новые возможности:");
            AppendFeaturesToStringBuilder(featureDescrs, sb);
            sb.AppendLine();
            sb.AppendLine("Обновление можно скачать по адресу:");
            sb.AppendLine(verToUpdateTo.DownloadUrl);

            return sb.ToString();
        }

        private static void AppendFeaturesToStringBuilder(string[] features, StringBuilder sb)
        {
            // Distinct compares case-sensitively, while the internal-improvements test ignores
            // case. Every matching entry is dropped from the list, and if any existed, the
            // constant's own text is written once at the end; for example, "A", "A" and an
            // upper-case internal entry give " * A" followed by the internal line.
            var distinctFeatures = features.Distinct().Where(feature => !IsInternalImprovements(feature));
            var hasInternalImprovements = features.Any(IsInternalImprovements);
            foreach (var feature in distinctFeatures) sb.AppendLine(" * " + feature);
            if (hasInternalImprovements) sb.AppendLine(" * " + internalImprovementsText);
        }

        private static bool IsInternalImprovements(string feature)
        {
            return string.Equals(feature, internalImprovementsText, StringComparison.OrdinalIgnoreCase);
        }

        private static string GetFullDescriptionUrl([CanBeNull] VersionData versionToUpdateTo)
        {
            if (versionToUpdateTo == null)
                return string.Empty;
            return versionToUpdateTo.FullDescriptionUrl;
        }

        private void SetStatus(UpdateStatus updateStatus)
        {
            // Blocking shows red text and disables the opt-out checkbox; only Recommended enables
            // it. Any other value clears the status text.
            switch (updateStatus)
            {
            case UpdateStatus.Blocking:
                SetStatus("Обязательное", Color.Red, false);
                break;
            case UpdateStatus.Recommended:
                SetStatus("Рекомендуемое", DefaultForeColor, true);
                break;
            default:
                SetStatus(string.Empty, DefaultForeColor, false);
                break;
            }
        }

        private void SetLegend()
        {
            var sb = new StringBuilder();
            sb.AppendLine(downloadButtonHint);
            sb.AppendLine();
            sb.AppendLine(closeButtonHint);
            lLegend.Text = sb.ToString();
        }

        private void SetStatus(string statusText, Color color, bool canDontUpdate)
        {
            lStatusDescription.Text = statusText;
            lStatusDescription.ForeColor = color;
            cbDontRememberAboutThisUpdate.Enabled = canDontUpdate;
        }

        private void llFullDescription_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            IEWrapper.TryOpen(fullDescriptionUrl);
        }

        private void tbShortDescription_KeyDown(object sender, KeyEventArgs e)
        {
            // Gives the read-only description box Ctrl+A to select all of its text.
            if(e.Control && e.KeyCode == Keys.A)
                tbShortDescription.SelectAll();
        }

        private void SetDescription(string description)
        {
            tbShortDescription.Text = description;
            // Clears any selection left after Text is assigned.
            tbShortDescription.DeselectAll();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.Label lShortDescription;
            System.Windows.Forms.Label lStatus;
            System.Windows.Forms.Label lWelcome;
            this.bClose = new System.Windows.Forms.Button();
            this.tbShortDescription = new System.Windows.Forms.TextBox();
            this.lStatusDescription = new System.Windows.Forms.Label();
            this.llFullDescription = new System.Windows.Forms.LinkLabel();
            this.cbDontRememberAboutThisUpdate = new System.Windows.Forms.CheckBox();
            this.lLegend = new System.Windows.Forms.Label();
            this.bDownload = new System.Windows.Forms.Button();
            lShortDescription = new System.Windows.Forms.Label();
            lStatus = new System.Windows.Forms.Label();
            lWelcome = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lShortDescription
            // 
            lShortDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            lShortDescription.AutoSize = true;
            lShortDescription.Location = new System.Drawing.Point(12, 56);
            lShortDescription.Margin = new System.Windows.Forms.Padding(3);
            lShortDescription.Name = "lShortDescription";
            lShortDescription.Size = new System.Drawing.Size(103, 13);
            lShortDescription.TabIndex = 9;
            lShortDescription.Text = "Краткое описание:";
            // 
            // lStatus
            // 
            lStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            lStatus.AutoSize = true;
            lStatus.Location = new System.Drawing.Point(12, 31);
            lStatus.Name = "lStatus";
            lStatus.Size = new System.Drawing.Size(107, 13);
            lStatus.TabIndex = 7;
            lStatus.Text = "Статус обновления:";
            // 
            // lWelcome
            // 
            lWelcome.AutoSize = true;
            lWelcome.Location = new System.Drawing.Point(12, 9);
            lWelcome.Name = "lWelcome";
            lWelcome.Size = new System.Drawing.Size(243, 13);
            lWelcome.TabIndex = 6;
            lWelcome.Text = "Доступно обновление \"Контур-Экстерн Лайт\".";
            // 
            // bClose
            // 
            this.bClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bClose.AutoSize = true;
            this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bClose.Location = new System.Drawing.Point(424, 511);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(75, 23);
            this.bClose.TabIndex = 1;
            this.bClose.Text = "&Закрыть";
            this.bClose.UseVisualStyleBackColor = true;
            // 
            // tbShortDescription
            // 
            this.tbShortDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.tbShortDescription.Location = new System.Drawing.Point(15, 75);
            this.tbShortDescription.Multiline = true;
            this.tbShortDescription.Name = "tbShortDescription";
            this.tbShortDescription.ReadOnly = true;
            this.tbShortDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.tbShortDescription.Size = new System.Drawing.Size(484, 313);
            this.tbShortDescription.TabIndex = 2;
            this.tbShortDescription.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbShortDescription_KeyDown);
            // 
            // lStatusDescription
            // 
            this.lStatusDescription.AutoSize = true;
            this.lStatusDescription.Location = new System.Drawing.Point(125, 31);
            this.lStatusDescription.Name = "lStatusDescription";
            this.lStatusDescription.Size = new System.Drawing.Size(0, 13);
            this.lStatusDescription.TabIndex = 8;
            // 
            // llFullDescription
            // 
            this.llFullDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.llFullDescription.AutoEllipsis = true;
            this.llFullDescription.Location = new System.Drawing.Point(12, 391);
            this.llFullDescription.Name = "llFullDescription";
            this.llFullDescription.Size = new System.Drawing.Size(406, 21);
            this.llFullDescription.TabIndex = 3;
            this.llFullDescription.TabStop = true;
            this.llFullDescription.Text = "Полное описание обновления";
            this.llFullDescription.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llFullDescription_LinkClicked);
            // 
            // cbDontRememberAboutThisUpdate
            // 
            this.cbDontRememberAboutThisUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbDontRememberAboutThisUpdate.AutoSize = true;
            this.cbDontRememberAboutThisUpdate.Location = new System.Drawing.Point(15, 415);
            this.cbDontRememberAboutThisUpdate.Name = "cbDontRememberAboutThisUpdate";
            this.cbDontRememberAboutThisUpdate.Size = new System.Drawing.Size(283, 17);
            this.cbDontRememberAboutThisUpdate.TabIndex = 4;
            this.cbDontRememberAboutThisUpdate.Text = "Больше не предлагать загрузку этого обновления";
            this.cbDontRememberAboutThisUpdate.UseVisualStyleBackColor = true;
            // 
            // lLegend
            // 
            this.lLegend.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.lLegend.Location = new System.Drawing.Point(12, 435);
            this.lLegend.Name = "lLegend";
            this.lLegend.Size = new System.Drawing.Size(487, 64);
            this.lLegend.TabIndex = 5;
            // 
            // bDownload
            // 
            this.bDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bDownload.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bDownload.Location = new System.Drawing.Point(257, 511);
            this.bDownload.Name = "bDownload";
            this.bDownload.Size = new System.Drawing.Size(161, 23);
            this.bDownload.TabIndex = 0;
            this.bDownload.Text = "Загрузить и &установить";
            this.bDownload.UseVisualStyleBackColor = true;
            // 
            // UpdatesWarningForm
            // 
            this.AcceptButton = this.bDownload;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bClose;
            this.ClientSize = new System.Drawing.Size(511, 546);
            this.Controls.Add(this.bDownload);
            this.Controls.Add(this.bClose);
            this.Controls.Add(this.lLegend);
            this.Controls.Add(this.cbDontRememberAboutThisUpdate);
            this.Controls.Add(this.llFullDescription);
            this.Controls.Add(this.lStatusDescription);
            this.Controls.Add(this.tbShortDescription);
            this.Controls.Add(lStatus);
            this.Controls.Add(lWelcome);
            this.Controls.Add(lShortDescription);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 350);
            this.Name = "UpdatesWarningForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Обновление \"Контур-Экстерн Лайт\"";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Assigned only in the full constructor and empty when there is no target version; the
        /// parameterless constructor leaves it null.
        /// </summary>
        private readonly string fullDescriptionUrl;

        private IContainer components;
        private TextBox tbShortDescription;
        private Label lStatusDescription;
        private LinkLabel llFullDescription;
        private CheckBox cbDontRememberAboutThisUpdate;
        private Label lLegend;
        private Button bDownload;
        private Button bClose;

        private const string downloadButtonHint =
            "При нажатии на кнопку \"Загрузить и установить\" \"Контур-Экстерн Лайт\" будет закрыт, для загрузки обновления будет запущен Internet Explorer, который скачает файл обновления.";

        private const string closeButtonHint = "При нажатии на кнопку \"Закрыть\" работа приложения будет продолжена.";
        private const string internalImprovementsText = "внутренние технические доработки для улучшения стабильности и производительности";
    }
}
