using Lokad.ILPack;
using System.Reflection;

namespace Kontur.Forms.Flash.Utils
{
    public static class AssemblyUtils
    {
        /// <summary>
        /// Writes the in-memory assembly to path through Lokad.ILPack's AssemblyGenerator.
        /// </summary>
        public static void Save(Assembly assembly, string path)
        {
            var generator = new AssemblyGenerator();
            generator.GenerateAssembly(assembly, path);
        }
    }
}
