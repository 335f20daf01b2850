/*
 * Shows one document representation at a time. A rebuild of the provider calls ShowRepresentation,
 * which fills the text box and enables the buttons from the Can flags. The buttons hand the
 * representation that is current at click time to the actions provider set in Initialize.
 */
using System;
using System.Windows.Forms;
using TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations;

namespace TelnoVik.GARLENOR.ReportsSender.Views
{
    /// <summary>
    /// Shows the document selected in the docflow tree: its notice when it has one, else its text
    /// when it can be displayed; the buttons save, open and print it as far as it allows.
    /// </summary>
    public class DocumentView : UserControl
    {
        public DocumentView()
        {
            textBox = new TextBox {Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = true};
            saveButton = new Button {Text = "Сохранить", Dock = DockStyle.Left, Width = 90};
            openButton = new Button {Text = "Открыть", Dock = DockStyle.Left, Width = 90};
            printButton = new Button {Text = "Печать", Dock = DockStyle.Left, Width = 90};
            // Clicks before Initialize do nothing, because the provider is still null.
            saveButton.Click += (sender, args) => actionsProvider?.SaveDocument(CurrentGuiRepresentation);
            openButton.Click += (sender, args) => actionsProvider?.OpenDocument(CurrentGuiRepresentation);
            printButton.Click += (sender, args) => actionsProvider?.PrintDocument(CurrentGuiRepresentation);
            var buttonsPanel = new Panel {Dock = DockStyle.Bottom, Height = 28};
            // Left docking puts the last control of the collection leftmost, so the buttons read
            // Save, Open, Print.
            buttonsPanel.Controls.AddRange(new Control[] {printButton, openButton, saveButton});
            // The filling text box is added first so that it takes only the space left by the
            // bottom panel.
            Controls.Add(textBox);
            Controls.Add(buttonsPanel);
            // The view starts empty with every button disabled.
            ShowRepresentation(null);
        }

        /// <summary>
        /// The view follows the provider: every rebuild shows its current representation.
        /// </summary>
        [CanBeNull]
        public IGUIRepresentationProvider GuiRepresentationProvider
        {
            get { return guiRepresentationProvider; }
            set
            {
                // Unsubscribing first stops the old provider from repainting this view. Setting
                // the same provider again still leaves one subscription.
                if(guiRepresentationProvider != null)
                    guiRepresentationProvider.Rebuilded -= OnRebuilded;
                // Nothing is shown until the new provider's next rebuild.
                guiRepresentationProvider = value;
                if(guiRepresentationProvider != null)
                    guiRepresentationProvider.Rebuilded += OnRebuilded;
            }
        }

        [CanBeNull]
        public IDocumentGuiRepresentation CurrentGuiRepresentation { get; private set; }

        public void Initialize([NotNull] IDocumentRepresentationActionsProvider documentRepresentationActionsProvider)
        {
            actionsProvider = documentRepresentationActionsProvider;
        }

        public bool IsDocumentViewFocused()
        {
            // Only the text box counts as focus.
            return textBox.Focused;
        }

        private void OnRebuilded()
        {
            // Without a provider, the view is cleared.
            ShowRepresentation(guiRepresentationProvider == null ? null : guiRepresentationProvider.GetRepresentation());
        }

        private void ShowRepresentation([CanBeNull] IDocumentGuiRepresentation representation)
        {
            CurrentGuiRepresentation = representation;
            var alternativeViewInfo = representation == null ? null : representation.GetAlternativeViewInfo();
            // A notice wins even over displayable text. Its braces are removed, so "see {{site}}"
            // shows as "see site".
            if(alternativeViewInfo != null)
                textBox.Text = alternativeViewInfo.Title + Environment.NewLine + Environment.NewLine + alternativeViewInfo.Text.Replace("{{", "").Replace("}}", "");
            else if(representation != null && representation.CanDisplay)
                textBox.Text = representation.GetDocumentViewInfo().GetDisplayText();
            else
                textBox.Text = "";
            // A null representation disables all three buttons.
            saveButton.Enabled = representation != null && representation.CanSave;
            openButton.Enabled = representation != null && representation.CanOpen;
            printButton.Enabled = representation != null && representation.CanPrint;
        }

        private readonly TextBox textBox;
        private readonly Button saveButton;
        private readonly Button openButton;
        private readonly Button printButton;
        [CanBeNull] private IGUIRepresentationProvider guiRepresentationProvider;
        [CanBeNull] private IDocumentRepresentationActionsProvider actionsProvider;
    }
}
