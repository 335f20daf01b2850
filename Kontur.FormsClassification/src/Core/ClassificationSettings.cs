/*
 * Supplies default classification settings as static members, plus a mutable settings object that
 * copies them. CreateDefault fills every property from the defaults, and CreateLocal does the same
 * and then switches off fetching resources from the service.
 */
using System;
using System.Collections.Generic;

using Kontur.FormsClassification.Core.Tools;

namespace Kontur.FormsClassification.Core
{
	public static class ClassificationSettingsDefaults
	{
		/// <summary>
		/// Holds one path: the first of two candidate directory names for which
		/// TryPatchDirectoryName returns non-null, or else the bare name. Every object from
		/// CreateDefault refers to this same list instance, not to a copy.
		/// </summary>
		public static List<string> ResourcesDefaultPath = new List<string>
		{
			SettingsFileHelper35.TryPatchDirectoryName("ClassificationResources")
			?? SettingsFileHelper35.TryPatchDirectoryName("extern.forms/forms.resources/FormsClassification/ClassificationResources")
			?? "ClassificationResources"
		};
		public const bool UseLogManager = true;
		public const int Delay = -1;
		public const bool VerboseLog = false;

		/// <summary>
		/// Matches names that end in letters, digits, underscores or hyphens followed by .txt or
		/// .xml, for example forms_2.xml but not forms.json. The pattern has no start anchor, so
		/// only the tail of the name has to match.
		/// </summary>
		public const string ResourcesPattern = @"[a-zA-Z0-9_-]+\.(txt|xml)$";
		public const bool StoreResourcesOnlyInRAM = false;
		public const bool GetResourcesFromService = true;
		public const string ServiceCachePath = "ServiceCache";
		/// <summary>
		/// Static rather than const, since a TimeSpan cannot be a constant.
		/// </summary>
		public static TimeSpan ServiceTimespan = TimeSpan.FromMinutes(1);
		public const string RemoteExternalUrl = null;
		public const string RemoteZone = null;
	}

	public class ClassificationSettingsInMemory : IClassificationSettings
	{
		public IEnumerable<string> ResourcesDefaultPath { get; set; }
		public bool UseLogManager { get; set; }
		public int Delay { get; set; }
		public bool VerboseLog { get; set; }
		public string ResourcesPattern { get; set; }
		public bool StoreResourcesOnlyInRAM { get; set; }
		public bool GetResourcesFromService { get; set; }
		public string ServiceCachePath { get; set; }
		public TimeSpan ServiceTimespan { get; set; }
		public string RemoteExternalUrl { get; set; }
		public string RemoteZone { get; set; }

		/// <summary>
		/// Same as CreateDefault except that the service flag is false.
		/// </summary>
		public static ClassificationSettingsInMemory CreateLocal()
		{
			var settings = CreateDefault();
			settings.GetResourcesFromService = false;
			return settings;
		}

		public static ClassificationSettingsInMemory CreateDefault()
		{
			return new ClassificationSettingsInMemory
			{
				ResourcesDefaultPath = ClassificationSettingsDefaults.ResourcesDefaultPath,
				UseLogManager = ClassificationSettingsDefaults.UseLogManager,
				Delay = ClassificationSettingsDefaults.Delay,
				VerboseLog = ClassificationSettingsDefaults.VerboseLog,
				ResourcesPattern = ClassificationSettingsDefaults.ResourcesPattern,
				StoreResourcesOnlyInRAM = ClassificationSettingsDefaults.StoreResourcesOnlyInRAM,
				GetResourcesFromService = ClassificationSettingsDefaults.GetResourcesFromService,
				ServiceCachePath = ClassificationSettingsDefaults.ServiceCachePath,
				ServiceTimespan = ClassificationSettingsDefaults.ServiceTimespan,
				RemoteExternalUrl = ClassificationSettingsDefaults.RemoteExternalUrl,
				RemoteZone = ClassificationSettingsDefaults.RemoteZone,
			};
		}
	}
}
