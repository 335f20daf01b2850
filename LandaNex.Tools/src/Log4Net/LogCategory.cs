/*
 * Fixed logger category names shared across the program.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Log4Net
{
	/// <summary>
	/// Members are const, so other assemblies embed these strings at compile time; a changed value
	/// takes effect there only after they are rebuilt.
	/// </summary>
	public static class LogCategory
	{
		public const string Root = "";

		/// <summary>
		/// Every member from here down has a value equal to its own name, unlike Root.
		/// </summary>
		public const string Core = "Core";
		public const string Performance = "Performance";
		public const string MemoryUsage = "MemoryUsage";
		public const string KEWebService = "KEWebService";
		public const string Licence = "Licence";
		public const string Soap = "Soap";
		public const string WinHttp = "WinHttp";
		public const string PackageTransport = "PackageTransport";
		public const string BinaryTransport = "BinaryTransport";
		public const string DbService = "DbService";
		public const string Updater = "Updater";
		public const string Command = "Command";
		public const string DocumentSerializer = "DocumentSerializer";
		public const string AutoProcessing = "AutoProcessing";
		public const string Notification = "Notification";
		public const string Crypt = "Crypt";
		public const string Classification = "Classification";
		public const string BackgroundTasksQueueScheduler = "BackgroundTasksQueueScheduler";
		public const string LandaNexWebEditorTasksQueueScheduler = "LandaNexWebEditorTasksQueueScheduler";
		public const string Automation = "Automation";
		public const string RichReportingClient = "RichReportingClient";
		public const string FilesAnalyzer = "FilesAnalyzer";
	}
}
