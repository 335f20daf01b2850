/*
 * Exception for failed HTTP service calls, carrying the status code, the raw response body and two
 * flags that steer how HttpConnector wraps it. The short WebException constructors funnel into two
 * full constructors, which read the status code when the response is an HttpWebResponse. Those
 * short constructors default to ResponseHandled false and DoNotWrapInKEWebServiceException true,
 * so HttpConnector lets the exception out unwrapped. The message-only constructors default both
 * flags to false.
 */
using System;
using System.Net;

// ReSharper disable once CheckNamespace

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    public class HttpServiceException : ApplicationException
    {
        /// <summary>
        /// Leaves HttpStatusCode and ResponseData null; with both flags false, HttpConnector wraps
        /// this exception and attaches the body text.
        /// </summary>
        [Obsolete("Старайся не использовать этот конструктор")]
        public HttpServiceException(string message, bool responseHandled = false, bool doNotWrapInKeWebServiceException = false)
            : base(message)
        {
            DoNotWrapInKEWebServiceException = doNotWrapInKeWebServiceException;
            ResponseHandled = responseHandled;
        }

        [Obsolete("Старайся не использовать этот конструктор")]
        public HttpServiceException(string message, Exception exception, bool responseHandled = false, bool doNotWrapInKeWebServiceException = false)
            : base(message, exception)
        {
            DoNotWrapInKEWebServiceException = doNotWrapInKeWebServiceException;
            ResponseHandled = responseHandled;
        }

        public HttpServiceException(WebException webException)
            : this(webException, false, true)
        {
        }

        public HttpServiceException(WebException webException, byte[] responseData)
            : this(webException, false, true, responseData)
        {
        }

        public HttpServiceException(WebException webException, byte[] responseData, string message)
            : this(webException, false, true, responseData, message)
        {
        }

        public HttpServiceException(WebException webException, bool responseHandled, bool doNotWrapInKeWebServiceException)
            : this(webException, responseHandled, doNotWrapInKeWebServiceException, null)
        {
        }

        /// <summary>
        /// The message comes from the WebException, which also becomes the inner exception.
        /// HttpStatusCode stays null when the response is absent or not HTTP.
        /// </summary>
        public HttpServiceException(WebException webException, bool responseHandled, bool doNotWrapInKeWebServiceException, byte[] responseData)
            : base(webException.Message, webException)
        {
            var httpWebResponse = webException.Response as HttpWebResponse;
            HttpStatusCode = httpWebResponse != null ? httpWebResponse.StatusCode : (HttpStatusCode?)null;
            ResponseHandled = responseHandled;
            DoNotWrapInKEWebServiceException = doNotWrapInKeWebServiceException;
            ResponseData = responseData;
        }

        /// <summary>
        /// Reached only from the three-argument public constructor. It appends the extra message
        /// after a space, so "Timeout" and "retry later" give "Timeout retry later".
        /// </summary>
        private HttpServiceException(WebException webException, bool responseHandled, bool doNotWrapInKeWebServiceException, byte[] responseData, string message)
            : base(webException.Message + " " + message, webException)
        {
            var httpWebResponse = webException.Response as HttpWebResponse;
            HttpStatusCode = httpWebResponse != null ? httpWebResponse.StatusCode : (HttpStatusCode?)null;
            ResponseHandled = responseHandled;
            DoNotWrapInKEWebServiceException = doNotWrapInKeWebServiceException;
            ResponseData = responseData;
        }

        /// <summary>
        /// Null when built from a message alone or when the WebException had no HTTP response.
        /// </summary>
        public HttpStatusCode? HttpStatusCode { get; }
        /// <summary>
        /// Null unless a constructor taking the body bytes was used.
        /// </summary>
        public byte[] ResponseData { get; }

        /// <summary>
        ///     Нужно постараться избавиться от этого свойства
        /// </summary>
        [Obsolete("Нужно постараться избавиться от этого свойства")]
        public bool ResponseHandled { get; }

        /// <summary>
        ///     Нужно постараться избавиться от этого свойства
        /// </summary>
        [Obsolete("Нужно постараться избавиться от этого свойства")]
        public bool DoNotWrapInKEWebServiceException { get; }
    }
}
