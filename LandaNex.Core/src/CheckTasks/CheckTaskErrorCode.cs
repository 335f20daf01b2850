/*
 * Defines URN error identifiers for check tasks, each a child of a "checktasks" node under the
 * shared error namespace, so parsed API errors can be matched by Id.
 */
using Kontur.Api.Errors;
using Kontur.Api;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks
{
    public static class CheckTaskErrorCode
    {
        /// <summary>
        /// Parent node only; the public codes below are what callers compare against.
        /// </summary>
        private static readonly Urn Namespace = Error.Namespace.CreateChild("checktasks");
        public static readonly Urn ConsistencyError = Namespace.CreateChild("consistency");
        public static readonly Urn DocumentPropertyError = Namespace.CreateChild("documentproperty");
        public static readonly Urn WarrantRequestError = Namespace.CreateChild("warrantrequest");
        public static readonly Urn ProtocolMissingError = Namespace.CreateChild("protocolmissing");
    }
}
