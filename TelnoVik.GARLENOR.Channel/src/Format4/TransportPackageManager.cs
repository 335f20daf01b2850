/*
 * Names, recognizes and lists transport package files of the form tp_<code>_<32 hex digits>.zip.
 * GenerateFilename builds such a name with a fresh Guid, and the two Is methods test a name
 * against the pattern. GetTransportPackages scans a directory and takes the code part of each
 * matching name as its recipient id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace TelnoVik.GARLENOR.Channel.Format4
{
	public static class TransportPackageManager
	{
		public static string GenerateFilename(string transportCode)
		{
			if(transportCode == null)
				throw new ArgumentNullException("transportCode");

			return
				string.Format("tp_{0}_{1}.zip",
					transportCode,
					Guid.NewGuid().ToString("N"));
		}

		public static bool IsTransportPackage(string filename)
		{
			if(filename == null)
				throw new ArgumentNullException("filename");

			Match match = filenameRegex.Match(filename);
			return match.Success;
		}

		public static bool IsTransportPackagesWithRecipientId(string filename, string recipientId)
		{
			if(filename == null)
				throw new ArgumentNullException("filename");
			if(recipientId == null)
				throw new ArgumentNullException("recipientId");

			var regExBuilder = new StringBuilder();
			regExBuilder.Append(@"^tp_");
			foreach(char ch in recipientId)
				regExBuilder.AppendFormat(@"\u{0:X4}", unchecked((short)ch));
			regExBuilder.Append(@"_[0-9a-f]{32}\.zip$");
			var filenameRegEx = new Regex(regExBuilder.ToString(), RegexOptions.IgnoreCase);
			return filenameRegEx.IsMatch(filename);
		}

		public static IList<TransportPackageFile> GetTransportPackages(string directory, bool sortByCreationTime)
		{
			if(directory == null)
				throw new ArgumentNullException("directory");

			// A missing directory gives an empty list rather than an exception.
			if(!Directory.Exists(directory))
				return new TransportPackageFile[0];

			var result = new List<TransportPackageFile>();
			foreach(string currentDirectory in Directory.GetFiles(directory, "tp_*.zip"))
			{
				var fileInfo = new FileInfo(currentDirectory);
				// The wildcard search is only a first filter; the regex then keeps only names with
				// the required 32-hex tail.
				Match match = filenameRegex.Match(fileInfo.Name);
				if(match.Success)
				{
					// Group 1 is greedy but the tail is anchored, so tp_a_b_<32 hex>.zip yields
					// the recipient id "a_b".
					string recipientId = match.Groups[1].Value;
					// The creation time is read only when sorting, which orders the list oldest
					// first.
					DateTime creationTime = sortByCreationTime ? fileInfo.CreationTime : DateTime.MinValue;
					result.Add(new TransportPackageFile(fileInfo, creationTime, recipientId));
				}
			}

			if(sortByCreationTime)
				result.Sort((x, y) => DateTime.Compare(x.CreationTime, y.CreationTime));

			return result;
		}

		/// <summary>
		/// The pattern is built once and shared. IgnoreCase lets upper-case hex digits and a .ZIP
		/// extension match as well.
		/// </summary>
		private static readonly Regex filenameRegex = new Regex("^tp_(.+)_[0-9a-f]{32}\\.zip$", RegexOptions.IgnoreCase);
	}
}
