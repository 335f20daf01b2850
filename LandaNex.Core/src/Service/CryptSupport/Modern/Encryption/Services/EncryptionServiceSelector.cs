/*
 * Resolves which IEncryptionService instance handles a document or a docflow. The detector turns
 * the input into a concrete service type. That type is then looked up in a dictionary built from
 * the injected service instances and keyed by each instance's runtime type. The dictionary is
 * built lazily on first lookup, under double-checked locking, and reused after that. If the
 * detector returns a type that no injected instance has, the call throws an ArgumentException that
 * names the document or docflow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LandaNex.Common.Tools.Extensions;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Services
{
    public class EncryptionServiceSelector : IEncryptionServiceSelector
    {
        public EncryptionServiceSelector([NotNull] IEncryptionServiceTypeDetector serviceTypeDetector, [NotNull] IEncryptionService[] encryptionServices)
        {
            this.serviceTypeDetector = serviceTypeDetector ?? throw new ArgumentNullException("serviceTypeDetector");
            this.encryptionServices = encryptionServices ?? throw new ArgumentNullException("encryptionServices");
        }

        public IEncryptionService SelectFor(IDocument document, ExternEncryptionEnum encryptionType)
        {
            if (document == null) throw new ArgumentNullException("document");
            // The detector throws on its own for unknown encryption kinds; a null here means the
            // type was found but no instance of it was injected.
            var encryptionService = Map.GetOrDefault(serviceTypeDetector.DetectFor(document, encryptionType));
            if (encryptionService == null)
                throw new ArgumentException(string.Format("Не смогли найти подходящий сервис для шифрования документа '{0}' с идентификатором '{1}' и типом шифрования '{2}'", document.GetType().Name, document.Id, encryptionType));
            return encryptionService;
        }

        public IEncryptionService SelectFor(IDC dc, string encryptionType)
        {
            if (dc == null) throw new ArgumentNullException("dc");
            if (encryptionType == null) throw new ArgumentNullException("encryptionType");
            // Same lookup as the document overload, but keyed on the docflow's type and a string
            // encryption kind.
            var encryptionService = Map.GetOrDefault(serviceTypeDetector.DetectFor(dc, encryptionType));
            if (encryptionService == null)
                throw new ArgumentException(string.Format("Не смогли найти подходящий сервис для шифрования для ДО '{0}' с идентификатором '{1}' и типом шифрования '{2}'", dc.DCType, dc.Id, encryptionType));
            return encryptionService;
        }

        /// <summary>
        /// ToDictionary throws on duplicate keys, so each concrete service class may be injected
        /// only once. Keys are exact runtime types, so a subclass never matches its base type.
        /// </summary>
        private IDictionary<Type, IEncryptionService> CreateMap()
        {
            return encryptionServices.ToDictionary(x => x.GetType());
        }

        /// <summary>
        /// The outer check skips the lock once the map exists. The inner check stops a second
        /// thread that waited on the lock from building the map again.
        /// </summary>
        private IDictionary<Type, IEncryptionService> Map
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
        /// Stays null until the first Map access and is assigned only while lockObject is held.
        /// </summary>
        private IDictionary<Type, IEncryptionService> map;

        private readonly IEncryptionServiceTypeDetector serviceTypeDetector;
        private readonly IEncryptionService[] encryptionServices;
        private readonly object lockObject = new object();
    }
}
