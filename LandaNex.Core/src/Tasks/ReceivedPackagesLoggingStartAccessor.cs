/*
 * Supplies the fixed moment from which received packages are logged. The first call reads a stored
 * parameter. If it is absent, the code asks the web service for the current UTC time through the
 * account's transport, saves that time serialized and returns it, so later runs read the same
 * stored value. The result is then cached in the instance, and the account given on later calls is
 * not used.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Tools.Serialization;
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
    public class ReceivedPackagesLoggingStartAccessor : IReceivedPackagesLoggingStartAccessor
    {
        private const string paramName = "receivedPackagesLoggingStart";

        public ReceivedPackagesLoggingStartAccessor(INHibernateService hibernateService, IWebTransportFactory webTransportFactory)
        {
            this.hibernateService = hibernateService;
            this.webTransportFactory = webTransportFactory;
        }

        public DateTime Get(IAccount account)
        {
            // The first result, stored or fetched, is kept for the life of this instance.
            if (!dateTime.HasValue)
                dateTime = GetInternal(account);
            return dateTime.Value;
        }

        private DateTime GetInternal(IAccount account)
        {
            var parametersManager = new ParametersManager(hibernateService);
            var utcValue = parametersManager.FindValue(paramName);
            var utcSerializer = new UtcSerializer();
            // A saved value always wins, and the server is asked only when none is stored yet.
            if (utcValue != null)
                return Deserialize(utcSerializer, utcValue);
            var time = webTransportFactory.CreateWebService(account).GetUtcNow();
            var value = utcSerializer.Serialize(time);
            // Saved before returning, so the next lookup of this parameter finds a value and skips
            // the server call.
            parametersManager.SaveValue(paramName, value);
            return time;
        }

        private static DateTime Deserialize(UtcSerializer utcSerializer, string utcValue)
        {
            try
            {
                return utcSerializer.Deserialize(utcValue);
            }
            catch (Exception ex)
            {
                // A value that cannot be parsed is reported with its raw text, and the parser's
                // exception is kept as the inner exception.
                throw new ApplicationException("Не удалось извлечь время начала логирования пакетов из строки: " + utcValue + ".", ex);
            }
        }

        private DateTime? dateTime;
        private readonly INHibernateService hibernateService;
        private readonly IWebTransportFactory webTransportFactory;
    }
}
