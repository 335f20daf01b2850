/*
 * Defines the GeneralKey choices and the contract for helpers that check collected properties to
 * decide whether to compute one named property from an XDocument and the sign date and period
 * values.
 */
using System.Collections.Specialized;
using System.Xml.Linq;

namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties.PropertiesCollector.Helpers
{
    public enum GeneralKey
    {
        No,
        Oktmo,
        Kbk,
        Auto, // если KBK есть OKTMO нет - ключ КБК, иначе ОКТМО
    }

    public interface IPaymentOrderHelper
    {
        string PropertyName { get; }
        bool NeedCollect(NameValueCollection properties);
        string CollectProperty(XDocument document, string signDate, string period, string year, string periodCode);
    }
}
