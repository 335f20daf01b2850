/*
 * Turns a failed HTTP call to the printing service into a typed exception. OnExceptionReceived
 * never returns normally: every path throws. The response body is decoded as UTF-8 and
 * deserialized into FSprinterHttpErrorResponse. Any failure in that chain yields a generic
 * FSPrinterException that wraps only the WebException. A parsed body is logged, then its ErrorCode
 * picks the exception type. The code-to-type mapping is the same as in
 * PrintResultCreator.GetExceptionFor, so the two should be changed together.
 */
using System;
using System.Net;
using System.Text;
using JetBrains.Annotations;
using KE.API.FSprinterV3.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;
using log4net;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService
{
    public class FSprinterHttpExceptionHandler : IFSprinterHttpExceptionHandler
    {
        public FSprinterHttpExceptionHandler([NotNull] IJsonSerializerWrapper jsonSerializer)
        {
            if (jsonSerializer == null)
                throw new ArgumentNullException("jsonSerializer");
            this.jsonSerializer = jsonSerializer;
        }

        /// <summary>
        /// Both parameters may be null. A null responseData goes straight to the generic exception,
        /// and a null webException simply means no inner exception.
        /// </summary>
        public void OnExceptionReceived([CanBeNull] WebException webException, [CanBeNull] byte[] responseData)
        {
            var fSprinterHttpErrorResponse = TryParse(responseData);
            // The parse failure has already been logged inside TryParse, so no further logging
            // happens on this path.
            if (fSprinterHttpErrorResponse == null)
                throw new FSPrinterException(webException);
            log.Error(
                "Error during printing on fsprinter. (error code = '" + fSprinterHttpErrorResponse.ErrorCode + "', error message = '" + fSprinterHttpErrorResponse.Message + "')",
                webException);
            // Codes are compared case-sensitively. Any other code, including null, falls to the
            // default branch, which embeds the code in the user message.
            switch (fSprinterHttpErrorResponse.ErrorCode)
            {
            case "ResolveFailed":
                throw new FSPrinterResolveFailedException(fSprinterHttpErrorResponse, webException);
            case "GfvIsNotSupported":
                throw new FSPrinterGfvIsNotSupportedException(fSprinterHttpErrorResponse, webException);
            case "UnknownTask":
                throw new FSPrinterNotFoundException(fSprinterHttpErrorResponse, webException);
            default:
                throw new FSPrinterException(fSprinterHttpErrorResponse.ErrorCode, fSprinterHttpErrorResponse, webException);
            }
        }

        /// <summary>
        /// Returns null in three cases, each logged separately: empty or missing data, decoding
        /// failure, and deserialization failure. The callers treat all three the same way.
        /// </summary>
        private FSprinterHttpErrorResponse TryParse(byte[] responseData)
        {
            if (responseData == null || responseData.Length == 0)
            {
                log.Error("Response from server is null or empty");
                return null;
            }
            var jsonString = TyrGetJsonString(responseData);
            if (jsonString == null)
                return null;
            try
            {
                return jsonSerializer.Deserialize<FSprinterHttpErrorResponse>(jsonString);
            }
            catch (Exception ex)
            {
                // The raw response text is logged in full, so a maintainer can see what the server
                // actually returned.
                log.Error("Error during deserialize server response string to error object." + Environment.NewLine + " ResponseString='" + jsonString + "'", ex);
                return null;
            }
        }

        private string TyrGetJsonString(byte[] responseData)
        {
            try
            {
                // Encoding.UTF8 replaces invalid byte sequences instead of throwing, so malformed
                // bodies usually reach the deserializer and fail there.
                return Encoding.UTF8.GetString(responseData);
            }
            catch (Exception ex)
            {
                log.Error("Error during decoding response from server", ex);
                return null;
            }
        }

        private readonly IJsonSerializerWrapper jsonSerializer;
        private readonly ILog log = LogManager.GetLogger("");
    }
}
