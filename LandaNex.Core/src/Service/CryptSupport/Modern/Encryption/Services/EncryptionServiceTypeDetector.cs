/*
 * Maps a document or docflow, plus the requested kind of encryption, to the concrete service type
 * the selector should use. None maps to FakeEncryptionService. GOST or CryptoApi maps to the
 * streaming service when the docflow type is Fns, and to the in-memory service for every other
 * type. Any other kind throws ArgumentException. The document overload reads its docflow's DCType,
 * and the string overload compares kind names with EqualsIgnoreCase.
 */
using System;
using LandaNex.Common.Tools.Extensions;
using KE.API.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.CryptSupport.Modern.Encryption.Services
{
    public class EncryptionServiceTypeDetector : IEncryptionServiceTypeDetector
    {
        public Type DetectFor(IDocument document, ExternEncryptionEnum encryptionType)
        {
            if (document == null) throw new ArgumentNullException("document");
            // The check runs before the switch, so a document with no docflow is rejected even
            // when no encryption is requested.
            if (document.DC == null)
                throw new ArgumentException(string.Format("Документ '{0}' с идентификатором '{1}' должен быть привязан к какому-либо ДО", document.GetType().Name, document.Id), "DC");
            switch (encryptionType)
            {
            case ExternEncryptionEnum.None:
                return typeof(FakeEncryptionService);
            case ExternEncryptionEnum.GostCipher:
                // Example: GostCipher on an Fns docflow returns
                // CryptoApiStreamingEncryptionService; the same kind on any other docflow type
                // returns CryptoApiEncryptionService.
                if (document.DC.DCType == DCType.Fns)
                    return typeof(CryptoApiStreamingEncryptionService);
                return typeof(CryptoApiEncryptionService);
            default:
                throw new ArgumentException(string.Format("Не смогли найти подходящий сервис для шифрования документа '{0}' с идентификатором '{1}' и типом шифрования '{2}'", document.GetType().Name, document.Id, encryptionType));
            }
        }

        public Type DetectFor(IDC dc, string encryptionType)
        {
            if (dc == null) throw new ArgumentNullException("dc");
            if (encryptionType == null) throw new ArgumentNullException("encryptionType");
            // None is tested first, so a match never reaches the CryptoApi branch.
            if (EncryptionType.None.EqualsIgnoreCase(encryptionType))
                return typeof(FakeEncryptionService);
            if (EncryptionType.CryptoApi.EqualsIgnoreCase(encryptionType))
            {
                if (dc.DCType == DCType.Fns)
                    return typeof(CryptoApiStreamingEncryptionService);
                return typeof(CryptoApiEncryptionService);
            }
            // Reached for any string that matches neither None nor CryptoApi.
            throw new ArgumentException(string.Format("Не смогли найти подходящий сервис для шифрования для ДО '{0}' с идентификатором '{1}' и типом шифрования '{2}'", dc.DCType, dc.Id, encryptionType));
        }
    }
}
