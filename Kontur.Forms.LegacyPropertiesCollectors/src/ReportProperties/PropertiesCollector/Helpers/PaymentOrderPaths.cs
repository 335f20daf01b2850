/*
 * A settings object for one group of payment rows: the repeated element, the KBK, OKTMO and sum
 * sources, and the reading mode.
 */
namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    public class PaymentOrderPaths
    {
        public string GeneralMultipleElement { get; set; }
        public PathOrValue Kbk { get; set; }
        public PathOrValue Oktmo { get; set; }
        public PathOrValue Amount { get; set; }
        public GeneralKey GeneralKey { get; set; }
    }
}
