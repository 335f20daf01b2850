/*
 * Builds the notice shown for PFR documents whose content was deleted from the server. The notice
 * is text with a fragment in double braces plus a URL link.
 */
using TelnoVik.GARLENOR.ReportsSender.Views.AlternativeViewInfo;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations.Pfr
{
    internal static class PfrDeletedViewInfoFactory
    {
        public static AlternativeViewInfo Create()
        {
            var alternativeViewInfo = new AlternativeViewInfo("Содержимое удалено",
                                                              "Сервис отчетности удаляет с сервера отчеты и письма после того, как они были доставлены \nв УПФР – согласно п. 4.1.11 {{распоряжения Правления ПФР № 190р от 11.10.2007.}}");
            // The link's text repeats the double-braced fragment of the message word for word, so
            // change both together.
            var viewLinkData = viewLinkDataGenerator.CreateUrlLinkData("распоряжения Правления ПФР № 190р от 11.10.2007.",
                                                                       "https://normativ.example/document?moduleId=1&documentId=186999&open=1");
            alternativeViewInfo.AddLink(viewLinkData);
            return alternativeViewInfo;
        }

        /// <summary>
        /// One generator is shared by all calls.
        /// </summary>
        private static readonly ViewLinkDataGenerator viewLinkDataGenerator = new ViewLinkDataGenerator();
    }
}
