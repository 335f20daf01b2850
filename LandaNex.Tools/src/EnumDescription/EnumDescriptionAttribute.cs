/*
 * Attribute that holds one fixed description string, set once in the constructor and read through
 * Description; EnumDescriptor looks it up on enum values.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription
{
    public class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string strPrinterName)
        {
            strDescription = strPrinterName;
        }

        public string Description
        {
            get { return strDescription; }
        }

        private readonly string strDescription;
    }
}
