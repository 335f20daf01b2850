using System;
using System.Linq;
using System.Reflection;

namespace Kontur.Forms.Core.TypeLoading
{
    public static class AssemblyExtensions
    {
        /// <summary>
        /// The assembly's types that load; types whose dependencies are missing are left out
        /// instead of failing the whole call. Dynamic assemblies give their types as they are.
        /// </summary>
        public static Type[] GetLoadableTypes(this Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
