/*
 * Combines XML resource streams into one classification document and returns it as a rewound
 * memory stream. Each build first keeps only resources whose root element is named
 * "classification", ignoring case. It then parses them again to assign priority 1 to those whose
 * root has zone="kernel" and 3 to the rest, optionally keeping only priority 1 for the kernel
 * build. The remaining resources are passed to ClassificationUnitor.Union. Errors reported while
 * uniting or while assigning priorities are logged and raised through OnError.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using JetBrains.Annotations;
using Kontur.FormsClassification.Core.Unitor;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification.Core.Tools
{
    public class ResourceUnitor
    {
        private readonly ILog log;

        public ResourceUnitor(ILog log)
        {
            this.log = log;
        }

        /// <summary>
        /// Raised with the message text after the message is logged; having no subscribers is
        /// allowed.
        /// </summary>
        public event Action<string> OnError;

        [NotNull]
        public Stream ConstructKernelStream([NotNull] IList<NamedStream> resources)
        {
            // Only resources whose root has zone="kernel" get priority 1, so only they pass this
            // filter.
            return ConstructStream(resources, doc => doc.Priority == 1);
        }

        [NotNull]
        public Stream ConstructFullStream([NotNull] IList<NamedStream> resources)
        {
            return ConstructStream(resources);
        }

        [NotNull]
        private Stream ConstructStream([NotNull] IList<NamedStream> resources, [CanBeNull] Func<XmlResource, bool> additionalPredicate = null)
        {
            var filteredResources = Filter(resources).FilteredResources;
            // A null predicate becomes one that accepts every resource, so the full build keeps
            // all classification resources.
            additionalPredicate = additionalPredicate ?? (_ => true);
            var xmlResources = AssignPriorities(filteredResources, additionalPredicate);
            var xmlDocument = ClassificationUnitor.Union(xmlResources, OnResourceUnitingMessageHandle);
            return XmlToStream(xmlDocument);
        }

        private void OnResourceUnitingMessageHandle([NotNull] string message)
        {
            log.Error("BundleManager. An error occurred while uniting resources: " + message);
            OnError?.Invoke(message);
        }

        [NotNull]
        public FilterResult Filter([NotNull] IEnumerable<NamedStream> allResources)
        {
            var result = new FilterResult
                {
                    FilteredResources = new List<NamedStream>(),
                    NotFilteredResources = new List<NamedStream>()
                };
            foreach (var res in allResources)
            {
                try
                {
                    var xmlDocument = new XmlDocument();
                    // Clearing the resolver keeps Load from fetching external entities or DTDs.
                    xmlDocument.XmlResolver = null;
                    // Each stream is rewound before parsing and again before it is wrapped, so
                    // later readers start from the beginning; the new NamedStream holds the same
                    // Stream object.
                    xmlDocument.Load(res.Stream.SeekToOrigin());
                    var rootElement = xmlDocument.DocumentElement;
                    if (rootElement != null && string.Equals(rootElement.Name, "classification", StringComparison.InvariantCultureIgnoreCase))
                        result.FilteredResources.Add(new NamedStream {Name = res.Name, FileName = res.FileName, Stream = res.Stream.SeekToOrigin()});
                    else
                        result.NotFilteredResources.Add(new NamedStream {Name = res.Name, FileName = res.FileName, Stream = res.Stream.SeekToOrigin()});
                }
                catch (XmlException ex)
                {
                    // Unparseable XML is placed with the non-classification resources and logged
                    // rather than thrown; other exception types propagate out of Filter.
                    result.NotFilteredResources.Add(new NamedStream {Name = res.Name, FileName = res.FileName, Stream = res.Stream.SeekToOrigin()});
                    log.Error("Classification: can't load resource named {0} because of {1}. File {0} will be ignored.", res.Name, ex.Message);
                }
            }
            var filteredFiles = string.Join(", ", result.FilteredResources.Select(r => r.Name).ToArray());
            var notFilteredFiles = string.Join(", ", result.NotFilteredResources.Select(r => r.Name).ToArray());
            log.Info("Classification: filtered resources are: {0}", filteredFiles);
            log.Info("Classification: not filtered resources are: {0}", notFilteredFiles);
            return result;
        }

        [NotNull]
        private ICollection<XmlResource> AssignPriorities([NotNull] IEnumerable<NamedStream> allResources, [NotNull] Func<XmlResource, bool> additionalPredicate)
        {
            var xmlResources = new List<XmlResource>();
            var priorities = new Dictionary<string, int>();
            foreach (var namedStream in allResources)
            {
                try
                {
                    var xmlDocument = new XmlDocument();
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(namedStream.Stream.SeekToOrigin());
                    // The default priority is 3; only a root attribute zone exactly equal to
                    // "kernel" lowers it to 1.
                    var priority = 3;
                    var rootElement = xmlDocument.DocumentElement;
                    if (rootElement?.Attributes["zone"]?.Value == "kernel")
                        priority = 1;
                    var xmlResource = new XmlResource {Priority = priority, Xml = xmlDocument, Name = namedStream.Name};
                    // Resources rejected by the predicate are skipped before being recorded, so
                    // the logged priorities list only kept resources.
                    if (!additionalPredicate(xmlResource))
                        continue;
                    xmlResources.Add(xmlResource);
                    // Keyed by name, so a later resource with the same name overwrites the logged
                    // entry while both stay in the list.
                    priorities[namedStream.Name] = priority;
                }
                catch (Exception ex)
                {
                    // Unlike in Filter, any exception here goes through the uniting handler and so
                    // to OnError, and the resource is left out.
                    OnResourceUnitingMessageHandle("Classification: can't load resource named " + namedStream.Name + " because of " + ex.Message + ". File " + namedStream.Name + " will be ignored.");
                }
            }
            var filtered = string.Join(", ", priorities.Select(kvp => $"{{ '{kvp.Key}'-'{kvp.Value}' }}").ToArray());
            log.Info("Classification: resources priorities are: {0}", filtered);
            return xmlResources;
        }

        private static Stream XmlToStream([NotNull] XmlDocument xml)
        {
            // The stream is not disposed here and is left for the caller. Flushing and rewinding
            // make reading start at the first byte of the saved XML.
            var stream = new MemoryStream();
            xml.Save(stream);
            stream.Flush();
            return stream.SeekToOrigin();
        }
    }
}
