/*
 * Settings for the properties collector that always report NeedBeforePreload as true.
 */
using Kontur.Forms.PropertiesCollector;

namespace TelnoVik.Formats
{
    internal class FormatsPropertiesCollectorSettings : IPropertiesCollectorSettings
    {
        public bool NeedBeforePreload => true;
    }
}
