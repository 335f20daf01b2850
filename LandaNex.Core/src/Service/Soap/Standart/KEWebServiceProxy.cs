/*
 * Each public method is a blocking call. It hands its own name and its arguments, in declaration
 * order, to the inherited Invoke. Invoke builds the request from that method's SoapDocumentMethod
 * attribute, posts it to Url and returns the decoded values as an object array whose element 0 is
 * the result. Url, timeouts and credentials belong to the SoapHttpClientProtocol instance and are
 * shared by all calls. The name string passed to Invoke must equal the C# method name, because
 * Invoke looks up the method metadata by that name.
 */
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart
{
    /// <summary>
    /// SOAP 1.1 proxy of the legacy KEWebService (document/literal, wrapped; XML namespace http://tempuri.org/,
    /// SOAPAction "http://tempuri.org/{operation}", all POSTed to Url): the body holds the element {operation} with the
    /// parameters as child elements of the names below, the answer {operation}Response with {operation}Result. Byte
    /// arrays go as base64, the XML documents (news and events requests and responses, send responses, warrant info)
    /// as strings. Operations:
    ///   ExchangePackage(serializedPackage: base64) -> base64
    ///   LandaNexNeedsUpdate(landaNexVersion) -> boolean
    ///   RequestInformation2(infoType, request: RequestNewsLog XML) -> ResponseNewsLog XML
    ///   PFR_GetDCNewsForOrganizationsNew(request: EventsSelectionRequest XML) -> SelectedEvents XML
    ///   PFR_GetPackageNew(orgId: guid, packageId: guid) -> base64
    ///   PFR_GetLetterDCNewsForOrganizations(request: EventsSelectionRequest XML) -> SelectedEvents XML
    ///   PFR_SendLetterPackage(orgId: guid, data: base64) -> SendPackageResponse XML
    ///   PFR_GetLetterPackage(orgId: guid, packageId: guid) -> base64
    ///   GPR_FindCert(thumbprint) -> base64
    ///   GPR_GetPackage(packageId) -> base64
    ///   LETTER_GetPackage(packageId) -> base64
    ///   LETTER_SendPackage(packageContent: base64) -> SendPackageResponse XML
    ///   FNS534_GetWarrantInfo(reportDescription: base64, certThumbprint) -> WarrantInfo XML
    ///   UtcNow() -> dateTime
    /// A fault is a SoapException.
    /// </summary>
    [WebServiceBinding(Name = "KEWebServiceSoap", Namespace = ns)]
    public class KEWebServiceProxy : SoapHttpClientProtocol
    {
        /// <summary>
        /// The attribute makes the SOAPAction ns followed by the operation name, and it wraps the
        /// parameters in an element of that name in ns. The same pattern repeats on every method
        /// below, so a new operation needs all three ns settings.
        /// </summary>
        [SoapDocumentMethod(ns + "ExchangePackage", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] ExchangePackage(byte[] serializedPackage)
        {
            // The byte array travels as base64 both ways; a nil result casts to a null array
            // rather than failing.
            return (byte[])Invoke("ExchangePackage", new object[] {serializedPackage})[0];
        }

        [SoapDocumentMethod(ns + "LandaNexNeedsUpdate", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool LandaNexNeedsUpdate(string landaNexVersion)
        {
            return (bool)Invoke("LandaNexNeedsUpdate", new object[] {landaNexVersion})[0];
        }

        [SoapDocumentMethod(ns + "RequestInformation2", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string RequestInformation2(string infoType, string request)
        {
            // Argument order matters: Invoke pairs values with parameters by position, so infoType
            // must come before request.
            return (string)Invoke("RequestInformation2", new object[] {infoType, request})[0];
        }

        [SoapDocumentMethod(ns + "PFR_GetDCNewsForOrganizationsNew", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string PFR_GetDCNewsForOrganizationsNew(string request)
        {
            return (string)Invoke("PFR_GetDCNewsForOrganizationsNew", new object[] {request})[0];
        }

        [SoapDocumentMethod(ns + "PFR_GetPackageNew", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] PFR_GetPackageNew(Guid orgId, Guid packageId)
        {
            // Both ids are Guids, so swapping orgId and packageId in the array would still
            // serialize, just under each other's element names.
            return (byte[])Invoke("PFR_GetPackageNew", new object[] {orgId, packageId})[0];
        }

        [SoapDocumentMethod(ns + "PFR_GetLetterDCNewsForOrganizations", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string PFR_GetLetterDCNewsForOrganizations(string request)
        {
            return (string)Invoke("PFR_GetLetterDCNewsForOrganizations", new object[] {request})[0];
        }

        [SoapDocumentMethod(ns + "PFR_SendLetterPackage", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string PFR_SendLetterPackage(Guid orgId, byte[] data)
        {
            // The letter bytes go as base64; the returned string is the SendPackageResponse XML,
            // left unparsed here.
            return (string)Invoke("PFR_SendLetterPackage", new object[] {orgId, data})[0];
        }

        [SoapDocumentMethod(ns + "PFR_GetLetterPackage", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] PFR_GetLetterPackage(Guid orgId, Guid packageId)
        {
            return (byte[])Invoke("PFR_GetLetterPackage", new object[] {orgId, packageId})[0];
        }

        [SoapDocumentMethod(ns + "GPR_FindCert", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] GPR_FindCert(string thumbprint)
        {
            // The thumbprint goes as plain text, and the base64 answer is returned as raw bytes
            // without further checks.
            return (byte[])Invoke("GPR_FindCert", new object[] {thumbprint})[0];
        }

        [SoapDocumentMethod(ns + "GPR_GetPackage", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] GPR_GetPackage(string packageId)
        {
            return (byte[])Invoke("GPR_GetPackage", new object[] {packageId})[0];
        }

        [SoapDocumentMethod(ns + "LETTER_GetPackage", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public byte[] LETTER_GetPackage(string packageId)
        {
            return (byte[])Invoke("LETTER_GetPackage", new object[] {packageId})[0];
        }

        [SoapDocumentMethod(ns + "LETTER_SendPackage", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string LETTER_SendPackage(byte[] packageContent)
        {
            return (string)Invoke("LETTER_SendPackage", new object[] {packageContent})[0];
        }

        [SoapDocumentMethod(ns + "FNS534_GetWarrantInfo", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string FNS534_GetWarrantInfo(byte[] reportDescription, string certThumbprint)
        {
            // The parameters are mixed: reportDescription goes as base64, then certThumbprint as
            // text. The WarrantInfo XML comes back as a string for the caller to parse.
            return (string)Invoke("FNS534_GetWarrantInfo", new object[] {reportDescription, certThumbprint})[0];
        }

        [SoapDocumentMethod(ns + "UtcNow", RequestNamespace = ns, ResponseNamespace = ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public DateTime UtcNow()
        {
            // An empty array, not null, stands for an operation with no parameters; the server
            // time arrives as an xsd dateTime and is unboxed to DateTime.
            return (DateTime)Invoke("UtcNow", new object[0])[0];
        }

        /// <summary>
        /// One constant serves as the binding namespace, the SOAPAction prefix and the request and
        /// response namespace; for example, ns + "UtcNow" is the SOAPAction of UtcNow. Changing it
        /// changes the wire format of every call.
        /// </summary>
        private const string ns = "http://tempuri.org/";
    }
}
