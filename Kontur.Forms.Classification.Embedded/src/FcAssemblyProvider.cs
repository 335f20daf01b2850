using System.Reflection;

namespace Kontur.Forms.Classification.Embedded
{
    /// <summary>
    /// Stands in for the maker's classification data assembly: gives the assembly whose embedded
    /// resources (Resources/*.xml) hold the forms classification and the formats properties.
    /// </summary>
    public class FcAssemblyProvider
    {
        public Assembly Get()
        {
            return typeof(FcAssemblyProvider).Assembly;
        }
    }
}
