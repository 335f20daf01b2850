/*
 * Proxy configuration stored as the XML elements Mode, Address, Port, Username and Password, where
 * the Password element holds only the encoded text. The Password property encodes on set and
 * decodes on get through PasswordStoreService, so the plain password is never a serialized field.
 * CopyFrom, Equals and GetHashCode all work over the same five stored fields.
 */
using System;
using System.Xml.Serialization;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Security;

namespace TelnoVik.GARLENOR.LandaNex.Core.Settings
{
    public class ProxySetting : IEquatable<ProxySetting>
    {
	    /// <summary>
	    /// Defaults are an empty address, user name and encoded password, the InternetExplorer mode
	    /// and port 80.
	    /// </summary>
	    public ProxySetting()
        {
            Address = string.Empty;
            Username = string.Empty;
            PasswordEncrypted = string.Empty;
            Mode = ProxySettingMode.InternetExplorer;
            Port = 80;
        }

        [XmlElement("Mode")]
        public ProxySettingMode Mode { get; set; }

        [XmlElement("Address")]
        public string Address { get; set; }

        [XmlElement("Port")]
        public int Port { get; set; }

        [XmlElement("Username")]
        public string Username { get; set; }

        [XmlElement("Password")]
        public string PasswordEncrypted { get; set; }
        
        /// <summary>
        /// Marked XmlIgnore; each access creates a new PasswordStoreService, and setting it
        /// replaces PasswordEncrypted, which is the value Equals, GetHashCode and CopyFrom see.
        /// </summary>
        [XmlIgnore]
        public string Password
        {
            get { return new PasswordStoreService().Decode(PasswordEncrypted, string.Empty); }
            set { PasswordEncrypted = new PasswordStoreService().Encode(value); }
        }

        /// <summary>
        /// Copies the encoded password string as it is, without decoding or re-encoding it; the
        /// argument must not be null, because its members are read directly.
        /// </summary>
        public void CopyFrom(ProxySetting proxySetting)
        {
            Mode = proxySetting.Mode;			
			Address = proxySetting.Address;
			Port = proxySetting.Port;
			Username = proxySetting.Username;
			PasswordEncrypted = proxySetting.PasswordEncrypted;
        }


        #region Equality members

        public bool Equals(ProxySetting other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return Equals(other.Mode, Mode) 
				&& Equals(other.Address, Address)
				&& other.Port == Port
				&& Equals(other.Username, Username) 
				&& Equals(other.PasswordEncrypted, PasswordEncrypted);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Only an exact ProxySetting matches, so an instance of a subclass is never equal to
            // it.
            if (obj.GetType() != typeof(ProxySetting))
                return false;
            return Equals((ProxySetting)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes the same five fields that Equals compares, so equal settings always give
                // the same hash.
                var result = Mode.GetHashCode();
                result = (result * 397) ^ (Address != null ? Address.GetHashCode() : 0);
                result = (result * 397) ^ Port;
                result = (result * 397) ^ (Username != null ? Username.GetHashCode() : 0);
                result = (result * 397) ^ (PasswordEncrypted != null ? PasswordEncrypted.GetHashCode() : 0);
                return result;
            }
        }

        #endregion

        /// <summary>
        /// The three modes that ProxySettingAccessor.GetWebProxy switches on.
        /// </summary>
        public enum ProxySettingMode
        {
			No,
            InternetExplorer,
            Own
        }
    }
}
