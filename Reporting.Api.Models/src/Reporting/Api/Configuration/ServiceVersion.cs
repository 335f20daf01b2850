// ReSharper disable All
namespace Reporting.Api.Configuration
{
    public class ServiceVersion
    {
        /// <summary>
        /// Version string of this model contract.
        /// </summary>
        public const string Value = "0.11.1";
    }
}
