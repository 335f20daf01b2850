/*
 * Request describing a client installation: a user id, a machine id, core and client component
 * versions with the client id, the operating system platform and version, the highest .NET
 * Framework version, and the crypto provider name and version. It is marked Deserializable. Every
 * value is set through the public constructor and read through getters only.
 */
using System;

using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information.LandaNexNeedsUpdate
{
    [Deserializable]
    public class Request
    {
        /// <summary>
        /// Every argument is stored as given; null strings or Version objects are kept and returned
        /// unchanged by the getters, with no validation.
        /// </summary>
        public Request(string keUserId, string machineId, Version landaNexCoreVersion, string landaNexClientId, Version landaNexClientVersion, string osPlatform, Version osVersion, Version netFrameworkMaxVersion, string cryptoProviderName, Version cryptoProviderVersion)
        {
            this.keUserId = keUserId;
            this.machineId = machineId;
            this.landaNexCoreVersion = landaNexCoreVersion;
            this.landaNexClientId = landaNexClientId;
            this.landaNexClientVersion = landaNexClientVersion;
            this.osPlatform = osPlatform;
            this.osVersion = osVersion;
            this.netFrameworkMaxVersion = netFrameworkMaxVersion;
            this.cryptoProviderName = cryptoProviderName;
            this.cryptoProviderVersion = cryptoProviderVersion;
        }

        /// <summary>
        /// Leaves all ten fields null. An instance can then be made through non-public constructor
        /// access and filled afterwards, as ObjectXmlSerializer_WalkOverFields.Deserialize does.
        /// </summary>
        private Request() {}

        #region Свойства

        public string KEUserId
        {
            get { return keUserId; }
        }

        /// <summary>
        /// Declared with System.String, which is the same type as the string keyword used by the
        /// other properties.
        /// </summary>
        public String MachineId
        {
            get { return machineId; }
        }

        public Version LandaNexCoreVersion
        {
            get { return landaNexCoreVersion; }
        }

        public string LandaNexClientId
        {
            get { return landaNexClientId; }
        }

        public Version LandaNexClientVersion
        {
            get { return landaNexClientVersion; }
        }

        public string OSPlatform
        {
            get { return osPlatform; }
        }

        public Version OSVersion
        {
            get { return osVersion; }
        }

        public Version NetFrameworkMaxVersion
        {
            get { return netFrameworkMaxVersion; }
        }

        public string CryptoProviderName
        {
            get { return cryptoProviderName; }
        }

        public Version CryptoProviderVersion
        {
            get { return cryptoProviderVersion; }
        }

        #endregion

        #region Поля

        private string keUserId;
        private string machineId;
        private Version landaNexCoreVersion;
        private string landaNexClientId;
        private Version landaNexClientVersion;
        private string osPlatform;
        private Version osVersion;
        private Version netFrameworkMaxVersion;
        private string cryptoProviderName;
        private Version cryptoProviderVersion;

        #endregion
    }
}
