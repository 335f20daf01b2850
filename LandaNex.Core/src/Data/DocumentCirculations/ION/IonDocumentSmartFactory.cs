/*
 * Builds an ION request document from a stream. The forms classification first identifies the
 * form, then the documents creator is asked for the old or the new document type. Any
 * classification error is rethrown as a DocumentFormatException, saying the file is not an ION
 * request or is damaged, with the original error kept as the inner exception.
 */
using System;
using System.IO;
using RoboContainer;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    /// <summary>
    /// Создает документы запроса ИОН заданного формата
    /// </summary>
    public class IonDocumentSmartFactory : IIonDocumentSmartFactory
    {
        private readonly IFormsClassification formsClassification;
        private readonly IKELiteDocumentsCreator landaNexDocumentsCreator;

        [RoboContainer.Infection.ContainerConstructor]
        public IonDocumentSmartFactory(IFormsClassification formsClassification, [NotNull] IKELiteDocumentsCreator landaNexDocumentsCreator)
        {
            if (formsClassification == null)
                throw new ArgumentNullException("formsClassification");
            this.formsClassification = formsClassification;
            // A null creator is rejected with a throw expression as it is assigned, after the
            // classification has already been checked.
            this.landaNexDocumentsCreator = landaNexDocumentsCreator ?? throw new ArgumentNullException("landaNexDocumentsCreator");
        }


        public LandaNexDocument Create(Stream content, LandaNexInputProperties inputProperties)
        {
            LandaNexForm form;
            try
            {
                form = formsClassification.ResolveForm(content);
            }
            catch (Exception e)
            {
                throw new DocumentFormatException("Неверный формат документа. Файл не является запросом ИОН или поврежден.", e);
            }

            var ionRequestFormat = formsClassification.GetIonRequestFormat(form);
            // Only the Old format gets the old document type; any other format the classification
            // returns takes the new-document path.
            if (ionRequestFormat == IonRequestFormat.Old)
                return landaNexDocumentsCreator.GetLandaNexIonDocumentOld(content, inputProperties);
            return landaNexDocumentsCreator.GetLandaNexIonDocument(content, inputProperties);
        }
    }
}
