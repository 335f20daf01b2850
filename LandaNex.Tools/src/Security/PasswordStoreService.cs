/*
 * Stores a password as the Base64 of a small XML document, passwordStore, whose storeType
 * attribute records the form used. In the WindowsNT form the body is DPAPI-protected bytes. In the
 * Windows9X form, written when protection fails, the body is just the Base64 of the Enc1251 bytes.
 * Decode reads storeType and reverses whichever form was written, returning defaultValue for empty
 * input, a FormatException or XmlException, or a failed unprotect call. The native DataBlob
 * buffers are released in finally blocks on both paths.
 */
using System;
using System.Xml;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.WinAPI;
using static TelnoVik.GARLENOR.LandaNex.Tools.WinAPI.Enums;
using static TelnoVik.GARLENOR.LandaNex.Tools.WinAPI.Structs;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Security
{
    public class PasswordStoreService : IPasswordStoreService
    {
        public string Decode(string passwordData, string defaultValue)
        {
            // defaultValue must not be null because it is the result on every failure path.
            if (defaultValue == null)
                throw new ArgumentNullException("defaultValue");
            if (string.IsNullOrEmpty(passwordData))
                return defaultValue;
            var xmlDocument = new XmlDocument();
            try
            {
                // Outer layer: Base64, then Enc1251 text, then XML; the catches below turn a
                // FormatException or XmlException from these steps into defaultValue.
                xmlDocument.LoadXml(passwordData.Base64ToArray().DecodeString(RussianEncodings.Enc1251, false));
                var item = xmlDocument.DocumentElement;
                // Any storeType other than Windows9X, including WindowsNT, takes the unprotect
                // path; a document without the attribute throws NullReferenceException out of
                // Decode.
                if (item.Attributes.GetNamedItem("storeType").Value == "Windows9X")
                {
                    return item.InnerText.Base64ToArray().DecodeString(RussianEncodings.Enc1251, false);
                }
                var data1 = DataBlob.CreateForReading(item.InnerText.Base64ToArray());
                var data2 = DataBlob.CreateForWriting();
                try
                {
                    // UiForbidden makes the call fail rather than show a prompt; on failure
                    // defaultValue is returned.
                    if (Funcs.CryptUnprotectData(ref data1, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, CryptProtectFlags.UiForbidden, ref data2))
                    {
                        return data2.GetData().DecodeString(RussianEncodings.Enc1251);
                    }
                    return defaultValue;
                }
                finally
                {
                    data1.Release();
                    data2.Release();
                }
            }
            catch (FormatException exception)
            {
                log.Error("Ошибка декодирования пароля", exception);
                return defaultValue;
            }
            catch (XmlException exception)
            {
                log.Error("Ошибка дешифрования пароля", exception);
                return defaultValue;
            }
        }

        public string Encode(string password)
        {
            if (string.IsNullOrEmpty(password))
                return string.Empty;
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml("<passwordStore/>");
            var documentElement = xmlDocument.DocumentElement;
            var data1 = DataBlob.CreateForReading(password);
            var data2 = DataBlob.CreateForWriting();
            try
            {
                var node = (XmlAttribute) xmlDocument.CreateNode(XmlNodeType.Attribute, "storeType", string.Empty);
                // LocalMachine ties the protected bytes to this machine rather than to the current
                // user, so Decode on the same machine can unprotect them.
                if (Funcs.CryptProtectData(ref data1, string.Empty, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, CryptProtectFlags.UiForbidden | CryptProtectFlags.LocalMachine, ref data2))
                {
                    node.Value = "WindowsNT";
                    documentElement.InnerText = data2.GetData().ToBase64String();
                }
                else
                {
                    // Fallback when protection fails: the password is only Base64-encoded, and
                    // Decode recognises this form by the storeType value.
                    node.Value = "Windows9X";
                    documentElement.InnerText = password.Encode(RussianEncodings.Enc1251).ToBase64String();
                }
                documentElement.Attributes.Append(node);
                // The whole XML is Base64-encoded again into the single string Decode expects; an
                // empty password instead gives an empty string, which Decode maps to defaultValue.
                return xmlDocument.OuterXml.Encode(RussianEncodings.Enc1251, false).ToBase64String();
            }
            finally
            {
                data1.Release();
                data2.Release();
            }
        }

        private static readonly ILog log = LogManager.GetLogger("");
    }
}
