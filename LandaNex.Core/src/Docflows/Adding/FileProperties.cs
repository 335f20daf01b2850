/*
 * Holds the path, GFV, optional form name and likely circulation type read for one file, and
 * derives whether the file is a warrant from its GFV. A null path is rejected and the form name
 * may be null.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Warrant;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding
{
    public class FileProperties : IFileProperties
    {
        public FileProperties([NotNull] string filePath, int gfv, [CanBeNull] string formName, PossibleDCType possibleDCType)
        {
            FilePath = filePath ?? throw new System.ArgumentNullException(nameof(filePath));
            GFV = gfv;
            FormName = formName;
            PossibleDCType = possibleDCType;
        }

        public string FilePath { get; }
        public int GFV { get; }
        public string FormName { get; }
        public PossibleDCType PossibleDCType { get; }

        /// <summary>
        /// True when the resolver maps GFV to any warrant type other than None.
        /// </summary>
        public bool IsWarrant => WarrantTypeResolver.GetWarrantType(GFV) != WarrantType.None;
    }
}
