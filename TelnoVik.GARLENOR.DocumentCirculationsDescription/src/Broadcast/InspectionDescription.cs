/*
 * Holds a description of one inspection: its codes, its bank code, the version of its input web
 * service, two flags, a preferred sending scheme and a set of certificates. The public constructor
 * fills every field at once and the getters only read them back, so nothing changes after
 * construction except through the shared certificate arrays.
 */
using System;

namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Broadcast
{
    /// <summary>
    /// Описание налоговой инспекции.
    /// </summary>
    public class InspectionDescription
    {
        /// <summary>
        /// Stores each argument as given, with no checks; null strings, null versions and a null
        /// certificate array are all accepted and come back unchanged from the getters.
        /// </summary>
        public InspectionDescription(string code, string name, string codCode, string bankCode, Version inputWSVersion, bool availability, bool refusesPhase1, 
	        Version preferredSendingScheme, byte[][] certificates)
        {
            this.code = code;
            this.name = name;
            this.codCode = codCode;
            this.bankCode = bankCode;
            this.inputWSVersion = inputWSVersion;
            this.availability = availability;
            this.refusesPhase1 = refusesPhase1;
            this.preferredSendingScheme = preferredSendingScheme;
            this.certificates = certificates;
        }
        
        /// <summary>
        /// Private, so only this class or reflection can call it; an instance made this way has
        /// null strings and versions, false flags and a null certificate array.
        /// </summary>
        private InspectionDescription()
        {
        }

        /// <summary>
        /// Код.
        /// </summary>
        public string Code
        {
            get { return code; }
        }

        /// <summary>
        /// Наименование.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Код ЦОД.
        /// </summary>
        public string CodCode
        {
            get { return codCode; }
        }

        /// <summary>
        /// Код банка, обслуживающего ИФНС.
        /// </summary>
        public string BankCode
        {
            get { return bankCode; }
        }

        /// <summary>
        /// Версия входного Web-сервиса.
        /// </summary>
        public Version InputWSVersion
        {
            get { return inputWSVersion; }
        }

        /// <summary>
        /// Доступность ИФНС.
        /// </summary>
        public bool Availability
        {
            get { return availability; }
        }

        /// <summary>
        /// Отказ от первой фазы.
        /// </summary>
        public bool RefusesPhase1
        {
            get { return refusesPhase1; }
        }

        /// <summary>
        /// Предпочтительная версия отправки.
        /// </summary>
        public Version PreferredSendingScheme
        {
            get { return preferredSendingScheme; }
        }

        /// <summary>
        /// Сертификаты.
        /// </summary>
        public byte[][] Certificates
        {
            // Returns the same jagged array the constructor received, not a copy, so a caller that
            // changes an inner byte array changes it for every holder.
            get { return certificates; }
        }

        private string			code;
        private string			name;
        private string			codCode;
        private string			bankCode;
        private Version	inputWSVersion;
        private bool			availability;
        private bool			refusesPhase1;
        private Version	preferredSendingScheme;
        private byte[][]		certificates;
    }
}
