using System;
using TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting
{
    /// <inheritdoc />
    public class ReportingHttpConnectorFactory : IReportingHttpConnectorFactory
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="httpConnectorFactory">Фабрика https-коннекторов без авторизации.</param>
        /// <param name="exceptionHandler">
        /// Обработчик ошибок rich-reporting на клиентской стороне, использующийся данной фабрикой для создания https-коннекторов.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="httpConnectorFactory"/> is null.
        /// или
        /// <paramref name="exceptionHandler"/> is null.
        /// </exception>
        public ReportingHttpConnectorFactory(
            [NotNull] IEmptyAuthenticationHttpConnectorFactory httpConnectorFactory,
            [NotNull] IReportingExceptionHandler exceptionHandler)
        {
            if (httpConnectorFactory == null)
                throw new ArgumentNullException(nameof(httpConnectorFactory));

            if (exceptionHandler == null)
                throw new ArgumentNullException(nameof(exceptionHandler));

            this.httpConnectorFactory = httpConnectorFactory;
            this.exceptionHandler = exceptionHandler;
        }

        /// <inheritdoc />
        public IHttpConnector Create()
        {
            // A new connector is created on every call; the handler must be added before the
            // connector is returned and used.
            var httpConnector = httpConnectorFactory.Create();
            httpConnector.AddExceptionHandler(exceptionHandler);
            return httpConnector;
        }

        private readonly IEmptyAuthenticationHttpConnectorFactory httpConnectorFactory;
        private readonly IReportingExceptionHandler exceptionHandler;
    }
}
