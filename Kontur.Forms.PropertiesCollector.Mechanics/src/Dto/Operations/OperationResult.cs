/*
 * Mutable value holder with public slots for bool, decimal, date, string and a count. It is
 * distinct from the Auxiliary OperationResult that the compile code aliases explicitly.
 */
using System;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal struct OperationResult
    {
        public bool boolValue;
        public decimal decimalValue;
        public DateTime dateValue;
        public string stringValue;
        public int count;
    }
}
