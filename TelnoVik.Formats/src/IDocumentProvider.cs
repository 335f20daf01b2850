/*
 * Declares lookups that build a document for a form version gfv: a general one from property
 * entries and a Form, and Stat, FSS and FNS ones from a form name, a short form name and
 * name-value properties.
 */
namespace TelnoVik.Formats
{
    using System.Collections.Generic;
    using System.Collections.Specialized;

    using Kontur.FormsClassification;

    using TelnoVik.Formats.Fss;
    using TelnoVik.Formats.Stat;

    public interface IDocumentProvider
    {
        IDocument TryGetDocument(IEnumerable<PropEntry> properties, int gfv, Form form);

        StatDocument TryGetStatDocument(int gfv, string formName, string shortFormName, NameValueCollection properties);

        FssDocument TryGetFssDocument(int gfv, string formName, string shortFormName, NameValueCollection properties);

        /// <summary>
        /// The FNS variant also takes a knd code alongside the form names.
        /// </summary>
        IFnsDocument TryGetFnsDocument(int gfv, string formName, string shortFormName, string knd, NameValueCollection properties);
    }
}
