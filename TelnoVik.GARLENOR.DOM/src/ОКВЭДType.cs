/*
 * Validates an ОКВЭД code. It first runs the inherited regular-expression check, then trims
 * trailing zeros and dots from the code and looks it up in the kod column of the cached ОКВЭД
 * table.
 */
using System;
using System.Data.SqlClient;
using TelnoVik.GARLENOR.DOM.Configuration;
using TelnoVik.GARLENOR.DOM.Storage.Schema;

namespace TelnoVik.GARLENOR.DOM
{
    public class ОКВЭДType : RegularExpressionType
    {
        public ОКВЭДType(SchemaTreeNode schemaTreeNode, TypesBase typesBase)
            : base(schemaTreeNode, typesBase)
        {
        }

        protected override CheckResult EmptylessAllowValue(string value)
        {
            var parrentCheckResult = base.EmptylessAllowValue(value);
            if(!parrentCheckResult.Succeeded) return parrentCheckResult;

            if (value != string.Empty)
            {
                try
                {
                    // Database errors during this lookup give a plain successful result, not an
                    // error.
                    if (!TableCache.CheckValuePresence("ОКВЭД", "kod", TrimZero(value)))
                        return new CheckResult("Значение кода по ОКВЭД не найдено в справочнике", value, ErrorLevel.Error);
                }
                catch (SqlException)
                {
                    return new CheckResult();
                }
                catch (InvalidOperationException)
                {
                    return new CheckResult();
                }
            }

            return CheckResult.Success;
        }

        /// <summary>
        /// Walks back from the end over '0' and '.' characters but always keeps at least the first
        /// two characters. For "01.10.00" the walk stops at index 3 and the method returns "01.1".
        /// </summary>
        private string TrimZero(string value)
        {
            var length = value.Length - 1;
            while (length > 1 && (value[length] == '0' || value[length] == '.'))
            {
                length--;
            }
            return value.Substring(0, length + 1);
        }
    }
}
