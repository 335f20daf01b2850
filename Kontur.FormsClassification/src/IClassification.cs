/*
 * Holds forms and formats in int-keyed dictionaries and offers direct lookups, Try lookups and
 * lookups by group, format and variant ids. SafeFindAll is obsolete.
 */
using System.Collections.Generic;

namespace Kontur.FormsClassification
{
    public interface IClassification
    {
        Dictionary<int, Form> Forms { get; }
        Dictionary<int, Form> Formats { get; }
        Dictionary<string, object> AllClassificationFormatProperties { get; }

        Form GetForm(int gfv);

        Form GetFormat(int gf);

        bool TryGetForm(int id, out Form form);

        Form GetForm(int groupId, int formatId, int variantId);

        [System.Obsolete("Here search only by format-properties")]
        IList<Form> SafeFindAll(Dictionary<string, string> properties);
    }
}
