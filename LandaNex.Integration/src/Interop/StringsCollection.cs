/*
 * Collects strings for integrators in one list that both the COM interface and .NET enumeration
 * read. Add appends without checks, so duplicates and nulls are kept in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Interop
{
    /// <summary>
    /// Этот класс предназначен только для использования интеграторами.
    /// </summary>
    [Guid("CFA1AAF7-CEC9-40d1-BF40-EC8EF5CA3733")]
    [ClassInterface(ClassInterfaceType.None)]
    [RegisteredComType]
    [Obsolete("Этот класс предназначен только для использования интеграторами.")]
    [OldCOMType]
    public class StringsCollection : _StringsCollection, IEnumerable
    {
        public void Add(string item)
        {
            items.Add(item);
        }

        public List<string> Items
        {
            // Returns the live list, not a copy, so changes made through it show up in
            // enumeration.
            get { return items; }
        }

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        private readonly List<string> items = new List<string>();
    }
}
