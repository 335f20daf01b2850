using System;
using System.ComponentModel;

namespace TelnoVik.GARLENOR.Core
{
    /// <summary>
    /// No program is associated with the file's extension, so the shell cannot open it.
    /// </summary>
    public class NoFileTypeAssociationException : ApplicationException
    {
        public NoFileTypeAssociationException([NotNull] Win32Exception innerException)
            : base("С этим типом файлов не связана ни одна программа", innerException)
        {
        }
    }
}
