using System;

namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    /// <summary>
    /// Form type numbers of the СЗВ forms: 0 original, 1 correcting; any other value throws.
    /// </summary>
    internal static class SzvFormTypes
    {
        public static PFRDocument.AbbreviatedValue Get(int formTypeNumber)
        {
            switch(formTypeNumber)
            {
                case 0:
                    return new PFRDocument.AbbreviatedValue("ИСХД", "Исходная");
                case 1:
                    return new PFRDocument.AbbreviatedValue("КОРР", "Корректирующая");
                default:
                    throw new ArgumentException(string.Format("Неизвестный тип формы: {0}", formTypeNumber), "formTypeNumber");
            }
        }
    }
}
