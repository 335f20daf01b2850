/*
 * An obsolete logger for a report that was checked by provider protocols. The public constructor
 * reads the inbox path from the AutoFns settings, and the internal one takes the settings
 * directly. Both work out a summary of the protocols with Error results in advance and expose it
 * as ProtocolErrorMessage. SaveErrorInfo writes error.txt into inbox/errors/<report file name> and
 * then saves the report, the warrant as <UserType>.xml and each protocol's formatted content as
 * <UserType>.html in UTF-8.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using TelnoVik.GARLENOR.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.AutoFns;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.AutoProcessing.Errors.Obsolete
{
    [Obsolete("try to use classes from AutoProcessing.Errors.Loggers")]
    internal class ProviderProtocolErrorLogger : ErrorLoggerBase
	{
		public ProviderProtocolErrorLogger([NotNull] IReport report, [CanBeNull] IWarrantDocument warrant, [NotNull] IEnumerable<IProviderProtocol> protocols)
			: this(report, warrant, protocols, new AutoFnsCoreSettings(LandaNexCoreSettingsProvider.Instance.Settings.AutoFns)) {}

		internal ProviderProtocolErrorLogger([NotNull] IReport report, [CanBeNull] IWarrantDocument warrant, [NotNull] IEnumerable<IProviderProtocol> protocols, IAutoCoreSettings settings)
		{
			this.report = report;
			this.warrant = warrant;
			this.protocols = protocols;
			// The protocols are enumerated here and again in SaveErrorInfo, so the sequence must
			// be re-enumerable and yield the same items both times.
			protocolErrorMessage = GetProtocolErrorMessage(this.protocols);
			inboxPath = settings.Inbox.Path;
		}

		public override void SaveErrorInfo(string errorMessage)
		{
			var filename = report.FileName;
			// A null or empty report file name returns before any disk write, so such reports
			// leave no error folder.
			if (string.IsNullOrEmpty(filename))
				return;
			var directory = CreateErrorFile(new Directory(inboxPath), filename, errorMessage).Directory;
			WriteFileDocument(directory, filename, report);
			if (warrant != null)
				WriteFileDocument(directory, warrant.UserType + ".xml", warrant);
			foreach(var providerProtocol in protocols)
			{
				// Null entries are skipped, and every other protocol is written whatever its check
				// result.
				if (providerProtocol == null)
					continue;
				directory
					.GetFile(GetProtocolFilename(providerProtocol))
					.WriteString(providerProtocol.FormattedContent, ProviderProtocolEncoding.CodePage);
			}
		}

		public string ProtocolErrorMessage => protocolErrorMessage;

		private static string GetProtocolFilename(IProviderProtocol providerProtocol)
		{
			return providerProtocol.UserType + ".html";
		}

		private static File WriteFileDocument(Directory directory, string filename, IDocument document)
		{
			var file = directory.GetFile(filename);
			using(var stream = document.GetDocumentContent().GetData().GetStream())
				stream.WriteToFile(file);
			return file;
		}

		[CanBeNull]
		private string GetProtocolErrorMessage(IEnumerable<IProviderProtocol> providerProtocols)
		{
			var result = new StringBuilder();
			foreach(var protocol in providerProtocols)
			{
				if(protocol == null || protocol.CheckResult != LandaNexCheckResult.Error)
					continue;
				var documentName = "Документ";
				// The label defaults to a generic document word and is replaced for
				// ProviderProtocol and for WarrantProviderProtocolDocument. If a type matched both
				// checks, the warrant label would win because it is tested last. Example: a
				// ProviderProtocol with UserType "X" adds one line that points to "X.html".
				if (protocol is ProviderProtocol)
					documentName = "Отчет";
				if (protocol is WarrantProviderProtocolDocument)
					documentName = "Доверенность";
				result.Append(documentName + " содержит ошибки (см. \"" + GetProtocolFilename(protocol) + "\")" + "\n");
			}
			// Returns null rather than an empty string when no protocol has an Error result.
			return result.Length > 0 ? result.ToString() : null;
		}

		private readonly IReport report;
		private readonly IWarrantDocument warrant;
		private readonly IEnumerable<IProviderProtocol> protocols;
		private readonly string inboxPath;
		private readonly string protocolErrorMessage;
		private static readonly System.Text.Encoding ProviderProtocolEncoding = System.Text.Encoding.UTF8;
	}
}
