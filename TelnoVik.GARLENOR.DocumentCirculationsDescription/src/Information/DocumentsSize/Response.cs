/*
 * Response holding an array of DCDocumentSizes, marked Deserializable. Its private parameterless
 * constructor leaves the array null and permits creation through non-public access before the
 * field is filled.
 */
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information.DocumentsSize
{
    [Deserializable]
    public class Response
    {
        public Response(DCDocumentSizes[] dcDocumentSizes) 
        {
            this.dcDocumentSizes = dcDocumentSizes;
        }

        private Response() { }

        #region Свойства

        public DCDocumentSizes[] DCDocumentSizes
        {
            get { return dcDocumentSizes; }
        }

        #endregion

        #region Поля

        private DCDocumentSizes[] dcDocumentSizes;

        #endregion
    }
}
