/*
 * Picks the ISignatureService for a document, given as IDocument, as LandaNexDocument or as a bare
 * type name. Each overload asks the detector for a concrete service type and looks that type up in
 * a dictionary of injected services keyed by their runtime type. The dictionary is built lazily
 * once, under a lock. An overload whose detected type has no matching instance throws
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LandaNex.Common.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Signing.Services
{
    public class SignatureServiceSelector : ISignatureServiceSelector
    {
        public SignatureServiceSelector([NotNull] ISignatureServiceTypeDetector serviceTypeDetector, [NotNull] ISignatureService[] signatureServices)
        {
            // The exception names the constructor parameter, which differs from the field name.
            signatureServiceTypeDetector = serviceTypeDetector ?? throw new ArgumentNullException("serviceTypeDetector");
            this.signatureServices = signatureServices ?? throw new ArgumentNullException("signatureServices");
        }

        public ISignatureService SelectFor(IDocument document)
        {
            if (document == null) throw new ArgumentNullException("document");
            // A null from the map means the detector's type has no injected instance.
            var signatureService = Map.GetOrDefault(signatureServiceTypeDetector.DetectFor(document));
            if (signatureService == null)
                throw new ArgumentException(string.Format("Не смогли найти подходящий сервис для работы с подписью документа '{0}' с идентификатором '{1}'", document.GetType().Name, document.Id));
            return signatureService;
        }

        /// <summary>
        /// Takes only a type name, so the error message below can show just that string.
        /// </summary>
        [Obsolete("Выпилить вместе с PfrReportPackageFormat4Receiver ")]
        public ISignatureService SelectFor(string documentType)
        {
            if (documentType == null) throw new ArgumentNullException("documentType");
            var signatureService = Map.GetOrDefault(signatureServiceTypeDetector.DetectFor(documentType));
            if (signatureService == null)
                throw new ArgumentException("Не смогли найти подходящий сервис для работы с подписью документа '" + documentType + "'");
            return signatureService;
        }

        public ISignatureService SelectFor(LandaNexDocument document)
        {
            if (document == null) throw new ArgumentNullException("document");
            // Uses the detector's LandaNexDocument overload; the message reports document.Type
            // instead of an id.
            var signatureService = Map.GetOrDefault(signatureServiceTypeDetector.DetectFor(document));
            if (signatureService == null)
                throw new ArgumentException("Не смогли найти подходящий сервис для работы с подписью документа '" + document.Type + "'");
            return signatureService;
        }

        private IDictionary<Type, ISignatureService> CreateMap()
        {
            // ToDictionary throws if two services share a runtime type, so each service class may
            // appear only once in the injected array.
            return signatureServices.ToDictionary(x => x.GetType());
        }

        /// <summary>
        /// Double-checked lazy initialization: the first check skips the lock once the map exists,
        /// and the second stops a waiting thread from rebuilding it.
        /// </summary>
        private IDictionary<Type, ISignatureService> Map
        {
            get
            {
                if (map == null)
                {
                    lock (lockObject)
                    {
                        if (map == null) map = CreateMap();
                    }
                }
                return map;
            }
        }

        /// <summary>
        /// Null until first Map access; written only inside the lock on lockObject.
        /// </summary>
        private IDictionary<Type, ISignatureService> map;

        private readonly ISignatureServiceTypeDetector signatureServiceTypeDetector;
        private readonly ISignatureService[] signatureServices;
        private readonly object lockObject = new object();
    }
}
