using System.Drawing;
using System.Windows.Forms;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;
using TelnoVik.GARLENOR.ReportsSender.Gui;
using TelnoVik.GARLENOR.ReportsSender.Presentation;
using TelnoVik.GARLENOR.ReportsSender.Views.DCList;

namespace TelnoVik.GARLENOR.ReportsSender.Views
{
    /// <summary>
    /// The line above a shown docflow: its type and status. Its colours are announced through
    /// ColorChanged whenever a docflow is painted.
    /// </summary>
    public class BannerView : UserControl
    {
        public BannerView()
        {
            label = new Label {Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true};
            Controls.Add(label);
            Height = 42;
        }

        public event ControlColorEventHandler ColorChanged;

        internal void Initialize(DCListView dcListView, [NotNull] LeftPanelControl leftPanelControl, [NotNull] IDCPresentationFactory presentationFactory)
        {
        }

        /// <summary>
        /// A null docflow empties the banner.
        /// </summary>
        public void OnDCPainted([CanBeNull] IDC dc)
        {
            label.Text = dc == null ? "" : EnumDescriptor.GetEnumDescription(dc.DCType) + ": " + dc.UIStatus.UserText;
            var backColor = dc == null ? SystemColors.Control : SystemColors.Info;
            BackColor = backColor;
            ColorChanged?.Invoke(this, new ControlColorEventArgs(ForeColor, backColor));
        }

        private readonly Label label;
    }
}
