/*
 * Binds the generic DocumentSerializer to ExportConfig behind its own interface. The constructor
 * passes a null ILog, and the cast picks the base constructor that takes a logger.
 */
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoExport.Config
{
    public interface IExportConfigSerializer : IDocumentSerializer<ExportConfig>
    {
    }

    public class ExportConfigSerializer : DocumentSerializer<ExportConfig>, IExportConfigSerializer
    {
        public ExportConfigSerializer()
            : base((ILog)null)
        {
        }
    }
}
