/*
 * Implements the FNS report circulation service on top of the shared base. It creates report
 * circulations from byte content or from files, with or without attachments, and it creates check
 * jobs and check-result retrieval jobs. Creation with attachments works in four steps: it builds
 * document proxies, asks the attachment extractor which files the report itself names and of which
 * type, requires the supplied attachment names to match that list exactly ignoring case, and
 * passes the typed pairs to the FNS core. Every creation returns a descriptor made by the base
 * descriptor factory, and each non-null job created here is added to the shared queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ReportAttachments;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Fns;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.DCServices
{
    [ComVisible(false)]
    public class FnsDCService : DCServiceBase, IFnsDCService
    {
        /// <summary>
        /// The FNS core goes to the base as its IDCCore and is also kept with its FNS type for
        /// creation and check calls.
        /// </summary>
        public FnsDCService(IAttachmentFileNamesExtractor attachmentFileNamesExtractor, [NotNull] IFnsCore fnsCore, IDCCommonCore dcCommonCore, IAccountCore accountCore, IJobQueueManager jobQueueManager)
            : base(fnsCore, dcCommonCore, accountCore, jobQueueManager)
        {
            this.attachmentFileNamesExtractor = attachmentFileNamesExtractor;
            this.fnsCore = fnsCore;
        }

        public override string ServiceName
        {
            get { return "FnsDCService"; }
        }

        /// <summary>NotRecommendedUse(Используйте "CreateDCWithAttachments" если есть приложения к отчёту)</summary>
        public IFnsReportDCDescriptor CreateDC(byte[] content)
        {
            // Creates the circulation without attachments; the lambda receives the service's own
            // FNS core from the private CreateDC.
            return CreateDC(fnsCore => fnsCore.CreateDC(new FnsDCCreationParams(content)));
        }

        /// <summary>
        /// Создаем ДО-отчет с приложениями.
        /// </summary>
        /// <param name="content">Содержание отчета</param>
        /// <param name="attachmentsContents">Содержание приложений</param>
        /// <param name="attachmentsFileNames">Имена файлов приложений</param>
        public IFnsReportDCDescriptor CreateDCWithAttachments(
            byte[] content, [NotNull] IEnumerable<byte[]> attachmentsContents, [NotNull] IEnumerable<string> attachmentsFileNames)
        {
            // The attachment check runs while the creation parameters are built, so a mismatch
            // throws before fnsCore.CreateDC is called.
            var reportProxy = DocumentProxyFactory.Create(content);
            var attachmentFileProxies = FileDocumentProxiesFactory.Create(attachmentsContents, attachmentsFileNames);
            return CreateDC(fnsCore => fnsCore.CreateDC(CreateFnsDCParamsWithAttachments(reportProxy, attachmentFileProxies)));
        }

        /// <summary>NotRecommendedUse(Используйте "CreateDCFromFiles" если есть приложения к отчёту)</summary>
        public IFnsReportDCDescriptor CreateDCFromFile(string path)
        {
            return CreateDC(core =>
                {
                    IFns534ReportDC fidc534 = null;
                    // The circulation comes back through the out parameter rather than through the
                    // method's return value, and that out value is what gets described.
                    core.CreateDCFromFile(new FnsDCCreationParams(new File(path), null, null), out fidc534);
                    return fidc534;
                });
        }

        /// <summary>
        /// Создаем ДО-отчет с приложениями (используется для файловой БД).
        /// </summary>
        /// <param name="path">Путь до файла отчета</param>
        /// <param name="attachmentsFileNames">Имена файлов приложений</param>
        public IFnsReportDCDescriptor CreateDCFromFiles(string path, [NotNull] IEnumerable<string> attachmentsFileNames)
        {
            var reportProxy = DocumentProxyFactory.Create(new File(path));
            // One proxy is built per attachment path, and these proxies go through the same name
            // check as in-memory attachments.
            var attachmentFileProxies = attachmentsFileNames.Select(fileName => DocumentProxyFactory.Create(new File(fileName))).ToList();
            return CreateDC(fnsCore => fnsCore.CreateDC(CreateFnsDCParamsWithAttachments(reportProxy, attachmentFileProxies)));
        }

        public IJobDescriptor CreateCheckJob(string id)
        {
            // Passing true sets forceUseSyncCheck; CreateAsyncCheckJob passes false instead.
            return CreateCheckJob(id, true);
        }

        public IJobDescriptor CreateAsyncCheckJob(string id)
        {
            return CreateCheckJob(id, false);
        }

        public IJobDescriptor CreateRetrieveCheckResultsJob(string accountId)
        {
            return IntergationInvoker.Invoke(() =>
                {
                    var account = GetAccount(accountId);
                    var retrieveCheckResultsJob = fnsCore.CreateRetrieveCheckResultsJob(account);
                    if (retrieveCheckResultsJob != null)
                        JobQueueManager.AddJob(retrieveCheckResultsJob);
                    // Retrieval is tied to an account rather than a circulation, so no circulation
                    // descriptor is attached; a null job is returned as is but is not queued.
                    return JobDescriptor.Create(retrieveCheckResultsJob, null);
                });
        }

        /// <summary>
        /// Returns one pair per attachment the report names, in the extractor's order, together
        /// with the matching supplied file. Example: the report names Act.pdf and the caller passes
        /// act.PDF; both lower to act.pdf, the sets match, and the case-insensitive search pairs
        /// them. Passing an extra file, or leaving one out, makes the sets differ and throws.
        /// </summary>
        internal IList<KeyValuePair<ReportAttachmentType, IFileDocumentProxy>> GetAttachmentsByTypes(
            IDocumentProxy reportProxy, IList<IFileDocumentProxy> attachmentFileProxies, IAttachmentFileNamesExtractor reportAttachmentExtractor)
        {
            // Entries without a file name are ignored, so they neither require an attachment nor
            // appear in the result.
            var fileNamesByType = reportAttachmentExtractor
                .GetReportAttachmentFilenames(reportProxy)
                .Where(fn => fn.Value != null)
                .ToList();

            var expectedAttachments = new HashSet<string>(fileNamesByType.Select(fn => fn.Value.ToLowerInvariant()));
            // A proxy with a null FileName adds null to this set, and since the expected set never
            // holds null, the check then fails. Duplicate names collapse into one entry.
            var derivedAttachments = new HashSet<string>(attachmentFileProxies.Select(att => att.FileName?.ToLowerInvariant()));
            CheckAttachmentCompleteness(expectedAttachments, derivedAttachments);

            return fileNamesByType
                .Select(fn =>
                            {
                                // When several proxies share a name, the earliest one in the list
                                // is used.
                                var attachmentFile = attachmentFileProxies.First(proxy => String.Equals(proxy.FileName, fn.Value, StringComparison.InvariantCultureIgnoreCase));
                                return new KeyValuePair<ReportAttachmentType, IFileDocumentProxy>(fn.Key, attachmentFile);
                            })
                .ToList();
        }


        private IJobDescriptor CreateCheckJob(string id, bool forceUseSyncCheck)
        {
            return IntergationInvoker.Invoke(() =>
                {
                    // The id must name an FNS report circulation; any other circulation type makes
                    // this cast throw.
                    var dc = (IFnsReportDC)GetDC(id);
                    var job = fnsCore.CreateCheckJob(dc, forceUseSyncCheck);
                    if (job != null)
                    {
                        JobQueueManager.AddJob(job);
                    }
                    var dcDescriptor = DCDescriptorFactory.CreateDCDescriptor(dc);
                    return JobDescriptor.Create(job, dcDescriptor);
                });
        }

        private IFnsReportDCDescriptor CreateDC(System.Func<IFnsCore, IFnsReportDC> createDC)
        {
            return IntergationInvoker.Invoke(() =>
                {
                    var dc = createDC(fnsCore);
                    // The factory's result is cast to the FNS report descriptor type, so the
                    // factory must produce that type for FNS circulations.
                    return (IFnsReportDCDescriptor)DCDescriptorFactory.CreateDCDescriptor(dc);
                });
        }

        private FnsDCCreationParams CreateFnsDCParamsWithAttachments(IDocumentProxy reportProxy, IList<IFileDocumentProxy> attachmentFileProxies)
        {
            // The report proxy is used twice: once as the report itself and once as the input from
            // which the extractor reads the attachment list.
            return new FnsDCCreationParams(reportProxy, null, GetAttachmentsByTypes(reportProxy, attachmentFileProxies, attachmentFileNamesExtractor));
        }

        private static void CheckAttachmentCompleteness(HashSet<string> expectedAttachments, HashSet<string> derivedAttachments)
        {
            // Equal sets return silently. Otherwise, the exception message lists both sets sorted,
            // one name per line, with a placeholder for an empty set, so the caller can see which
            // names are missing or extra.
            if (expectedAttachments.SetEquals(derivedAttachments))
                return;

            System.Func<HashSet<string>, string> hashSetToString = @set =>
            @set.Count == 0
                ? "<пусто>"
                : string.Join("\n", @set.OrderBy(name => name).ToArray());

            var expectedStr = "\nОжидалось:\n" + hashSetToString(expectedAttachments);
            var derivedStr = "\nПолучено:\n" + hashSetToString(derivedAttachments);
            throw new ApplicationException("Список переданных приложений не совпадает со списком приложений, описанных в отчете." + expectedStr + derivedStr);
        }

        private readonly IAttachmentFileNamesExtractor attachmentFileNamesExtractor;
        private readonly IFnsCore fnsCore;
    }
}
