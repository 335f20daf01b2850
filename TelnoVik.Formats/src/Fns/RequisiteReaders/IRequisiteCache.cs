/*
 * Stores requisite values by name, offering a single-value lookup and the list of values for a
 * name.
 */
namespace TelnoVik.Formats.Fns.RequisiteReaders
{
    using System.Collections.Generic;

    internal interface IRequisiteCache
    {
        void Add(string requisiteName, string value);

        bool Contains(string requisiteName);

        string GetValue(string requisiteName);

        IList<string> GetValues(string requisiteName);
    }
}
