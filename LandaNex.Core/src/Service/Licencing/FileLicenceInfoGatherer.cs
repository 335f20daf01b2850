/*
 * Reads the licence file at a given path and turns it into licence info, falling back to the
 * default licence whenever the file is absent or anything fails. The public constructor wires the
 * real pipeline into LicenceInfoParser.Parse: the zip archive parser, an image decoder for the
 * splash, a UTF-8 decoder with trimming for the title, the XML features parser and the signature
 * verifier. It also adds a logger named "Licence". The internal constructor takes these pieces
 * directly so they can be replaced. The nested Logger writes the found path, a short summary of
 * the parsed result, or the parse error.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;

using JetBrains.Annotations;

using log4net;

using File = TelnoVik.GARLENOR.Core.File;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Licencing
{
    public class FileLicenceInfoGatherer
    {
        public FileLicenceInfoGatherer([NotNull] string fileName)
            : this(fileName,
                   new LicenceInfoParser(
                       new LicenceZipArchiveParser().Parse,
                       bytes => Image.FromStream(bytes.AsMemoryStream()),
                       bytes => Encoding.UTF8.GetString(bytes).Trim(),
                       new LicencedFeaturesXmlParser(),
                       new LicenceSignatureVerifier().Verify).Parse, new DefaultLicenceInfoCreator().Get,
                   LogManager.GetLogger("Licence"))
        {
        }

        internal FileLicenceInfoGatherer([NotNull] string fileName,
                                         [NotNull] Func<System.IO.Stream, ILicenceInfo> licenceInfoParser,
                                         [NotNull] Func<ILicenceInfo> defalutLicenceInfoGetter,
                                         [NotNull] ILog logger)
        {
            if(fileName == null)
                throw new ArgumentNullException(nameof(fileName));
            if(licenceInfoParser == null)
                throw new ArgumentNullException(nameof(licenceInfoParser));
            if(defalutLicenceInfoGetter == null)
                throw new ArgumentNullException(nameof(defalutLicenceInfoGetter));
            if(logger == null)
                throw new ArgumentNullException(nameof(logger));
            this.fileName = fileName;
            this.licenceInfoParser = licenceInfoParser;
            this.defalutLicenceInfoGetter = defalutLicenceInfoGetter;
            // The raw log is wrapped so that all message formatting lives in the nested Logger.
            this.logger = new Logger(logger);
        }

        [NotNull]
        public ILicenceInfo Get()
        {
            try
            {
                var licenceFile = new File(fileName);
                // A missing file is not an error here: it yields the default licence without any
                // logging.
                return licenceFile.Exists ? ParseLicenceInfo(licenceFile) : defalutLicenceInfoGetter();
            }
            catch(Exception)
            {
                // Any exception ends in the default licence, including a broken archive or a bad
                // signature rethrown by ParseLicenceInfo, so Get does not throw from these steps.
                return defalutLicenceInfoGetter();
            }
        }

        [NotNull]
        private ILicenceInfo ParseLicenceInfo([NotNull] File file)
        {
            try
            {
                logger.LogLicenceFileFounded(file.FullPath);
                var licenceInfo = licenceInfoParser(file.Content);
                logger.LogLicenceFile(licenceInfo);
                return licenceInfo;
            }
            catch(Exception ex)
            {
                logger.LogParseError(ex);
                // The error is rethrown after logging, so it is recorded once here and Get then
                // substitutes the default licence.
                throw;
            }
        }

        [NotNull]
        private readonly string fileName;

        [NotNull]
        private readonly Func<System.IO.Stream, ILicenceInfo> licenceInfoParser;

        [NotNull]
        private readonly Func<ILicenceInfo> defalutLicenceInfoGetter;

        [NotNull]
        private readonly Logger logger;

        private class Logger
        {
            public Logger([NotNull] ILog log)
            {
                this.log = log;
            }

            public void LogLicenceFileFounded([CanBeNull] string path)
            {
                log.Info($"Найден файл с лицензией: \"{path}\".");
            }

            public void LogLicenceFile([NotNull] ILicenceInfo licenceInfo)
            {
                var stringBuilder = new StringBuilder();
                // Logs only whether a splash image and a title are present, not their content. The
                // feature names come from LicencedFeature.ToString and are joined with commas.
                stringBuilder.Append("заставка - \"" + (licenceInfo.SplashImage != null ? "есть" : "нет") + "\"");
                stringBuilder.Append(", заголовок окна - \"" + (!string.IsNullOrEmpty(licenceInfo.MainWindowTitlePostFix) ? "есть" : "нет") + "\"");
                var licencedFeatures = licenceInfo.LicencedFeatures;
                var licencedFeaturesStrings = new string[licencedFeatures.Count];
                for(int i = 0; i < licencedFeatures.Count; i++)
                    licencedFeaturesStrings[i] = licencedFeatures[i].ToString();
                stringBuilder.Append(", разрешенные функции - \"" + string.Join(", ", licencedFeaturesStrings) + "\"");
                log.Info("Извлечена информация о лицензии: " + stringBuilder + ".");
            }

            public void LogParseError([NotNull] Exception exception)
            {
                log.Error("Ошибка при обработке файла лицензии: ", exception);
            }

            [NotNull]
            private readonly ILog log;
        }
    }
}
