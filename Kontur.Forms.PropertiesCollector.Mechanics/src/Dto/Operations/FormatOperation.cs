/*
 * Node that builds a formatted string from a list of items, each either a literal StringConstant
 * or a PlaceHolderAndFormat naming a value.
 */
using System;
using System.Collections.Generic;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Dto.Operations
{
    internal class FormatOperation : OperationBase
    {
        public FormatOperation(List<IFormatItem> formatItems, string match = "") : base(OperationType.Format)
        {
            FormatItems = formatItems;
            Match = match;
        }

        public List<IFormatItem> FormatItems { get; }

        public string Match { get; }

        /// <summary>
        /// This is an iterator, so items are checked only during enumeration. A placeholder yields
        /// its PlaceHolder text as a variable name, and a constant yields nothing.
        /// </summary>
        public override IEnumerable<string> GetDirectlyUsedVariables(IPropertySet propertySet)
        {
            foreach (var formatItem in FormatItems)
            {
                switch (formatItem)
                {
                    case PlaceHolderAndFormat ph:
                       yield return ph.PlaceHolder;
                       break;
                    case StringConstant _:
                        break;
                    default:
                        // Any other IFormatItem type stops enumeration with
                        // ArgumentOutOfRangeException, after the names for earlier items have
                        // already been yielded.
                        throw new ArgumentOutOfRangeException(nameof(formatItem));
                }
            }
        }
    }
}
