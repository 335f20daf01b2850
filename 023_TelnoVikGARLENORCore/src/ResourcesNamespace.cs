using System;
using System.IO;

namespace TelnoVik.GARLENOR.Core
{
    /// <summary>
    /// The embedded resources of a type's assembly that sit under the type's namespace, or under a
    /// folder below it: a resource named "File.xsd" in folder "Schemas" is
    /// "&lt;namespace&gt;.Schemas.File.xsd".
    /// </summary>
    public class ResourcesNamespace
    {
        public ResourcesNamespace([NotNull] Type typeForNamespace)
            : this(typeForNamespace, null)
        {
        }

        public ResourcesNamespace([NotNull] Type typeForNamespace, [CanBeNull] string folder)
        {
            if (typeForNamespace == null)
                throw new ArgumentNullException("typeForNamespace");
            this.typeForNamespace = typeForNamespace;
            prefix = string.IsNullOrEmpty(folder) ? typeForNamespace.Namespace : typeForNamespace.Namespace + "." + folder.Replace('/', '.').Replace('\\', '.');
        }

        /// <summary>
        /// Throws FileNotFoundException when the assembly holds no such resource.
        /// </summary>
        [NotNull]
        public BinaryData ReadResource([NotNull] string name)
        {
            var resourceName = prefix + "." + name;
            using (var stream = typeForNamespace.Assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null)
                    throw new FileNotFoundException(string.Format("Ресурс '{0}' не найден в сборке '{1}'", resourceName, typeForNamespace.Assembly.FullName), resourceName);
                var data = new BinaryData();
                stream.CopyTo(data);
                data.Position = 0;
                return data;
            }
        }

        private readonly Type typeForNamespace;
        private readonly string prefix;
    }
}
