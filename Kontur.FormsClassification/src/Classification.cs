/*
 * Loads all forms and formats from one classification XML stream and answers lookups by numeric
 * id. The constructor parses the stream twice, once into variant forms keyed by gfv and once into
 * formats keyed by their group-and-format id, then gathers the names of all format properties. The
 * Get methods check the id and throw UnknownGFVException when it has no entry, while TryGetForm
 * neither checks nor throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Core.FormatsProperties;
using Kontur.FormsClassification.Exceptions;
using Kontur.FormsClassification.Resolver.FileReaders;
using Kontur.FormsClassification.Setup;
using Kontur.FormsClassification.Tools;
using Vostok.Logging.Abstractions;
using FormsReader = Kontur.FormsClassification.FormsReader;

namespace Kontur.FormsClassification
{
    public class Classification : IClassification
    {
        private readonly ILog log;
        private readonly IClassificationSettings settings;

        public Classification(IClassificationSettings settings, Stream fullStream, ILog log, IFormatPropertiesInternal formatProperties)
        {
            this.settings = settings;
            this.log = log;

            this.log.Info("Classification.ctor");

            // Both readers call SeekToOrigin on the stream before loading it, so the same stream
            // serves both calls.
            Forms = FormsReader.ReadAll(fullStream, formatProperties);
            Formats = FormsReader.ReadAllGf(fullStream);

            InitAllProperties();
        }

        public Dictionary<int, Form> Forms { get; }

        public Dictionary<int, Form> Formats { get; }

        public Dictionary<string, object> AllClassificationFormatProperties { get; private set; }

        public Form GetForm(int gfv)
        {
            log.InfoIfVerbose(settings, "Classification.GetForm: gfv = {0}", gfv);
            IdHelperCore.CheckId(gfv);

            if (!Forms.ContainsKey(gfv))
            {
                log.Error("В словаре forms не найден ключ '{0}'", gfv);
                // Thrown for an id that passed the check but has no entry; GetFormat reuses the
                // same exception type.
                throw new UnknownGFVException(gfv);
            }

            var ret = Forms[gfv];
            log.InfoIfVerbose(settings, "Classification.GetForm успешно выполнен");
            return ret;
        }

        public Form GetFormat(int gf)
        {
            log.InfoIfVerbose(settings, "Classification.GetFormat: gf = {0}", gf);
            IdHelperCore.CheckFormatId(gf);

            if (!Formats.ContainsKey(gf))
            {
                log.Error("В словаре formats не найден ключ '{0}'", gf);
                throw new UnknownGFVException(gf);
            }

            var ret = Formats[gf];
            log.InfoIfVerbose(settings, "Classification.GetFormat успешно выполнен");
            return ret;
        }

        public bool TryGetForm(int id, out Form form)
        {
            log.InfoIfVerbose(settings, "Classification.TryGetForm: id = {0}", id);
            // Looks up the raw id without IdHelperCore checks, so any unknown id just returns
            // false.
            var ret = Forms.TryGetValue(id, out form);
            log.InfoIfVerbose(settings, "Classification.TryGetForm успешно выполнен. Результат: '{0}'", ret);
            return ret;
        }

        public Form GetForm(int groupId, int formatId, int variantId)
        {
            log.InfoIfVerbose(settings, "Classification.GetForm: groupId = {0}, formatId = {1}, variantId = {2}", groupId, formatId, variantId);
            // Composes the gfv from its three parts and reuses the single-id overload, so the same
            // checks and exception apply.
            var ret = GetForm(IdHelperCore.GetId(groupId, formatId, variantId));
            log.InfoIfVerbose(settings, "Classification.GetForm успешно выполнен");
            return ret;
        }

        [Obsolete("Here search only by format-properties")]
        public IList<Form> SafeFindAll(Dictionary<string, string> properties)
        {
            log.Info("Classification.SafeFindAll: properties.Count = '{0}'", properties.Count);
            log.InfoIfVerbose(settings, "Classification.SafeFindAll: properties = '{0}'", string.Join(";", properties.Select(x => x.Key + "=" + x.Value).ToArray()));
            // Matches against every form with no filtering by "resolving:readers", unlike the
            // reader-based finders; the returned ids come from Forms, so the lookup below cannot
            // miss.
            var resultFormsList = FormatPropertiesFormFinder.FindFormsIds(properties, Forms);

            return resultFormsList.Select(gfv => Forms[gfv]).ToList();
        }

        private void InitAllProperties()
        {
            log.Info("Classification.InitAllProperties");
            if (Forms == null)
            {
                log.Info("Classification.InitAllProperties не смог считать исходные данные из ресурсного файла");
                return;
            }

            lock (Forms)
            {
                // Only the key names matter: a property present in several forms appears once,
                // with a null value.
                var result = new Dictionary<string, object>();
                foreach (var f in Forms.Values)
                    foreach (var key in f.FormatProperties.Keys)
                        result[key] = null;
                AllClassificationFormatProperties = result;
            }

            log.Info("Classification.InitAllProperties успешно завершился");
        }
    }
}
