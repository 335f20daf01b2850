/*
 * Exposes the integration application to COM callers by forwarding each member to the object
 * obtained in the constructor. Results are turned into COM-facing objects on the way out: service
 * names are copied into a CollectionWrapper, and each service goes through COMServiceFactory.
 * Shutdown ends the instance's use by clearing the wrapped object.
 */
using System;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Collections;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("AEA0B96C-7AF5-469b-AC1C-926FC328B7A0")]
    public class LandaNexApp : IKELiteApp
    {
        /// <summary>
        /// Set by the constructor and cleared by Shutdown. Every member except Shutdown
        /// dereferences it without a check, so none of them may be called after Shutdown.
        /// </summary>
        private TelnoVik.GARLENOR.LandaNex.Integration.IKELiteApp sourceApp;

        public LandaNexApp()
        {
            // Every COM instance wraps whatever GetLandaNexApp returns.
            sourceApp = TelnoVik.GARLENOR.LandaNex.Integration.LandaNexApp.GetLandaNexApp();
        }

        public string ApplicationVersion
        {
            get { return sourceApp.ApplicationVersion; }
        }

        public void Initialize(string clientId, string clientVersion)
        {
            sourceApp.Initialize(clientId, clientVersion);
        }

        public void InitializeAsync(string clientId, string clientVersion, [CanBeNull] object callback)
        {
            sourceApp.InitializeAsync(clientId, clientVersion, callback);
        }

        public void Shutdown()
        {
            try
            {
                sourceApp?.Shutdown();
            }
            finally
            {
                // Runs even if the wrapped Shutdown throws, so a second Shutdown call finds null
                // and does nothing.
                sourceApp = null;
            }
        }

        public ICollectionWrapper GetAvailableServices()
        {
            return new CollectionWrapper(new System.Collections.Generic.List<string>(sourceApp.GetAvailableServices()));
        }

        [CanBeNull]
        public object GetService([CanBeNull] string serviceName)
        {
            var service = sourceApp.GetService(serviceName);
            // Null comes back either when the source has no such service or when COMServiceFactory
            // has no entry matching its type.
            return service != null? COMServiceFactory.CreateService(service): null;
        }
    }
}
