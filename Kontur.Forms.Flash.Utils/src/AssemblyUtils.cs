using System.Reflection.Emit;
using System.Reflection;

namespace Kontur.Forms.Flash.Utils
{
    public static class AssemblyUtils
    {
        /// <summary>
        /// Writes the in-memory assembly through AssemblyBuilder.Save; path is a file name in the
        /// directory the builder was defined with (RunAndSave access).
        /// </summary>
        public static void Save(Assembly assembly, string path)
        {
            ((AssemblyBuilder)assembly).Save(path);
        }
    }
}
