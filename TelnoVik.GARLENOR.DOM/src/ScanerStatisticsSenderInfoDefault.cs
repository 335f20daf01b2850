/*
 * A sender-info scanner with a fixed default list of requisite names, which the factory uses for
 * forms without their own list.
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	public class ScanerStatisticsSenderInfoDefault : ScanerStatisticsSenderInfo
	{
		public ScanerStatisticsSenderInfoDefault(XmlElement formElement) : base(formElement, new[] {"ОКПО", "ОКОГУ", "ОКАТО", "ОКОНХ", "ОКВЭД", "ОКДП", "ОПФ", "КФС", "ТИП_ПРЕД", "ИНН", "ОКЕИ", "ОКОК", "Наименование"})
		{
		}
	}
}
