/*
 * Classifies files by trying to parse each as a known report document and recording its form
 * version, display form name and probable docflow type. Each existing file gets up to three
 * attempts in order: the general document parser, then the stat-specific parser, then a stub with
 * version 0 and type Unknown. Missing files go straight to the stub. Parse errors are logged and
 * count as no match. A detected type is kept only if it is in the permitted set, which is read
 * from the permissions service on first use and cached for the instance's lifetime.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LandaNex.Common.Tools.Extensions;
using IFile = TelnoVik.GARLENOR.Core.IFile;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Classification.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Log4Net.Loggers;
using TelnoVik.GARLENOR.LandaNex.Tools.Warrant;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Adding
{
    public class FilesAnalyzer : IFilesAnalyzer
    {
        public FilesAnalyzer([NotNull] IReadonlyFileStreamProvider fileStreamProvider, [NotNull] IKELiteDocumentsCreator landaNexDocumentsCreator, [NotNull] IDCTypesPermissions dcTypesPermissions, [NotNull] IFilesAnalyzerLogger logger)
        {
            this.fileStreamProvider = fileStreamProvider ?? throw new ArgumentNullException(nameof(fileStreamProvider));
            this.landaNexDocumentsCreator = landaNexDocumentsCreator ?? throw new ArgumentNullException(nameof(landaNexDocumentsCreator));
            this.dcTypesPermissions = dcTypesPermissions ?? throw new ArgumentNullException(nameof(dcTypesPermissions));
            this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Returns one entry per input file; ToDictionary throws ArgumentException if two files are
        /// equal as keys. The whole pass is timed, and the file count is logged afterwards.
        /// </summary>
        public IDictionary<IFile, IFileProperties> Analyze(IEnumerable<IFile> files)
        {
            if (files == null)
                throw new ArgumentNullException(nameof(files));
            using (Tool.Performance.Logger("FilesAnalyzer.Analyze(files). Handling time:").Measure())
            {
                // The method group binds to the private single-file overload, so every value is
                // non-null.
                var result = files.ToDictionary(x => x, Analyze);
                Tool.Performance.Log($"{nameof(FilesAnalyzer)}.Analyze(files). Files count: '{result.Count}'");
                return result;
            }
        }

        private IFileProperties Analyze(IFile file)
        {
            if (!file.Exists)
            {
                logger.Debug($"File '{file.FullPath}' does not exist");
                return CreateFilePropertiesStub(file);
            }
            // The stat parser is tried only when the general parser gives null or a type not
            // matched below. The stub makes the result non-null in every case.
            return TryGetFilePropertiesForDocument(file) ?? TryGetFilePropertiesForStatDocument(file) ?? CreateFilePropertiesStub(file);
        }

        private IFileProperties TryGetFilePropertiesForDocument(IFile file)
        {
            var kelDocument = TryCreateDocumentFrom(
                file,
                stream => landaNexDocumentsCreator.GetLandaNexDocument(stream, new LandaNexInputProperties()));
            // Dispatch on the runtime document type. Pfr documents pass no short form name, so
            // their full form name is used for display.
            switch (kelDocument)
            {
            case null:
                return null;
            case LandaNexFnsDocument fnsDocument:
                return CreateFilePropertiesForFns(file, fnsDocument);
            case LandaNexPfrDocument pfrDocument:
                return CreateFileProperties(file, pfrDocument.Gfv, null, pfrDocument.FormName, PossibleDCType.Pfr);
            case LandaNexSfrDocument sfrDocument:
                return CreateFileProperties(file, sfrDocument.Gfv, sfrDocument.ShortFormName, sfrDocument.FormName, PossibleDCType.Sfr);
            case LandaNexFssDocument fssDocument:
                return CreateFileProperties(file, fssDocument.Gfv, fssDocument.ShortFormName, fssDocument.FormName, PossibleDCType.Fss);
            case LandaNexStatDocument statDocument:
                return CreateFileProperties(file, statDocument.Gfv, statDocument.ShortFormName, statDocument.FormName, PossibleDCType.Stat);
            case LandaNexIonDocument _:
                // A fixed label is passed as the short form name, so it becomes the display name
                // of every Ion file.
                return CreateFileProperties(file, kelDocument.Gfv, "Запрос ИОН", null, PossibleDCType.Ion);
            default:
                return null;
            }
        }

        private IFileProperties CreateFilePropertiesForFns(IFile file, LandaNexFnsDocument fnsDocument)
        {
            // Example: InfType matching the submissions constant in any letter case gives
            // Fns534Submission, but a Knd whose warrant type is anything other than None forces
            // the type back to Fns.
            var dcType = fnsDocument.InfType.EqualsIgnoreCase(FormsClassificationConstants.SubmissionsInfType)
                             ? PossibleDCType.Fns534Submission
                             : PossibleDCType.Fns;
            if (WarrantTypeResolver.GetWarrantType(fnsDocument.Knd) != WarrantType.None)
                dcType = PossibleDCType.Fns;
            return CreateFileProperties(file, fnsDocument.Gfv, fnsDocument.ShortFormName, fnsDocument.FormName, dcType);
        }

        private IFileProperties TryGetFilePropertiesForStatDocument(IFile file)
        {
            var statDocument = TryCreateDocumentFrom(
                file,
                stream => landaNexDocumentsCreator.GetLandaNexStatDocument(stream, new LandaNexInputProperties())) as LandaNexStatDocument;
            return statDocument != null
                       ? CreateFileProperties(file, statDocument.Gfv, statDocument.ShortFormName, statDocument.FormName, PossibleDCType.Stat)
                       : null;
        }

        /// <summary>
        /// The stream is disposed when create returns, so the parser must finish reading first. Any
        /// exception, including one from opening the stream, is logged and becomes null, and the
        /// caller then moves on to the next attempt.
        /// </summary>
        private LandaNexDocument TryCreateDocumentFrom(IFile file, Func<Stream, LandaNexDocument> create)
        {
            try
            {
                using (var fileStream = fileStreamProvider.Get(file))
                    return create(fileStream);
            }
            catch (Exception exception)
            {
                logger.Error($"Error while trying to parse file '{file.FullPath}'", exception);
                return null;
            }
        }

        private IFileProperties CreateFilePropertiesStub(IFile file)
        {
            // Gfv 0 and Unknown mark a file that could not be classified.
            return CreateFileProperties(file, 0, null, null, PossibleDCType.Unknown);
        }

        /// <summary>
        /// The display name is the short form name unless it is null or whitespace; for example, "
        /// " with form name "X" gives "X". A type outside the permitted set becomes Unknown, but
        /// the log line records the type before that change.
        /// </summary>
        private IFileProperties CreateFileProperties(IFile file, int gfv, string shortFormName, string formName, PossibleDCType possibleDCType)
        {
            var properties = new FileProperties(
                file.FullPath,
                gfv,
                !string.IsNullOrWhiteSpace(shortFormName) ? shortFormName : formName,
                PermittedDCTypes.Contains(possibleDCType) ? possibleDCType : PossibleDCType.Unknown);
            logger.Debug($"File '{file.FullPath}' has GFV = '{gfv}', ShortFormName = '{shortFormName}', FormName = '{formName}', PossibleDCType = '{possibleDCType}'");
            return properties;
        }

        /// <summary>
        /// Built on first access and then reused. Every CreateFileProperties call reads it, stubs
        /// included, so a failure while building it escapes Analyze.
        /// </summary>
        private ISet<PossibleDCType> PermittedDCTypes => permittedDcTypes ?? (permittedDcTypes = GetPermittedDCTypes());

        private ISet<PossibleDCType> GetPermittedDCTypes()
        {
            var result = new HashSet<PossibleDCType>(dcTypesPermissions.GetPermittedDCTypes().Select(Map));
            logger.Debug("Next possible DC types are permitted: '" + string.Join(", ", result) + "'");
            return result;
        }

        /// <summary>
        /// Letter maps to Unknown, so permitting letters only adds Unknown to the set. Any other
        /// unlisted value throws ArgumentException; this leaves the cache unset, so the next call
        /// tries again.
        /// </summary>
        private PossibleDCType Map(DCType dcType)
        {
            switch (dcType)
            {
            case DCType.Fns:
                return PossibleDCType.Fns;
            case DCType.Pfr:
                return PossibleDCType.Pfr;
            case DCType.Fss:
                return PossibleDCType.Fss;
            case DCType.Stat:
                return PossibleDCType.Stat;
            case DCType.Letter:
                return PossibleDCType.Unknown;
            case DCType.Ion:
                return PossibleDCType.Ion;
            case DCType.Fns534Submission:
                return PossibleDCType.Fns534Submission;
            case DCType.Sfr:
                return PossibleDCType.Sfr;
            default:
                throw new ArgumentException($"Неподдерживаемый тип ДО: '{dcType}'");
            }
        }

        /// <summary>
        /// Null until PermittedDCTypes is first read.
        /// </summary>
        private ISet<PossibleDCType>       permittedDcTypes;
        private readonly IReadonlyFileStreamProvider fileStreamProvider;
        private readonly IKELiteDocumentsCreator     landaNexDocumentsCreator;
        private readonly IDCTypesPermissions         dcTypesPermissions;
        private readonly ILogger                     logger;
    }
}
