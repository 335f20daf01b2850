/*
 * Base type for every printing-service error in this namespace. PrintedFormsClient catches exactly
 * this type to turn failures into failed PrintResults. Each constructor forwards the message and
 * inner exception to HttpServiceException with false as the third argument. The two structured
 * overloads also render their error object into a multi-line TechInformation text for support. A
 * null error object, or the message-only constructor, leaves TechInformation null.
 */
using System.Text;
using JetBrains.Annotations;
using KE.API.FSprinterV3.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions
{
    public class FSPrinterServiceException : HttpServiceException, IPrintedFormsException, IExceptionWithTechInformation
    {
        /// <summary>
        /// Subclasses call this with true, so the flag's default matters only for direct use of
        /// this type.
        /// </summary>
        public FSPrinterServiceException([NotNull] string errorMessage, [CanBeNull] System.Exception exception = null, bool doNotWrapInKEWebServiceException = true)
            : base(errorMessage, exception, false, doNotWrapInKEWebServiceException)
        {
        }

        public FSPrinterServiceException([NotNull] string errorMessage, [CanBeNull] ErrorInfo errorInfo, [CanBeNull] System.Exception exception = null, bool doNotWrapInKEWebServiceException = true)
            : base(errorMessage, exception, false, doNotWrapInKEWebServiceException)
        {
            // TechInformation is get-only, so it can be set only here in the constructor.
            TechInformation = GetTechInformation(errorInfo);
        }

        public FSPrinterServiceException([NotNull] string errorMessage, [CanBeNull] FSprinterHttpErrorResponse errorResponse, [CanBeNull] System.Exception exception = null,
                                         bool doNotWrapInKEWebServiceException = true)
            : base(errorMessage, exception, false, doNotWrapInKEWebServiceException)
        {
            TechInformation = GetTechInformation(errorResponse);
        }

        /// <summary>
        /// A brace-delimited block with one tab-indented "Key: value" line per field. For example,
        /// an ErrorInfo with code "UnknownTask" and status 404 yields lines "ClassName: ErrorInfo",
        /// "HttpStatusCode: 404" and "ErrorCode: UnknownTask", followed by the Message and
        /// Exception lines. It is null when no error object was supplied.
        /// </summary>
        public string TechInformation { get; }

        /// <summary>
        /// UserMessage is labelled "Message" and SystemMessage is labelled "Exception", so the
        /// layout matches the HTTP-response variant below.
        /// </summary>
        private string GetTechInformation(ErrorInfo errorInfo)
        {
            if (errorInfo == null)
                return null;
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("{");
            stringBuilder.AppendLine("\tClassName: ErrorInfo");
            stringBuilder.AppendLine("\tHttpStatusCode: " + errorInfo.HttpStatusCode);
            stringBuilder.AppendLine("\tErrorCode: " + errorInfo.ErrorCode);
            stringBuilder.AppendLine("\tMessage: " + errorInfo.UserMessage);
            stringBuilder.AppendLine("\tException: " + errorInfo.SystemMessage);
            stringBuilder.AppendLine("}");
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The HTTP response has no status code field, so that line is absent here.
        /// </summary>
        private string GetTechInformation(FSprinterHttpErrorResponse errorResponse)
        {
            if (errorResponse == null)
                return null;
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("{");
            stringBuilder.AppendLine("\tClassName: FSprinterHttpErrorResponse");
            stringBuilder.AppendLine("\tErrorCode: " + errorResponse.ErrorCode);
            stringBuilder.AppendLine("\tMessage: " + errorResponse.Message);
            stringBuilder.AppendLine("\tException: " + errorResponse.Exception);
            // The Properties section is written only for a non-null, non-empty dictionary, with
            // each pair on its own double-tab-indented line. If it is null or empty, the block
            // ends right after the Exception line.
            if (errorResponse.Properties != null && errorResponse.Properties.Count > 0)
            {
                stringBuilder.AppendLine("\tProperties:");
                foreach (var keyValuePair in errorResponse.Properties)
                    stringBuilder.AppendLine("\t\t" + keyValuePair.Key + ": " + keyValuePair.Value);
            }
            stringBuilder.AppendLine("}");
            return stringBuilder.ToString();
        }
    }
}
