/*
 * Holds the four lookup tables ClassificationTrash uses to map between gfv ids, allforms file
 * names and form codes, in both directions.
 */
using System.Collections.Generic;

namespace Kontur.FormsClassification.Trash
{
    public class TrashContainer
    {
        /// <summary>
        /// The dictionaries are stored as passed, without copying or null checks, so later changes
        /// by their owner show through these properties.
        /// </summary>
        public TrashContainer(
            Dictionary<string, int> allFormsFilenameToGfv, 
            Dictionary<string, int> formCodeToGfv,
            Dictionary<int, string> gfvToAllFormsFilename, 
            Dictionary<int, string> gfvToFormCode)
        {
            AllFormsFilenameToGfv = allFormsFilenameToGfv;
            FormCodeToGfv = formCodeToGfv;
            GfvToAllFormsFilename = gfvToAllFormsFilename;
            GfvToFormCode = gfvToFormCode;
        }

        public Dictionary<string, int> AllFormsFilenameToGfv { get; }
        public Dictionary<string, int> FormCodeToGfv { get; }
        public Dictionary<int, string> GfvToAllFormsFilename { get; }
        public Dictionary<int, string> GfvToFormCode { get; }
    }
}
