using System.Collections.Generic;
using Kontur.FormsClassification.Tools;
using Kontur.MessageWriters;
using Vostok.Logging.Abstractions;
using static Kontur.FormsClassification.Packs.PacksReader;

namespace Kontur.FormsClassification.Packs
{
    /// <summary>
    /// Answers which packages contain a form, and whether a tariff's services allow a form. Both
    /// are built once from the classification in the constructor.
    /// </summary>
    public class FormInPackHelper : IFormInPackHelper
    {
        private readonly IClassification classification;
        private readonly PacksContainer packsContainer;

        public FormInPackHelper(IClassification classification, ILog log)
        {
            log.Info("FormInPackHelper.ctor");
            this.classification = classification;
            // The pack tables are built once here. Later changes to the classification are not
            // seen by this instance.
            packsContainer = ReadFromClassification(classification);
        }

        /// <summary>
        /// Получение списка пакетов для версии бланка
        /// </summary>
        /// <param name="gfv"></param>
        /// <returns> Возвращает список пакетов, котороые содержат данный бланк</returns>
        public List<int> GetPacksForForm(int gfv)
        {
            // Lookups go by the GF derived from the GFV, while the pack tables are keyed by the
            // GFV from classification.Formats. A match therefore depends on the key spaces lining
            // up.
            return GetPacksForFormat(gfv.GetGF());
        }

        /// <summary>
        /// Получение списка пакетов для формата
        /// </summary>
        /// <param name="gf"></param>
        /// <returns> Возвращает список пакетов, котороые содержат данный формат</returns>
        public List<int> GetPacksForFormat(int gf)
        {
            return PacksForFormat(gf, packsContainer.Formats);
        }

        /// <summary>
        /// Получение списка пакетов для версии бланка для ФНС
        /// </summary>
        /// <param name="gfv"></param>
        /// <returns> Возвращает список пакетов, котороые содержат данный бланк</returns>
        public List<int> GetPacksForFnsForm(int gfv)
        {
            return GetPacksForFnsFormat(gfv.GetGF());
        }

        /// <summary>
        /// Получение списка пакетов для формата для ФНС
        /// </summary>
        /// <param name="gf"></param>
        /// <returns> Возвращает список пакетов, котороые содержат данный формат</returns>
        public List<int> GetPacksForFnsFormat(int gf)
        {
            return PacksForFormat(gf, packsContainer.FnsFormats);
        }
        /// <summary>
        /// Проверяет доступность формата по переданному списку сервисов 
        /// </summary>
        /// <param name="gfv">идентификатор формата для проверки</param>
        /// <param name="isCorrective">признак, что отчет является корректирующим</param>
        /// <param name="serviceIds">список кодов сервисов</param>
        /// <returns>true, если формат доступен по сервисам</returns>
        public bool IsAvailable(int gfv, bool isCorrective, IEnumerable<int> serviceIds)
        {
            // Passing a null writer means no message is produced when access is denied.
            return IsAvailable(gfv, isCorrective, serviceIds, null);
        }

        /// <summary>
        /// Проверяет доступность формата по переданному списку сервисов 
        /// </summary>
        /// <param name="gfv">идентификатор формата для проверки</param>
        /// <param name="isCorrective">признак, что отчет является корректирующим</param>
        /// <param name="serviceIds">список кодов сервисов</param>
        /// <param name="writer">IMessageWriter</param>
        /// <returns>true, если формат доступен по сервисам</returns>
        public bool IsAvailable(int gfv, bool isCorrective, IEnumerable<int> serviceIds, IMessageWriter writer)
        {
            // Corrective reports are always allowed, whatever the services.
            if (isCorrective)
                return true;

            var gf = gfv.GetGF();

            var fnsFormats = packsContainer.FnsFormats;
            // A form that no package with an id of 100 or more contains is not restricted, and it
            // is allowed for everyone.
            if (!fnsFormats.ContainsKey(gf))
                return true;

            foreach (var service in serviceIds)
            {
                // Only ids of 100 and above count as packages here, matching the threshold used to
                // build FnsFormats.
                if (service < 100)
                {
                    continue;
                }

                var packages = packsContainer.Packages;
                if (!packages.ContainsKey(service))
                {
                    continue;
                }

                if (packages[service].Contains(gf))
                    return true;
            }

            // The message is written only on denial, and only when a writer is given.
            if(writer != null)
                writer.Write($"Отчетность по форме '{classification.GetForm(gfv).Name}' не предусмотрена вашим тарифным планом.");

            return false;
        }
        /// <summary>
        /// Получение списка идентификаторов пакетов для форматов или блнаков
        /// </summary>
        /// <param name="gf"></param>
        /// <param name="formats"></param>
        /// <returns> Возвращает список идентификаторов пакетов, котороые содержат данный формат или бланк</returns>
        static List<int> PacksForFormat(int gf, Dictionary<int, List<int>> formats)
        {
            if (!formats.ContainsKey(gf))
                return new List<int>();
            // This returns the stored list itself, not a copy, so callers that modify it change
            // the shared table.
            return formats[gf];
        }
    }
}
