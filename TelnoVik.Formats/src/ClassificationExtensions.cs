/*
 * Resolves a form from a stream and returns its id as gfv. The stream is rewound when seekable so
 * callers can read it again. For the "stat" scenario only, a ResolveException gives a null form
 * with a fixed gfv instead of propagating.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Kontur.FormsClassification;
using Kontur.FormsClassification.Core.Resolver;
using Kontur.FormsClassification.Resolver;

namespace TelnoVik.Formats
{
    internal static class ClassificationExtensions
    {
        public static Form Resolve(this IResolver resolver, Stream content, string scenarioName, out int gfv)
        {
            Form form;
            try
            {
                form = Resolve(content, scenarioName, resolver);
                gfv = form.Id;
            }
            catch (ResolveException)
            {
                // Every other scenario rethrows, so callers outside "stat" never get a null form
                // from this method.
                if (scenarioName != "stat")
                    throw;

                gfv = 400101;
                form = null;
            }
            return form;
        }

        private static Form Resolve(Stream content, string scenarioName, IResolver resolver)
        {
            var form = resolver.Resolve(content, scenarioName);
            // The rewind happens only after a successful resolve, since an exception skips it.
            if (content.CanSeek)
                content.Seek(0, SeekOrigin.Begin);
            return form;
        }
    }
}
