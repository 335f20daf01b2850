/*
 * Reads all format properties from a stream in the constructor and keeps the resulting container.
 * It answers binding queries by handing that container to an injected resolver.
 */
using System.Collections.Generic;
using System.IO;
using Kontur.FormsClassification.FormatsProperties;

namespace Kontur.FormsClassification.Core.FormatsProperties
{
    public class FormatPropertiesInternal : IFormatPropertiesInternal
    {
        private readonly IBindingResolver bindingResolver;

        public FormatPropertiesInternal(Stream formatsPropertiesStream, IBindingResolver bindingResolver)
        {
            this.bindingResolver = bindingResolver;
            FormatPropertiesContainer = FormatsPropertiesReader.ReadAll(formatsPropertiesStream);
        }

        public Dictionary<string, string> GetBindedProperties(int gfv, Attributes attributes)
        {
            // Null-conditional access yields null rather than throwing when the resolver returns
            // no result.
            return bindingResolver.TryResolveBinding(gfv, attributes, FormatPropertiesContainer)?.Properties;
        } 

        public FormatPropertiesContainer FormatPropertiesContainer { get; }
    }
}
