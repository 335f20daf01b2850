/*
 * Resolves a resource name to a manifest name by prefixing the type's namespace and optional
 * folder, and reads that resource from the type's assembly into BinaryData.
 */
using System;
using System.IO;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.Core
{
    /// <summary>
    /// Embedded resources of a type's assembly that sit in the type's namespace, or in a folder below it.
    /// </summary>
    public class ResourcesNamespace
    {
        public ResourcesNamespace([NotNull] Type typeForNamespace, [CanBeNull] string folder = null)
        {
            if(typeForNamespace == null)
                throw new ArgumentNullException("typeForNamespace");
            this.typeForNamespace = typeForNamespace;
            // For namespace Foo.Bar and folder Xml, ReadResource("a.xsd") looks up
            // Foo.Bar.Xml.a.xsd; with a null or empty folder it looks up Foo.Bar.a.xsd.
            prefix = string.IsNullOrEmpty(folder) ? typeForNamespace.Namespace + "." : typeForNamespace.Namespace + "." + folder + ".";
        }

        [NotNull]
        public BinaryData ReadResource([NotNull] string name)
        {
            using(var stream = typeForNamespace.Assembly.GetManifestResourceStream(prefix + name))
            {
                // An unknown name yields a null stream, reported here as FileNotFoundException.
                if(stream == null)
                    throw new FileNotFoundException(string.Format("Ресурс {0} не найден в сборке {1}.", prefix + name, typeForNamespace.Assembly.GetName().Name));
                return BinaryDataConversion.FromStream(stream);
            }
        }

        private readonly Type typeForNamespace;
        private readonly string prefix;
    }
}
