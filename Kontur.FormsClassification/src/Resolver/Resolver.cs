/*
 * Picks one classification form for an input stream. It first detects the stream's content type,
 * then asks a factory for candidate form finders and tries them in order. The first finder that
 * yields any form decides the result, which carries that finder's reader encodings; finders with
 * no match are skipped. A candidate list is narrowed by caller restrictions, by excluding group 4
 * when there are none, or, for format-property finders, by comparing the file's "version" with
 * each candidate's. The exception types report no match, a restriction mismatch, or an undecidable
 * version choice.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Kontur.FormsClassification.Core;
using Kontur.FormsClassification.Core.Resolver;
using Kontur.FormsClassification.Resolver.FileReaders;
using Vostok.Logging.Abstractions;

namespace Kontur.FormsClassification.Resolver
{
    /// <summary>
    /// Исключительная ситуация при выполнении <see cref="IResolver"/>
    /// </summary>
    public class ResolveException : Exception
    {
        public ResolveException()
        { }

        public ResolveException(string message)
            : base(message)
        { }
    }

    /// <summary>
    /// Исключительная ситуация, когда форма не была найдена
    /// </summary>
    public class ResolveFailedException : ResolveException
    {
        public ResolveFailedException(string message)
            : base(message)
        { }
    }

    /// <summary>
    /// Исключительная ситуация, выбрасываемая при невозможности рассудить, какую из форм для статотчёта
    /// следует выбрать по параметру version.
    /// </summary>
    public class ResolveStatVersionException : ResolveException
    { 
        /// <summary>
        /// Carries the id of the newest date-versioned candidate, so the caller can see which form
        /// was current when no choice could be made.
        /// </summary>
        public ResolveStatVersionException(int actualGFV)
            : base()
        {
            ActualGFV = actualGFV;
        }

        /// <summary>Идентификатор формы, актуальной на данный момент.</summary>
        public int ActualGFV { get; }
    }

    /// <summary>
    /// Исключительная ситуация при ограненичении разрешённых форм для <see cref="IResolver.Resolve(Stream, List{int}, string)"/>
    /// </summary>
    public class ResolveRestrictionException : ResolveException
    {
        public ResolveRestrictionException()
            : base()
        { }
    }

    /// <summary>
    /// Конкретная реализация распознавания содержимого файла и выбора формы на классификации
    /// </summary>
    public class Resolver : IResolver
    {
        /// <summary>
        /// Version strings are parsed as dates with this culture, so day-first dotted dates are
        /// read as day, month, year.
        /// </summary>
        private static readonly CultureInfo russianCulture = new CultureInfo("ru-RU");

        private readonly IClassification                    classification;
        private readonly ILog                     log;
        private readonly IClassificationSettings            settings;
        private readonly XmlReaderSettings                  xmlReaderSettings;

        public Resolver(IClassification classification, IClassificationSettings settings, ILog log)
        {
            this.classification = classification;
            this.settings = settings;
            this.log = log;

            // Used only by StreamContentTypeSolver.Solve in ExtendResolve.
            xmlReaderSettings = new XmlReaderSettings
            {
                ProhibitDtd = false,
                MaxCharactersFromEntities = 10000000,
                XmlResolver = null                      // задачей парсера не должно быть разрешение внешних ссылок
            };
        }
        /// <inheritdoc cref="IResolver.Resolve(Stream, string)"/>
        public Form Resolve(Stream stream, string scenarioName = null)
        {
            return ExtendResolve(stream, scenarioName).Form;
        }

        /// <inheritdoc cref="IResolver.Resolve(Stream, List{int}, string)"/>
        public Form Resolve(Stream stream, List<int> restrictions, string scenarioName = null)
        {
            return ExtendResolve(stream, restrictions, scenarioName).Form;
        }

        /// <inheritdoc cref="IResolver.ExtendResolve(Stream, string)"/>
        public ResolvingResult ExtendResolve(Stream stream, string scenarioName = null)
        {
            // Every overload ends in the four-argument ExtendResolve; null restrictions means no
            // caller-supplied limit.
            return ExtendResolve(stream, null, scenarioName);
        }

        /// <inheritdoc cref="IResolver.ExtendResolve(Stream, List{int}, string)"/>
        public ResolvingResult ExtendResolve(Stream stream, List<int> restrictions, string scenarioName = null)
        {
            // A non-empty scenario name reaches the finders as a "scenario" entry in the property
            // dictionary given to the factory.
            var formProperties = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(scenarioName))
                formProperties.Add("scenario", scenarioName);
            
            // Content type is solved first because the factory chooses finders by it; both receive
            // the same stream.
            var contentType = StreamContentTypeSolver.Solve(stream, xmlReaderSettings);
            var formFinders = FormFindersFactory.GetFormFinders(stream, contentType, classification, formProperties, settings, log);
            foreach (var formFinder in formFinders)
            {
                var foundForms = formFinder.FindAllForms(classification.Forms);

                // The order of FindAllForms results matters: the first is the default pick, and
                // the last is the fallback when versions decide nothing.
                var foundForm = foundForms.FirstOrDefault();
                if (foundForm == null)
                    continue;

                var usedReaderInfo = formFinder.GetUsedReaderInfo();
                var estimatedEncoding = usedReaderInfo.EstimatedEncoding;
                var xmlDeclarationEncoding = usedReaderInfo.XmlDeclarationEncoding;

                // Accept the first candidate if it is in the restriction list, or, when there are
                // no restrictions, if it is outside group 4 (the group IsStatForm matches); &&
                // binds tighter than ||.
                if (restrictions != null && restrictions.Contains(foundForm.Id) ||
                    restrictions == null && foundForm.GroupId != 4)
                {
                    return new ResolvingResult(foundForm, estimatedEncoding, xmlDeclarationEncoding);
                }

                // With restrictions, any later candidate may satisfy them; if none does, the call
                // throws instead of trying the next finder.
                if (restrictions != null)
                {
                    foreach (var formInFolder in foundForms)
                        if (restrictions.Contains(formInFolder.Id))
                            return new ResolvingResult(formInFolder, estimatedEncoding, xmlDeclarationEncoding);

                    throw new ResolveRestrictionException();
                }

                // Only a format-properties finder exposes the file's properties needed for version
                // matching. Other finders that reach this point (no restrictions, first candidate
                // in group 4) are skipped.
                if (!(formFinder is FormatPropertiesFormFinder versionableFileReader))
                    continue;

                var formProp = versionableFileReader.Properties;

                // formVersion stays MinValue unless the file's "version" parses as a date.
                DateTime formVersion = DateTime.MinValue;
                bool formHasVersion = formProp.ContainsKey("version");
                bool formVersionIsDate =
                    formHasVersion && DateTime.TryParse(formProp["version"], russianCulture, DateTimeStyles.None, out formVersion);

                // The candidate scan tracks the newest dated candidate and the oldest candidate
                // dated after the file, and returns at once on an exact match.
                DateTime maxVersion = DateTime.MinValue;
                DateTime minActualVersion = DateTime.MinValue;
                Form maxVersionForm = null;
                Form minActualVersionForm = null;
                foreach (var formInFolder in foundForms)
                {
                    DateTime probeVersion = DateTime.MinValue;
                    bool fifHasVersion = formInFolder.FormatProperties.ContainsKey("version");

                    // Exact text equality is checked before dates, so versions that are not dates
                    // can still match.
                    if (formHasVersion && fifHasVersion && formProp["version"] == formInFolder.FormatProperties["version"])
                        return new ResolvingResult(formInFolder, estimatedEncoding, xmlDeclarationEncoding);

                    bool fifVersionIsDate =
                        fifHasVersion && DateTime.TryParse(formInFolder.FormatProperties["version"], russianCulture, DateTimeStyles.None, out probeVersion);

                    // Date equality catches versions spelled differently that parse to the same
                    // day.
                    if (formVersionIsDate && fifVersionIsDate && formVersion == probeVersion)
                        return new ResolvingResult(formInFolder, estimatedEncoding, xmlDeclarationEncoding);

                    if (!fifVersionIsDate)
                        continue;

                    // The first dated candidate seeds the maximum; later ones replace it only when
                    // strictly newer, so on a tie the earlier one is kept.
                    if (maxVersionForm == null || probeVersion > maxVersion)
                    {
                        maxVersion = probeVersion;
                        maxVersionForm = formInFolder;
                    }

                    // Among candidates dated after the file, the oldest is kept: with candidate
                    // dates d1 < file date < d2 < d3, d2 is chosen.
                    if (formVersionIsDate && formVersion < probeVersion) // Оптимизация, но вполне использует свойство формы: сортировка по version
                    {
                        if (minActualVersionForm == null || probeVersion < minActualVersion)
                        {
                            minActualVersion = probeVersion;
                            minActualVersionForm = formInFolder;
                        }
                    }
                }

                // Коль скоро у нас нет достаточно данных, чтобы знать верную версию формы,
                // попробуем рассудить по следующей логике
                if (!formVersionIsDate)
                {
                    // Найдём все варианты, не имеющие параметра "version"
                    var noVersionFormats = foundForms.Where(f => !f.FormatProperties.ContainsKey("version")).ToList();
                    // Exactly one candidate without "version" is taken as the match; with zero or
                    // several, the heuristic below applies.
                    if (noVersionFormats.Count() == 1)
                        return new ResolvingResult(noVersionFormats.First(), estimatedEncoding, xmlDeclarationEncoding);

                    // Эвристика из старого алгоритма. Выбираем вариант с последним вариантом, 
                    // для которого параметр "version" задан и содержит дату.
                    return maxVersionForm != null
                        ? new ResolvingResult(maxVersionForm, estimatedEncoding, xmlDeclarationEncoding)
                        // Воообще нет атрибутов "version", не обработали текущую версию ф №1152010 (ср) из-за этого
                        : new ResolvingResult(foundForms.Last(), estimatedEncoding, xmlDeclarationEncoding);
                }

                // Ни у одного варианта нет версии в виде даты
                if (maxVersionForm == null)
                    return new ResolvingResult(foundForms[foundForms.Count - 1], estimatedEncoding, xmlDeclarationEncoding);

                // The file has a date and no candidate matched it. If the newest candidate is
                // later, minActualVersionForm is set, because that candidate passed the
                // formVersion < probeVersion test.
                if (formVersion < maxVersion)
                    return new ResolvingResult(minActualVersionForm, estimatedEncoding, xmlDeclarationEncoding);

                // Equal dates returned earlier, so here the file is newer than every dated
                // candidate and the decision is passed to the caller.
                throw new ResolveStatVersionException(maxVersionForm.Id);
            }
            // Reached when no finder found a form, or every finder that found one was skipped.
            throw new ResolveFailedException("Неизвестное содержимое файла");
        }
    }
}
