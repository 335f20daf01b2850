/*
 * Wraps a read-only string dictionary of form properties and exposes known keys as string
 * accessors; a missing key gives null.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data
{
    public class LandaNexFormAttributes
    {
        private readonly IReadOnlyDictionary<string, string> attributes;

        public LandaNexFormAttributes([NotNull] IReadOnlyDictionary<string, string> attributes)
        {
            this.attributes = attributes ?? throw new ArgumentNullException(nameof(attributes));
        }

        /// <summary>
        /// The key is built per editor: editorName "x" looks up "x:editorFufSizeLimit".
        /// </summary>
        public string GetFufSizeLimitFor(string editorName)
        {
            return Find(editorName + ":editorFufSizeLimit");
        }
        
        public string AttachmentFor => Find("attachmentFor");
        
        public string UseAsyncCheck => Find("useAsyncCheck");

        public string IgnoreMriCodeCheck => Find("ignoreMriCodeCheck");
        public string PossibilitySending => Find("possibility:sending");
        public string Editors => Find("editors");
        public string PossibilitySendingMessage => Find("possibility:sendingMessage");
        public string VersForm => Find("ВерсФорм");
        public string VerFOtch => Find("ВерФОтч");

        /// <summary>
        /// No parsing happens here; flags such as UseAsyncCheck stay raw strings.
        /// </summary>
        private string Find(string key)
        {
            return attributes.ContainsKey(key) ? attributes[key] : null;
        }
    }
}
