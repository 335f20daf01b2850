/*
 * Methods that return raw results cast the invoker's reply straight to byte[], bool or DateTime.
 * Methods that return documents go through Call and ToXml, which encode and decode with the
 * serializer's own Encoding, so requests and replies use the same byte form. The proxy wrapper is
 * the default Invoker and is the only source of the URL and response headers, so Uri and
 * GetServerInfo keep reading it even after Invoker has been replaced.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.News;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.Format4;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Soap
{
    /// <summary>
    /// The legacy SOAP web service of one account: every call goes by its operation name through
    /// the invoker, the XML documents travel as strings.
    /// </summary>
    public class KEWebService : IKEWebService
    {
        /// <summary>
        /// The wrapper is also kept in its own field because Uri and GetServerInfo need it whatever
        /// Invoker later becomes; a null wrapper throws ArgumentNullException.
        /// </summary>
        public KEWebService([NotNull] KeWebServiceProxyWrapper proxy)
        {
            this.proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
            // Replacing Invoker later redirects every remote call but leaves Uri and GetServerInfo
            // tied to this proxy.
            Invoker = proxy;
        }

        public byte[] ExchangePackage(byte[] serializedPackage)
        {
            return (byte[])Invoker.InvokeMethod("ExchangePackage", serializedPackage);
        }

        public bool LandaNexNeedsUpdate(string landaNexVersion)
        {
            // The reply is unboxed to bool, so a null or non-bool result throws at the cast.
            return (bool)Invoker.InvokeMethod("LandaNexNeedsUpdate", landaNexVersion);
        }

        public ResponseNewsLog RequestInformation2(string infoType, RequestNewsLog request)
        {
            return Call(new ResponseNewsLogSerializer(), "RequestInformation2", infoType, ToXml(new RequestNewsLogSerializer(), request));
        }

        /// <summary>
        /// The remote operation is PFR_GetDCNewsForOrganizationsNew, whose name differs from this
        /// method's; the request travels as an XML string.
        /// </summary>
        public SelectedEvents RequestPFRLog(EventsSelectionRequest request)
        {
            return Call(new SelectedEventsSerializer(), "PFR_GetDCNewsForOrganizationsNew", ToXml(new EventsSelectionRequestSerializer(), request));
        }

        public byte[] GetPFRPackage(Guid orgId, Guid packageId)
        {
            // Calls the PFR_GetPackageNew operation; a result that is not a byte[] throws
            // InvalidCastException at the cast.
            return (byte[])Invoker.InvokeMethod("PFR_GetPackageNew", orgId, packageId);
        }

        public SelectedEvents RequestPfrLetterLog(EventsSelectionRequest request)
        {
            return Call(new SelectedEventsSerializer(), "PFR_GetLetterDCNewsForOrganizations", ToXml(new EventsSelectionRequestSerializer(), request));
        }

        /// <summary>
        /// The organization id and the raw package bytes are passed unchanged; only the reply is
        /// parsed as XML.
        /// </summary>
        public SendPackageFormat4Response SendPfrLetterPackage(Guid orgId, byte[] data)
        {
            return Call(new SendPackageFormat4ResponseSerializer(), "PFR_SendLetterPackage", orgId, data);
        }

        public byte[] GetPfrLetterPackage(Guid id, Guid packageId)
        {
            return (byte[])Invoker.InvokeMethod("PFR_GetLetterPackage", id, packageId);
        }

        public byte[] FindGPRCert(string thumbPrint)
        {
            return (byte[])Invoker.InvokeMethod("GPR_FindCert", thumbPrint);
        }

        public byte[] GetGPRPackage(string packageId)
        {
            return (byte[])Invoker.InvokeMethod("GPR_GetPackage", packageId);
        }

        public byte[] GetLetterPackage(string packageId)
        {
            return (byte[])Invoker.InvokeMethod("LETTER_GetPackage", packageId);
        }

        public SendPackageFormat4Response SendLetterPackage(byte[] packageContent)
        {
            return Call(new SendPackageFormat4ResponseSerializer(), "LETTER_SendPackage", packageContent);
        }

        public WarrantInfo GetWarrantInfo(byte[] reportDescription, string certThubmprint)
        {
            return Call(new WarrantInfoSerializer(), "FNS534_GetWarrantInfo", reportDescription, certThubmprint);
        }

        /// <summary>
        /// The reply is unboxed to DateTime, so a null or non-DateTime result throws.
        /// </summary>
        public DateTime GetUtcNow()
        {
            return (DateTime)Invoker.InvokeMethod("UtcNow");
        }

        /// <summary>
        /// Reads the URL and ResponseHeaders from the proxy itself, not through Invoker.
        /// </summary>
        public ServerInfo GetServerInfo()
        {
            return new ServerInfo(Uri, proxy.ResponseHeaders);
        }

        /// <summary>
        /// A new Uri is parsed from proxy.Url on every read; a relative or malformed Url throws
        /// UriFormatException.
        /// </summary>
        public Uri Uri => new Uri(proxy.Url);

        /// <summary>
        /// Settable so calls can be routed through another invoker; the constructor sets it to the
        /// proxy wrapper.
        /// </summary>
        public IWebServiceInvoker Invoker { get; set; }

        /// <summary>
        /// Serializes the document to bytes, then decodes them with the serializer's Encoding, so
        /// the string matches how Call re-encodes replies.
        /// </summary>
        private static string ToXml<T>(DocumentSerializer<T> serializer, T document)
        {
            return serializer.Encoding.GetString(serializer.Serialize(document));
        }

        /// <summary>
        /// The invoker must return a string; Call re-encodes it with the serializer's Encoding and
        /// deserializes it. A null reply passes the cast but makes GetBytes throw.
        /// </summary>
        private T Call<T>(DocumentSerializer<T> serializer, string methodName, params object[] args)
        {
            var xml = (string)Invoker.InvokeMethod(methodName, args);
            return serializer.DeSerialize(serializer.Encoding.GetBytes(xml));
        }

        private readonly KeWebServiceProxyWrapper proxy;
    }
}
