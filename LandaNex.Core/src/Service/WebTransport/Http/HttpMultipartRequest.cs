/*
 * Builds and sends a multipart/form-data POST over a caller-supplied HttpWebRequest. The
 * constructor fixes a boundary and sets the content type, keep-alive and no 100-continue on the
 * request. AddParameter, AddFile and AddStream collect parts keyed by name. Post sets the content
 * length when every part can report it, writes each part after a boundary line, closes with the
 * final boundary and returns the response. Dispose releases file and stream parts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http
{
    /// <summary>
    /// MIME multipart HTTP request.
    /// </summary>
    public class HttpMultipartRequest : IDisposable
    {
        private readonly HttpWebRequest httpWebRequest;

        /// <summary>
        /// Keyed by part name, so adding a second part with an existing name throws from
        /// Dictionary.Add.
        /// </summary>
        private readonly Dictionary<string, HttpMultipartParameter> parameters;

        private string boundary;
        private byte[] boundaryBytes;
        private byte[] lastBoundaryBytes;

        public HttpMultipartRequest(HttpWebRequest httpWebRequest)
        {
            this.httpWebRequest = httpWebRequest;
            parameters = new Dictionary<string, HttpMultipartParameter>();
            InitializeMultipartRequest();
        }

        public void Dispose()
        {
            foreach (var p in parameters)
            {
                if (p.Value is IDisposable) ((IDisposable)p.Value).Dispose();
            }
        }

        public void AddParameter(string name, string value)
        {
            if(name == null || value == null)
                throw new ArgumentNullException();

            parameters.Add(name, new HttpMultipartStringParameter(name, value));
        }

        public void AddFile(string name, string path, string filename)
        {
            if (name == null || path == null || filename == null)
                throw new ArgumentNullException();

            // The file is opened at once, read-only with read sharing, and stays open until the
            // part is written or the request is disposed.
            var fileStream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            parameters.Add(name, new HttpMultipartFileParameter(name, fileStream, filename));
        }

        public void AddStream(string name, Stream stream, string filename)
        {
            if(name == null || stream == null || filename == null)
                throw new ArgumentNullException();

            parameters.Add(name, new HttpMultipartFileParameter(name, stream, filename));
        }

        public HttpWebResponse Post()
        {
            httpWebRequest.Method = "POST";

            // If any part cannot report its length, NotSupportedException leaves ContentLength
            // unset and the body is still written.
            try
            {
                var contentLength = GetMultipartContentLength();
                httpWebRequest.ContentLength = contentLength;
            }
            catch (NotSupportedException)
            {
            }

            using (var stream = httpWebRequest.GetRequestStream())
            {
                foreach (var p in parameters)
                {
                    stream.Write(boundaryBytes, 0, boundaryBytes.Length);
                    p.Value.WriteParameter(stream);
                }

                stream.Write(lastBoundaryBytes, 0, lastBoundaryBytes.Length);
            }

            return (HttpWebResponse)httpWebRequest.GetResponse();
        }

        private void InitializeMultipartRequest()
        {
            // The boundary is a run of dashes plus the current tick count in hex, so it changes
            // per request. Every part is preceded by CRLF, two dashes and the boundary, and the
            // body ends with the same line plus two trailing dashes.
            boundary = "----------------------------" + DateTime.Now.Ticks.ToString("x");
            boundaryBytes = Encoding.ASCII.GetBytes("\r\n--" + boundary);
            lastBoundaryBytes = Encoding.ASCII.GetBytes("\r\n--" + boundary + "--");
            httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;
            httpWebRequest.ServicePoint.Expect100Continue = false; // Чтобы сразу передать данные вместе с HttpWebRequest
            httpWebRequest.KeepAlive = true;
        }

        private long GetMultipartContentLength()
        {
            long result = 0;
            foreach (var p in parameters)
            {
                // Each part costs its boundary line plus its header and value bytes; the closing
                // boundary is added once at the end.
                var length = boundaryBytes.Length + p.Value.GetLength();
                if (length == -1) return -1;
                result += length;
            }
            return result + lastBoundaryBytes.Length;
        }
    }
}
