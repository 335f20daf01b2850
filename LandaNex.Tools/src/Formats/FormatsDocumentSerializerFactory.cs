/*
 * Builds FormatsDocumentSerializer instances; each Create call wraps the documents factory
 * returned by DocumentsFactoryCreator.Get for the stored classification provider.
 */
using System;

using JetBrains.Annotations;

using Kontur.FormsClassification.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats
{
    public class FormatsDocumentSerializerFactory : IFormatsDocumentSerializerFactory
    {
        private readonly IClassificationProvider classificationProvider;

        public FormatsDocumentSerializerFactory([NotNull] IClassificationProvider classificationProvider)
        {
            // A null provider fails here, at construction, and not later in Create.
            this.classificationProvider = classificationProvider ?? throw new ArgumentNullException(nameof(classificationProvider));
        }

        public IFormatsDocumentSerializer Create()
        {
            return new FormatsDocumentSerializer(DocumentsFactoryCreator.Get(classificationProvider));
        }
    }
}
