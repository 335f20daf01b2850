/*
 * Names the directories that resource lookups search for: repository directory names at the top
 * level, and each repository's part subdirectory names in nested classes. The values are relative
 * names, either combined with a repository root or searched upward by SettingsFileHelper.
 */
namespace Kontur.Forms.Core.Resources
{
    public static class WellKnownResourceDirectories
    {
        /// <summary>
        /// LocalResourceDirectories passes this, like RpnForms below, as the upward search name.
        /// </summary>
        public const string ExternForms = "extern.forms";

        public const string RpnForms = "rpn.forms";

        public const string DiadocForms = "diadoc.forms";
    }

    public static class WellKnownResourcePartDirectories
    {
        public static class DiadocForms
        {
            public const string CandyResourcesDiadoc = "candy.resources.diadoc";
        }

        /// <summary>
        /// This class shares its name with the ExternForms constant above, so callers choose one by
        /// qualification or a using static directive. ExternFormsRepository reads each of its part
        /// names from here.
        /// </summary>
        public static class ExternForms
        {
            public const string CandyFarm = "candy.farm";
            public const string CandyResources = "candy.resources";
            public const string HighlanderResources = "highlander.resources";
            public const string HighlanderFarm = "highlander.farm";
            public const string InterdocResources = "interdoc.resources";
            public const string CrosschecksResources = "crosschecks.resources";
            public const string FlashPropsResources = "flash.props.resources";
            public const string FormsResources = "forms.resources";
            public const string FormsBannerResources = "forms.banner.resources";

            public const string Pdf417PrinterResources = "pdf417-printer.resources";
            public const string PicklistApiResources = "picklistapi.resources";
            public const string SprinterTemplates = "sprinter-templates";
            public const string PopdResources = "popd.resources";

            public const string FreezeCalendarResources = "freeze-calendar.resources";
        }

        /// <summary>
        /// RpnFormsRepository reads FormsRpnResources from here through using static
        /// WellKnownResourcePartDirectories.
        /// </summary>
        public static class RpnForms
        {
            public const string FormsRpnResources = "forms.rpn.resources";
            public const string CandyRpnResources = "candy.resources.rpn";
        }
    }
}
