/*
 * Turns update version data into display strings: the version text, a newline-separated list of
 * feature descriptions, the links and the download size. Unlike the other descriptors, Create
 * returns the concrete VersionDescriptor type.
 */
using System;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Service.AutoUpdate;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal class VersionDescriptor : IVersionDescriptor
	{
		private VersionDescriptor(VersionData versionData)
		{
			Version = versionData.Version.ToString();
			// Feature descriptions are gathered into a list in their original order and joined
			// with TextHelper.Join, using a newline separator.
			var description = TextHelper.Join("\n", versionData.Features.Select(feature => feature.Description).ToList());
			Description = description;
			FullDescriptionUrl = versionData.FullDescriptionUrl;
			DownloadUrl = versionData.DownloadUrl;
			DownloadSize = versionData.DownloadSize;
		}

		public string Version { get; private set; }

		public string Description { get; private set; }

		public string FullDescriptionUrl { get; private set; }

		public string DownloadUrl { get; private set; }

		public string DownloadSize { get; private set; }

		public static VersionDescriptor Create(VersionData versionData)
		{
			return DescriptorsFactory.CreateSafely(versionData, source => new VersionDescriptor(source));
		}
	}
}
