/*
 * Declares the contracts for obtaining classification data. A disposable provider exposes the
 * current snapshot and raises events when one is built or updated. A settings contract configures
 * where resources come from and how they are kept. The snapshot groups the lookup services
 * available to callers.
 */
using System;
using System.Collections.Generic;

namespace Kontur.FormsClassification.Core
{
    public interface IClassificationProvider : IDisposable
    {
        IClassificationSnapshot Snapshot { get; }
        /// <summary>
        /// Handlers receive the snapshot itself as the argument, so they need not read Snapshot
        /// again.
        /// </summary>
        event Action<IClassificationSnapshot> OnBuild;
        event Action<IClassificationSnapshot> OnUpdate;
    }

    public interface IClassificationSettings
    {
        IEnumerable<string> ResourcesDefaultPath { get; }
        bool UseLogManager { get; }
        int Delay { get; }
        bool VerboseLog { get; }
        string ResourcesPattern { get; }
        bool StoreResourcesOnlyInRAM { get; }
        bool GetResourcesFromService { get; }
        string ServiceCachePath { get; }
        TimeSpan ServiceTimespan { get; }
        string RemoteExternalUrl { get; }
        string RemoteZone { get; }
    }

    /// <summary>
    /// The attribute names this interface by its assembly-qualified type string for the properties
    /// collector plug-in.
    /// </summary>
    [Kontur.Forms.PropertiesCollector.Annotations.PropertiesCollectorPlugin("Kontur.FormsClassification.Core.IClassificationSnapshot, Kontur.FormsClassification.Core")]
    public interface IClassificationSnapshot
    {
        IClassification Classification { get; }
        FictionTools.IEmptyFilesCache EmptyFilesCache { get; }
        ISppfd Sppfd { get; }
        Packs.IFormInPackHelper FormInPackHelper { get; }
        Trash.IClassificationTrash ClassificationTrash { get; }
        Kontur.FormsClassification.FormatsProperties.IFormatProperties FormatProperties { get; }
        Resolver.IResolver Resolver { get; }
        Kontur.FormsClassification.FormatsProperties.IFormatsSynonyms FormatsSynonyms { get; }
        Kontur.FormsClassification.FormatsProperties.IPeriodCodesHelper PeriodCodesHelper { get; }
        Kontur.FormsClassification.FormatsProperties.ITitleResolver TitleResolver { get; }
        /// <summary>
        /// ResourcesInfo and ResourcesInfoType are strings, matching Info and InfoType on
        /// IResourcesIdentified.
        /// </summary>
        string ResourcesInfo { get; }
        string ResourcesInfoType { get; }
        Kontur.FormsClassification.FormatsProperties.IDescriptionPeriodHelper DescriptionPeriodHelper { get; }
        IDocTypeResolver DocTypeResolver { get; }
        Periods.IPeriodConverter PeriodConverter { get; }
    }
}
