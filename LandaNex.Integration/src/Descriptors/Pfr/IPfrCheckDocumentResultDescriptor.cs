using System.Runtime.InteropServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr
{
    /// <summary>
    /// Extends the check result with the identity of the checking program.
    /// </summary>
    [ComVisible(false)]
    public interface IPfrCheckDocumentResultDescriptor : ICheckDocumentResultDescriptor
    {
        /// <summary>
        /// Идентификатор проверяющей программы
        /// </summary>
        string Program
        {
            // Program is never null.
            [NotNull]
            get;
        }

        /// <summary>
        /// Наименование проверяющей программы
        /// </summary>
        string ProgramName
        {
            // ProgramName may be null.
            [CanBeNull]
            get;
        }


        /// <summary>
        /// Версия программы проверявшей документ
        /// </summary>
        string ProgramVersion
        {
            // ProgramVersion may be null.
            [CanBeNull]
            get;
        }
    }
}
