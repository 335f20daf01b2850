/*
 * Base for converters that turn a format document into a LandaNex document. ToLandaNexDocument
 * gets an empty target from the subclass through CreateDocument, then fills it through
 * FillSpecifiedFields. This base copies Gfv and the converted additional properties, and overrides
 * call it first before adding their own fields.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Formats.Converters
{
    #region using

    using System;

    using TelnoVik.Formats;
    using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

    #endregion

    public abstract class DocumentConverterBase<T, K> : IDocumentConverter<T, K>
        where T : LandaNexDocument
        where K : IDocument
    {
        protected DocumentConverterBase([NotNull] IAdditionalPropertiesConverter additionalPropertiesConverter)
        {
            if(additionalPropertiesConverter == null)
                throw new ArgumentNullException("additionalPropertiesConverter");
            this.additionalPropertiesConverter = additionalPropertiesConverter;
        }

        public T ToLandaNexDocument(K document)
        {
            T retval = CreateDocument();
            FillSpecifiedFields(retval, document);
            return retval;
        }

        protected abstract T CreateDocument();

        protected virtual void FillSpecifiedFields(T landaNexDocument, K document)
        {
            // The caller must pass a non-null document. Its additional properties are converted
            // before any field is assigned.
            LandaNexAdditionalProperties landaNexAdditionalProperties = additionalPropertiesConverter.Convert(document.AdditionalProperties);
            landaNexDocument.Gfv = document.Gfv;
            landaNexDocument.AdditionalProperties = landaNexAdditionalProperties;
        }
        
        private readonly IAdditionalPropertiesConverter additionalPropertiesConverter;
    }
}
