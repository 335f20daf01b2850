/*
 * Fetches classification update data over HTTP. GetAllUpdates downloads the update list at a link
 * and deserializes it as XML. GetUpdatePackage downloads a zip archive and turns it into an
 * in-memory map from each entry's relative path to its content. The server updater checks that map
 * and then installs it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.Compression;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool.Classification
{
    public class RemoteClassificationResourcesGetter : IRemoteClassificationResourcesGetter
    {
        private static readonly ILog logger = LogManager.GetLogger("Classification");

        private readonly IHttpConnector httpConnector;
        private readonly IZipDecompressor zipDecompressor;

        public RemoteClassificationResourcesGetter(IHttpConnector httpConnector, IZipDecompressor zipDecompressor)
        {
            this.httpConnector = httpConnector;
            this.zipDecompressor = zipDecompressor;
        }

        public ClassificationResourcesUpdates GetAllUpdates(string link)
        {
            logger.Debug("Запрос списка обновлений по адресу " + link);
            ClassificationResourcesUpdates updates;
            // new Uri throws on a malformed link. Connection failures also propagate to the
            // caller.
            var result = httpConnector.Invoke(new Uri(link));
            var serializer = new ClassificationResourcesUpdatesSerializer();
            updates = serializer.DeSerialize(result.Data);
            logger.Debug($"Получен с сервера список всех обновлений классификации: {updates.Updates.Length} шт.");
            return updates;
        }

        public IDictionary<string, IData> GetUpdatePackage(string link)
        {
            logger.Debug("Запрос обновления по адресу " + link);
            var result = httpConnector.Invoke(new Uri(link));

            var zipData = result.Data;
            // The zip stream is disposed when this block ends. The dictionary holds MemoryData
            // built from each entry's decompressed Content rather than from the stream.
            using(var zipStream = zipData.GetStream())
            {
                var info = zipDecompressor.Decompress(zipStream);
                // Two archive entries with the same relative path make ToDictionary throw.
                return info.ToDictionary(info1 => info1.RelativePath, info1 => (IData) new MemoryData(info1.Content));
            }
        }
    }
}
