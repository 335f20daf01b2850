/*
 * Base for extractors that publish named value getters for one document type. Subclasses call
 * RegisterDelegate in their constructors, and each typed getter is wrapped into a function from
 * IDocument to object and stored in converters. DocumentPropertiesFactory merges these converters
 * for every extractor whose IsSuitableFor accepts the document type.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.PropertyExtractors
{
    public abstract class BaseDocumentPropertyExtractor<TDocument> : IDocumentPropertyExtractor where TDocument : IDocument
    {

        /// <summary>
        /// True for TDocument itself and for any type derived from it or implementing it, so one
        /// extractor serves several concrete document types.
        /// </summary>
        public bool IsSuitableFor(Type documentType)
        {
            return typeof(TDocument).IsAssignableFrom(documentType);
        }

        public Dictionary<string, Func<IDocument, object>> Converters
        {
            get { return converters; }
        }

        /// <summary>
        /// Each RegisterDelegate overload only forwards to Add; the overloads differ only in the
        /// getter's result type.
        /// </summary>
        protected void RegisterDelegate(string propertyName, Func<TDocument, System.Guid> valueGetter)
        {
            Add(propertyName, valueGetter);
        }

        protected void RegisterDelegate(string propertyName, Func<TDocument, string> valueGetter)
        {
            Add(propertyName, valueGetter);
        }

        protected void RegisterDelegate(string propertyName, Func<TDocument, System.Enum> valueGetter)
        {
            Add(propertyName, valueGetter);
        }

        protected void RegisterDelegate(string propertyName, Func<TDocument, DCType> valueGetter)
        {
            Add(propertyName, valueGetter);
        }

        protected void RegisterDelegate(string propertyName, Func<TDocument, long> valueGetter)
        {
            Add(propertyName, valueGetter);
        }

        protected void RegisterDelegate(string propertyName, Func<TDocument, DateTime?> valueGetter)
        {
            Add(propertyName, valueGetter);
        }

        private void Add<TResult>(string propertyName, Func<TDocument, TResult> valueGetter)
        {
            // The wrapper casts to TDocument, which throws InvalidCastException for a document
            // IsSuitableFor would reject; value-type results are boxed to object. Registering the
            // same name twice in one extractor throws ArgumentException from Dictionary.Add.
            converters.Add(propertyName, doc => valueGetter((TDocument)doc));
        }

        private readonly Dictionary<string, Func<IDocument, object>> converters = new Dictionary<string, Func<IDocument, object>>();
    }
}
